/*
 * Runs the main panorama page, which lists notes from App.ViewModel in pinned and unpinned groups
 * and lets the user add, edit, delete, pin and unpin them. On a New navigation OnNavigatedTo sends
 * the user straight on to DummyPage. On later arrivals it sets the background, reads an optional
 * "key" query value into targetKey and picks the panorama item to show. MainPage_Loaded then loads
 * the data, fills both lists and opens the editor for targetKey. Start tiles point to
 * "/MainPage.xaml?key=<Key>", and unpin and delete find a note's tiles by splitting that URI on
 * '='.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using System.IO;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using System.IO.IsolatedStorage;
using Microsoft.Phone.Scheduler;
using System.Windows.Resources;
using System.Threading;

namespace Sticky
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Isolated-storage folder that holds tile images; miPin_Tap writes the same path as a
        /// literal in its isostore URIs, so the two must stay equal.
        /// </summary>
        private const string TileFolder = "/Shared/ShellContent/";

        /// <summary>
        /// Empty unless the page was opened with a "key" query value; MainPage_Loaded opens the
        /// editor for this key when it is not empty.
        /// </summary>
        private string targetKey;

        public MainPage()
        {
            // The language is set before InitializeComponent so that bindings created from the
            // XAML format values with the current UI culture.
            Language = System.Windows.Markup.XmlLanguage.GetLanguage(Thread.CurrentThread.CurrentUICulture.Name);

            InitializeComponent();

            DataContext = App.ViewModel;
            Loaded += new RoutedEventHandler(MainPage_Loaded);

            // The application bar is shown only while the panorama item named "piNew" is selected.
            this.panoramaMain.SelectionChanged += (s, args) =>
            {
                if ((panoramaMain.SelectedItem as PanoramaItem).Name == "piNew")
                    this.ApplicationBar.IsVisible = true;
                else
                    this.ApplicationBar.IsVisible = false;
            };
            // The first menu item is declared in XAML; its text and click handler are attached
            // here in code.
            var mi = (ApplicationBar.MenuItems[0] as ApplicationBarMenuItem);
            mi.Text = Sticky.Resources.AppResources.AppbarClearBackgroundText;
            // Acts only when "/Background.jpg" exists: it puts back the theme's default image,
            // then deletes the file. Any exception is swallowed, so a failure just leaves things
            // as they are.
            mi.Click += (s, args) =>
            {
                try
                {
                    using (IsolatedStorageFile isoStore = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        if (isoStore.FileExists("/Background.jpg"))
                        {
                            // Set panorama background
                            var imgb = new ImageBrush();
                            // The current background, such as a custom image, is cleared before
                            // the default brush is assigned.
                            this.panoramaMain.ClearValue(System.Windows.Controls.Control.BackgroundProperty);
                            // Set default background image depending on theme
                            if (Resources["PhoneLightThemeVisibility"].Equals(Visibility.Visible))
                                imgb.ImageSource = new BitmapImage(new Uri("/PanoramaBackground.light.png", UriKind.Relative));
                            else
                                imgb.ImageSource = new BitmapImage(new Uri("/PanoramaBackground.dark.png", UriKind.Relative));
                            this.panoramaMain.SetValue(System.Windows.Controls.Control.BackgroundProperty, imgb);
                            this.panoramaMain.UpdateLayout();

                            // Delete file
                            isoStore.DeleteFile("/Background.jpg");
                        }
                    }
                }
                catch { }
            };
            // Language setting
            var setting = IsolatedStorageSettings.ApplicationSettings;
            // The change-language item is added only when the device culture is one of these six
            // or a "Language" setting has already been stored, so other users never see it.
            var langs = new string[]{ "ja-JP","zh-TW","zh-CN","de-DE","fr-FR","it-IT" };
            if (langs.Contains(Thread.CurrentThread.CurrentCulture.Name) || setting.Contains("Language"))
            {
                var miChangeLanguage = new ApplicationBarMenuItem(Sticky.Resources.AppResources.AppbarChangeLanguageText);
                ApplicationBar.MenuItems.Add(miChangeLanguage);
                miChangeLanguage.Click += (s, args) =>
                {
                    // The stored setting overrides the UI culture. For "en-US" the user is offered
                    // the device culture (CurrentCulture); for anything else, English. For
                    // example, a ja-JP device with no setting is offered English and stores
                    // "en-US".
                    var lang = Thread.CurrentThread.CurrentUICulture.Name;
                    if (setting.Contains("Language"))
                    {
                        lang = setting["Language"].ToString();
                    }
                    if (lang == "en-US")
                    {
                        if (MessageBox.Show(Sticky.Resources.AppResources.MsgChangeLanguageJapanese, Sticky.Resources.AppResources.MsgTitleConfirmation, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                        {
                            // Remove comes before Add because Add throws when the key already
                            // exists; the item is then disabled so it cannot be toggled twice in
                            // one session.
                            setting.Remove("Language");
                            setting.Add("Language", Thread.CurrentThread.CurrentCulture.Name);
                            MessageBox.Show(Sticky.Resources.AppResources.MsgLanguageChanged, Sticky.Resources.AppResources.MsgTitleFinished, MessageBoxButton.OK);
                            miChangeLanguage.IsEnabled = false;
                        }
                    }
                    else
                    {
                        if (MessageBox.Show(Sticky.Resources.AppResources.MsgChangeLanguageEnglish, Sticky.Resources.AppResources.MsgTitleConfirmation, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                        {
                            setting.Remove("Language");
                            setting.Add("Language", "en-US");
                            MessageBox.Show(Sticky.Resources.AppResources.MsgLanguageChanged, Sticky.Resources.AppResources.MsgTitleFinished, MessageBoxButton.OK);
                            miChangeLanguage.IsEnabled = false;
                        }
                    }
                };
                 
            }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // A New navigation goes on to DummyPage and returns at once, skipping the background
            // and key handling; the page only becomes visible again when reached by Back.
            if (e.NavigationMode == NavigationMode.New)
            {
                NavigationService.Navigate(new Uri("/DummyPage.xaml", UriKind.Relative));
                return;
            }
            else if (e.NavigationMode == NavigationMode.Back)
            {
                this.Visibility = System.Windows.Visibility.Visible;
            }
            SetPanoramaBackground();

            targetKey = "";
            // The key is removed after it is read so a later arrival on this page does not reopen
            // the same note; the flag selects the pinned item below.
            if (NavigationContext.QueryString.ContainsKey("key"))
            {
                targetKey = NavigationContext.QueryString["key"];
                NavigationContext.QueryString.Remove("key");
                App.ViewModel.isActivePinTab = true;
            }

            // The unpin flag wins when both flags are set. Both are then cleared so they apply to
            // this arrival only.
            if (App.ViewModel.isActiveUnpinTab == true)
                panoramaMain.DefaultItem = piUnpin;
            else if (App.ViewModel.isActivePinTab == true)
                panoramaMain.DefaultItem = piPin;
            App.ViewModel.isActivePinTab = false;
            App.ViewModel.isActiveUnpinTab = false;
        }

        // Load data for the ViewModel Items
        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Data is loaded only once per ViewModel.
            if (!App.ViewModel.IsDataLoaded)
            {
                App.ViewModel.LoadData();
            }
            // ItemsSource gets a deferred query, newest first. It does not raise collection change
            // events, so every handler that changes a Status assigns it again.
            icPin.ItemsSource = App.ViewModel.StickyInfos.Where(x => x.Status == StickyInfo.Statuses.Pin).OrderByDescending(x => x.Created);
            icUnpin.ItemsSource = App.ViewModel.StickyInfos.Where(x => x.Status == StickyInfo.Statuses.Unpin).OrderByDescending(x => x.Created);
            // If reading IsTrial throws, the page goes back when it can. In trial mode the buy
            // button opens the marketplace detail page, and errors from that are ignored.
            try
            {
                if ((App.Current as App).IsTrial)
                {
                    btnBuy.Visibility = System.Windows.Visibility.Visible;
                    btnBuy.Click += (s, args) =>
                    {
                        try
                        {
                            var task = new MarketplaceDetailTask();
                            task.Show();
                        }
                        catch { }
                    };
                }
            }
            catch
            {
                if (NavigationService.CanGoBack)
                    NavigationService.GoBack();
            }
            // Runs after the lists are filled, so returning from the editor finds the page ready.
            if (targetKey != "")
            {
                NavigationService.Navigate(new Uri("/Edit.xaml?key=" + targetKey, UriKind.Relative));
            }
        }

        /// <summary>
        /// Does nothing if there is no ViewModel or no background image. The theme default brush is
        /// assigned first, then that same brush object gets the custom image at 0.6 opacity with
        /// UniformToFill, which crops it to fill the panorama.
        /// </summary>
        private void SetPanoramaBackground()
        {
            if (null == App.ViewModel)
                return;
            var bg = App.ViewModel.BackgroundImage;
            if (bg != null)
            {
                // Set panorama background
                var imgb = new ImageBrush();
                this.panoramaMain.ClearValue(System.Windows.Controls.Control.BackgroundProperty);
                // Set default background image depending on theme
                if (Resources["PhoneLightThemeVisibility"].Equals(Visibility.Visible))
                    imgb.ImageSource = new BitmapImage(new Uri("/PanoramaBackground.light.png", UriKind.Relative));
                else
                    imgb.ImageSource = new BitmapImage(new Uri("/PanoramaBackground.dark.png", UriKind.Relative));
                this.panoramaMain.SetValue(System.Windows.Controls.Control.BackgroundProperty, imgb);
                this.panoramaMain.UpdateLayout();

                imgb.Opacity = 0.6;
                imgb.Stretch = Stretch.UniformToFill;
                imgb.ImageSource = bg;
            }
        }
        // 付箋追加
        private void spAdd_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // In trial mode adding is refused once any note exists, pinned or unpinned, so a trial
            // holds at most one note.
            if ((App.Current as App).IsTrial && App.ViewModel.StickyInfos.Count > 0)
            {
                MessageBox.Show(Sticky.Resources.AppResources.MsgCantAddByTrial, Sticky.Resources.AppResources.MsgTitleCantAddByTrial, MessageBoxButton.OK);
                return;
            }
            NavigationService.Navigate(new Uri("/Edit.xaml", UriKind.Relative));
        }
        // 付箋編集
        private void imgEdit_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // The tapped AnimationTile carries its StickyInfo as DataContext; the editor is opened
            // by that note's Key.
            var tile = (sender as AnimationTile);
            var info = tile.DataContext as StickyInfo;
            NavigationService.Navigate(new Uri("/Edit.xaml?key=" + info.Key,UriKind.Relative));
        }

        // Edit
        private void miEdit_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            var mi = (sender as Microsoft.Phone.Controls.MenuItem);
            var info = mi.DataContext as StickyInfo;
            NavigationService.Navigate(new Uri("/Edit.xaml?key=" + info.Key, UriKind.Relative));
        }
        // Delete
        private void miDelete_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {

            // Nothing is deleted unless the user answers OK.
            if (MessageBox.Show(Sticky.Resources.AppResources.MsgDeleteConfirmation, Sticky.Resources.AppResources.MsgTitleConfirmation, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                var mi = (sender as Microsoft.Phone.Controls.MenuItem);
                var info = mi.DataContext as StickyInfo;
                DeleteTile(info);
            }
        }
        /// <summary>
        /// Delete Tile
        /// </summary>
        /// <param name="info"></param>
        private void DeleteTile(StickyInfo info)
        {
            // Deletes the note's four tile image files, calls Delete on every matching note,
            // removes the first match from the collection, removes the scheduled action named by
            // the key, deletes the note's start tiles and rebuilds both lists. Any exception stops
            // the remaining steps and shows the exception text.
            try
            {
                using (IsolatedStorageFile istore = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    istore.DeleteFile(TileFolder + info.FrontTile.JpegFilename);
                    istore.DeleteFile(TileFolder + info.FrontTile.PhotoFilename);
                    istore.DeleteFile(TileFolder + info.BackTile.JpegFilename);
                    istore.DeleteFile(TileFolder + info.BackTile.PhotoFilename);

                    App.ViewModel.StickyInfos.Where(x => x.Key == info.Key).ToList().ForEach(x => x.Delete());
                    App.ViewModel.StickyInfos.Remove(App.ViewModel.StickyInfos.Where(x => x.Key == info.Key).First());
                    if (ScheduledActionService.Find(info.Key) != null)
                    {
                        ScheduledActionService.Remove(info.Key);
                    }
                    // The primary tile, whose URI is "/", is skipped. For the others the text
                    // after the first '=' is compared with the key; for example,
                    // "/MainPage.xaml?key=abc" splits into ["/MainPage.xaml?key", "abc"]. ToList
                    // takes a snapshot of the matches before Delete is called on them.
                    ShellTile.ActiveTiles.ToList().Where(x => x.NavigationUri.OriginalString != "/").Where(x => x.NavigationUri.OriginalString.Split('=')[1] == info.Key).ToList().ForEach(x => x.Delete());

                    icPin.ItemsSource = App.ViewModel.StickyInfos.Where(x => x.Status == StickyInfo.Statuses.Pin).OrderByDescending(x => x.Created);
                    icUnpin.ItemsSource = App.ViewModel.StickyInfos.Where(x => x.Status == StickyInfo.Statuses.Unpin).OrderByDescending(x => x.Created);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }

        // Unpin
        private void miUnpin_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            var mi = (sender as Microsoft.Phone.Controls.MenuItem);
            var info = mi.DataContext as StickyInfo;
            // The status is saved before the note's start tiles are removed with the same URI
            // match as DeleteTile; then the lists are rebuilt.
            info.Status = StickyInfo.Statuses.Unpin;
            info.Save();
            ShellTile.ActiveTiles.ToList().Where(x => x.NavigationUri.OriginalString != "/").Where(x => x.NavigationUri.OriginalString.Split('=')[1] == info.Key).ToList().ForEach(x => x.Delete());
            icPin.ItemsSource = App.ViewModel.StickyInfos.Where(x => x.Status == StickyInfo.Statuses.Pin).OrderByDescending(x => x.Created);
            icUnpin.ItemsSource = App.ViewModel.StickyInfos.Where(x => x.Status == StickyInfo.Statuses.Unpin).OrderByDescending(x => x.Created);
        }

        // Pin
        private void miPin_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            var mi = (sender as Microsoft.Phone.Controls.MenuItem);
            var info = mi.DataContext as StickyInfo;
            // The new status is saved before the tile is created.
            info.Status = StickyInfo.Statuses.Pin;
            info.Save();

            
            // The front image becomes the tile background, and the back image is added only when
            // the back tile is enabled. The empty Title puts no text on the tile.
            StandardTileData NewTileData = new StandardTileData()
            {
                BackgroundImage = new Uri("isostore:/Shared/ShellContent/" + info.FrontTile.JpegFilename),
                Title = "",
            };
            if (info.IsEnabledBackTile)
                NewTileData.BackBackgroundImage = new Uri("isostore:/Shared/ShellContent/" + info.BackTile.JpegFilename);
            // This tile URI is what OnNavigatedTo reads as "key", and what unpin and delete match
            // by splitting on '='.
            ShellTile.Create(new Uri("/MainPage.xaml?key=" + info.Key, UriKind.Relative), NewTileData);
            icPin.ItemsSource = App.ViewModel.StickyInfos.Where(x => x.Status == StickyInfo.Statuses.Pin).OrderByDescending(x => x.Created);
            icUnpin.ItemsSource = App.ViewModel.StickyInfos.Where(x => x.Status == StickyInfo.Statuses.Unpin).OrderByDescending(x => x.Created);
        }
    }
}
