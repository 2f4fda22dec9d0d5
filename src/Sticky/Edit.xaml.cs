/*
 * Creates or edits a sticky note made of a front tile, an optional back tile and an optional
 * reminder, and pins it as a Start screen tile. Loading builds a working StickyInfo under a fresh
 * GUID key and binds it as DataContext; it starts from defaults or from the stored entry named by
 * the "key" query parameter. Colour, photo and calendar pages are reached after the working copy
 * is parked in App.ViewModel.TempStickyInfo, and the Loaded handler reads it back on return.
 * CreateTile renders both tile grids to JPEG, saves or merges the entry, schedules the reminder
 * and creates or updates the shell tile. DeleteTile and the unpin handler remove the entry's
 * files, reminder and shell tiles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Globalization;

namespace Sticky
{
    public partial class Edit : PhoneApplicationPage
    {
        /// <summary>
        /// Folder in isolated storage that holds every tile JPEG and photo this page writes, copies
        /// or deletes. The tile image URIs built in CreateTile spell out the same folder after
        /// "isostore:", so the two must change together.
        /// </summary>
        private const string TileFolder = "/Shared/ShellContent/";
        /// <summary>
        /// Set once in the constructor from the UI culture. It decides whether the JP calendar
        /// grids or the other calendar grids are shown and filled everywhere on the page.
        /// </summary>
        private bool isJapanese = false;
        /// <summary>
        /// Stored entry being edited, looked up by targetKey in Edit_Loaded. It stays null for a
        /// new note, so the unpin, delete and update paths that dereference it are only reachable
        /// when targetKey is not empty: the buttons for them are removed for a new note.
        /// </summary>
        private StickyInfo originalInfo;
        /// <summary>
        /// Working copy that the page edits and binds as DataContext. It always gets a newly
        /// generated key in Edit_Loaded, so the editing controls change this copy and not
        /// originalInfo.
        /// </summary>
        public StickyInfo stickyInfo;
        /// <summary>
        /// Captured by the field initializer, which runs before the constructor body replaces
        /// CurrentCulture with the UI culture. OnNavigatingFrom restores this value when the page
        /// is left by going back.
        /// </summary>
        private String currentCultureName = Thread.CurrentThread.CurrentCulture.Name;
        /// <summary>
        /// Mode of the latest arrival at this page. OnNavigatedTo sets it before Loaded fires, and
        /// Edit_Loaded stops early when it is Back, so returning from a colour, photo or calendar
        /// page does not rebuild stickyInfo.
        /// </summary>
        private NavigationMode currentNavigationMode;
        /// <summary>
        /// Key of the entry to edit, taken from the "key" query parameter. The empty string means a
        /// new note, and btnPin_Click treats any other value as an update of that entry.
        /// </summary>
        private string targetKey = "";

        public Edit()
        {
            // Dates and numbers now format by the UI culture, and the page Language is set to
            // match so values formatted through XAML follow the same culture.
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;
            Language = XmlLanguage.GetLanguage(Thread.CurrentThread.CurrentUICulture.Name);
            // The name is compared in lower case, so "ja-JP" in any casing selects the Japanese
            // calendars.
            if (Thread.CurrentThread.CurrentUICulture.Name.ToLower() == "ja-jp")
            {
                isJapanese = true;
            }

            InitializeComponent();
            // All four calendar grids are collapsed first, and then only the pair for the current
            // culture is shown. This leaves exactly one front and one back calendar visible until
            // Edit_Loaded applies each tile's own CalendarVisibility.
            gdCalendarFront.Visibility = Visibility.Collapsed;
            gdCalendarJPFront.Visibility = Visibility.Collapsed;
            gdCalendarBack.Visibility = Visibility.Collapsed;
            gdCalendarJPBack.Visibility = Visibility.Collapsed;

            if (isJapanese)
            {
                gdCalendarJPFront.Visibility = Visibility.Visible;
                gdCalendarJPBack.Visibility = Visibility.Visible;
            }
            else
            {
                gdCalendarFront.Visibility = Visibility.Visible;
                gdCalendarBack.Visibility = Visibility.Visible;
            }

            // Checked and Unchecked share one handler each, and that handler reads IsChecked to
            // tell the two apart. Both text boxes share the focus handlers.
            Loaded += new RoutedEventHandler(Edit_Loaded);
            chkBackEnabled.Checked += new RoutedEventHandler(chkBackEnabled_Checked);
            chkBackEnabled.Unchecked += new RoutedEventHandler(chkBackEnabled_Checked);
            chkAlarmEnabled.Checked += new RoutedEventHandler(chkAlarmEnabled_Checked);
            chkAlarmEnabled.Unchecked += new RoutedEventHandler(chkAlarmEnabled_Checked);
            txtTextFront.GotFocus += new RoutedEventHandler(txtText_GotFocus);
            txtTextFront.LostFocus += new RoutedEventHandler(txtText_LostFocus);
            txtTextBack.GotFocus += new RoutedEventHandler(txtText_GotFocus);
            txtTextBack.LostFocus += new RoutedEventHandler(txtText_LostFocus);
        }

        protected override void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            // Only a Back navigation restores the culture that was captured before the constructor
            // changed it. Forward navigations to other pages leave the UI culture in place.
            if (e.NavigationMode == NavigationMode.Back)
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo(currentCultureName);
            }

            base.OnNavigatingFrom(e);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            currentNavigationMode = e.NavigationMode;

            // targetKey is left unchanged when the query string has no "key" entry, so an arrival
            // without it keeps any key set earlier.
            if (NavigationContext.QueryString.ContainsKey("key"))
            {
                targetKey = NavigationContext.QueryString["key"];
            }
        }

        /// <summary>
        /// Runs on every Loaded event, including returns from other pages. When stickyInfo already
        /// exists, it first re-applies the colour button bindings and copies back whatever the
        /// other page left in TempStickyInfo; a Back arrival stops there. Otherwise it labels the
        /// application bar, builds stickyInfo from defaults or from originalInfo, binds it, and
        /// syncs the calendar, caption colour and recurrence controls.
        /// </summary>
        private void Edit_Loaded(object sender, RoutedEventArgs e)
        {
            if (stickyInfo != null)
            {
                // A side with a photo gets a disabled background colour button. With no photo, the
                // button background is bound two-way to the tile's BackgroundBrush. With a photo,
                // an empty-path binding replaces the two-way one, so the button no longer writes
                // to BackgroundBrush.
                btnBackColorFront.IsEnabled = stickyInfo.FrontTile.PhotoImage == null;
                if (btnBackColorFront.IsEnabled)
                {
                    Binding b = new Binding("FrontTile.BackgroundBrush");
                    b.Mode = BindingMode.TwoWay;
                    btnBackColorFront.SetBinding(BackgroundProperty, b);
                }
                else
                {
                    Binding b = new Binding("");
                    btnBackColorFront.SetBinding(BackgroundProperty, b);
                }

                stickyInfo.FrontTile.TileChanged();

                // The back colour button is only rebound while the back tile is enabled. When it
                // is disabled, chkBackEnabled_Checked keeps the button disabled.
                if (stickyInfo.IsEnabledBackTile)
                {
                    btnBackColorBack.IsEnabled = stickyInfo.BackTile.PhotoImage == null;
                    if (btnBackColorBack.IsEnabled)
                    {
                        Binding b = new Binding("BackTile.BackgroundBrush");
                        b.Mode = BindingMode.TwoWay;
                        btnBackColorBack.SetBinding(BackgroundProperty, b);
                    }
                    else
                    {
                        Binding b = new Binding("");
                        btnBackColorBack.SetBinding(BackgroundProperty, b);
                    }

                    stickyInfo.BackTile.TileChanged();
                }

                // TempStickyInfo is non-null only after one of the tap handlers below parked the
                // working copy there before navigating away. Colours and calendar settings are
                // copied from it field by field into stickyInfo. The culture's calendar grid is
                // then refreshed, and LoadData runs only when that grid is visible.
                if (App.ViewModel.TempStickyInfo != null)
                {
                    stickyInfo.FrontTile.Foreground = App.ViewModel.TempStickyInfo.FrontTile.Foreground;
                    stickyInfo.FrontTile.Background = App.ViewModel.TempStickyInfo.FrontTile.Background;
                    stickyInfo.FrontTile.CalendarVisibility = App.ViewModel.TempStickyInfo.FrontTile.CalendarVisibility;
                    stickyInfo.FrontTile.CalendarDate = App.ViewModel.TempStickyInfo.FrontTile.CalendarDate;
                    stickyInfo.FrontTile.CalendarIsMondayFirst = App.ViewModel.TempStickyInfo.FrontTile.CalendarIsMondayFirst;
                    stickyInfo.FrontTile.CalendarIsBoldFont = App.ViewModel.TempStickyInfo.FrontTile.CalendarIsBoldFont;
                    stickyInfo.FrontTile.CalendarIsWeekNum = App.ViewModel.TempStickyInfo.FrontTile.CalendarIsWeekNum;

                    // The JP grids get no week-number setting here. The other grids map a
                    // CalendarIsWeekNum of true to Visible and any other value to Collapsed.
                    if (isJapanese)
                    {
                        gdCalendarJPFront.Visibility = stickyInfo.FrontTile.CalendarVisibility;
                        gdCalendarJPFront.ForegroundBrush = App.ViewModel.TempStickyInfo.FrontTile.ForegroundBrush;
                        gdCalendarJPFront.Today = stickyInfo.FrontTile.CalendarDate;
                        gdCalendarJPFront.MondayFirst = stickyInfo.FrontTile.CalendarIsMondayFirst;
                        gdCalendarJPFront.BoldFont = stickyInfo.FrontTile.CalendarIsBoldFont;
                        if (gdCalendarJPFront.Visibility == Visibility.Visible)
                        {
                            gdCalendarJPFront.LoadData();
                        }
                    }
                    else
                    {
                        gdCalendarFront.Visibility = stickyInfo.FrontTile.CalendarVisibility;
                        gdCalendarFront.ForegroundBrush = App.ViewModel.TempStickyInfo.FrontTile.ForegroundBrush;
                        gdCalendarFront.Today = stickyInfo.FrontTile.CalendarDate;
                        gdCalendarFront.MondayFirst = stickyInfo.FrontTile.CalendarIsMondayFirst;
                        gdCalendarFront.BoldFont = stickyInfo.FrontTile.CalendarIsBoldFont;
                        gdCalendarFront.WeekNumVisibility = stickyInfo.FrontTile.CalendarIsWeekNum == true ? Visibility.Visible : Visibility.Collapsed;
                        if (gdCalendarFront.Visibility == Visibility.Visible)
                        {
                            gdCalendarFront.LoadData();
                        }
                    }

                    // Back-side settings are copied only while the back tile is enabled, so a
                    // disabled back tile keeps the values stickyInfo already held.
                    if (stickyInfo.IsEnabledBackTile)
                    {
                        stickyInfo.BackTile.Foreground = App.ViewModel.TempStickyInfo.BackTile.Foreground;
                        stickyInfo.BackTile.Background = App.ViewModel.TempStickyInfo.BackTile.Background;
                        stickyInfo.BackTile.CalendarVisibility = App.ViewModel.TempStickyInfo.BackTile.CalendarVisibility;
                        stickyInfo.BackTile.CalendarDate = App.ViewModel.TempStickyInfo.BackTile.CalendarDate;
                        stickyInfo.BackTile.CalendarIsMondayFirst = App.ViewModel.TempStickyInfo.BackTile.CalendarIsMondayFirst;
                        stickyInfo.BackTile.CalendarIsBoldFont = App.ViewModel.TempStickyInfo.BackTile.CalendarIsBoldFont;
                        stickyInfo.BackTile.CalendarIsWeekNum = App.ViewModel.TempStickyInfo.BackTile.CalendarIsWeekNum;

                        if (isJapanese)
                        {
                            gdCalendarJPBack.Visibility = stickyInfo.BackTile.CalendarVisibility;
                            gdCalendarJPBack.ForegroundBrush = App.ViewModel.TempStickyInfo.BackTile.ForegroundBrush;
                            gdCalendarJPBack.Today = stickyInfo.BackTile.CalendarDate;
                            gdCalendarJPBack.MondayFirst = stickyInfo.BackTile.CalendarIsMondayFirst;
                            gdCalendarJPBack.BoldFont = stickyInfo.BackTile.CalendarIsBoldFont;
                            if (gdCalendarJPBack.Visibility == Visibility.Visible)
                            {
                                gdCalendarJPBack.LoadData();
                            }
                        }
                        else
                        {
                            gdCalendarBack.Visibility = stickyInfo.BackTile.CalendarVisibility;
                            gdCalendarBack.ForegroundBrush = App.ViewModel.TempStickyInfo.BackTile.ForegroundBrush;
                            gdCalendarBack.Today = stickyInfo.BackTile.CalendarDate;
                            gdCalendarBack.MondayFirst = stickyInfo.BackTile.CalendarIsMondayFirst;
                            gdCalendarBack.BoldFont = stickyInfo.BackTile.CalendarIsBoldFont;
                            gdCalendarBack.WeekNumVisibility = stickyInfo.BackTile.CalendarIsWeekNum == true ? Visibility.Visible : Visibility.Collapsed;
                            if (gdCalendarBack.Visibility == Visibility.Visible)
                            {
                                gdCalendarBack.LoadData();
                            }
                        }
                    }
                }

                // Cleared so that a later Loaded event not preceded by a tap handler does not copy
                // stale values again. The captions are recoloured because the colours may have
                // just changed.
                App.ViewModel.TempStickyInfo = null;
                SetCaptionColors();
            }

            // On a Back arrival the rest is skipped. The application bar changes, the key and
            // stickyInfo from the earlier setup are kept rather than rebuilt.
            if (currentNavigationMode == NavigationMode.Back)
            {
                return;
            }

            // Buttons are taken by position, so the order of the ApplicationBar buttons in the
            // page markup must stay as it is. Index 0 gets the AppbarPin label, 1 AppbarPincopy, 2
            // AppbarUnpin and 3 AppbarDelete.
            var btnPlus = ApplicationBar.Buttons[0] as ApplicationBarIconButton;
            var btnPin = ApplicationBar.Buttons[1] as ApplicationBarIconButton;
            var btnUnpin = ApplicationBar.Buttons[2] as ApplicationBarIconButton;
            var btnDelete = ApplicationBar.Buttons[3] as ApplicationBarIconButton;

            btnPlus.Text = Sticky.Resources.AppResources.AppbarPin;
            btnPin.Text = Sticky.Resources.AppResources.AppbarPincopy;
            btnUnpin.Text = Sticky.Resources.AppResources.AppbarUnpin;
            btnDelete.Text = Sticky.Resources.AppResources.AppbarDelete;


            // In trial mode, the trial labels on both tile previews are shown and the button
            // labelled pin-copy is disabled. Any exception while reading IsTrial or setting these
            // controls sends the user back when a previous page exists. The setup below still runs
            // afterwards.
            try
            {
                if ((Application.Current as App).IsTrial == true)
                {
                    tbTrialFront1.Visibility = Visibility.Visible;
                    tbTrialFront2.Visibility = Visibility.Visible;
                    tbTrialBack1.Visibility = Visibility.Visible;
                    tbTrialBack2.Visibility = Visibility.Visible;
                    btnPin.IsEnabled = false;
                }
            }
            catch
            {
                if (NavigationService.CanGoBack)
                {
                    NavigationService.GoBack();
                }
            }


            // Every setup gets a new GUID key, also when editing, and all four image file names
            // derive from it. For example, key "k" gives "k_front.jpg", "k_front_photo.jpg",
            // "k_back.jpg" and "k_back_photo.jpg".
            var key = Guid.NewGuid().ToString();

            if (targetKey == "")
            {
                // For a new note only the first application bar button remains. The buttons are
                // removed by reference, so the order of the removals does not matter.
                ApplicationBar.Buttons.Remove(btnDelete);
                ApplicationBar.Buttons.Remove(btnUnpin);
                ApplicationBar.Buttons.Remove(btnPin);

                // Defaults are status Pin, white text on the theme accent colour, top-left
                // alignment, back tile and alarm off, and an alarm at the current moment with no
                // recurrence. Text and font size start from whatever the text boxes and sliders
                // hold now.
                stickyInfo = new StickyInfo
                {
                    Key = key,
                    Status = StickyInfo.Statuses.Pin,
                    Created = DateTime.Now,
                    FrontTile = new TileInfo
                    {
                        Text = txtTextFront.Text,
                        FontSize = sdSizeFront.Value,
                        JpegFilename = key + "_front.jpg",
                        Foreground = Colors.White,
                        Background = ((SolidColorBrush)this.Resources["PhoneAccentBrush"]).Color,
                        PhotoFilename = key + "_front_photo.jpg",
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                        VerticalAlignment = System.Windows.VerticalAlignment.Top
                    },
                    IsEnabledBackTile = false,
                    BackTile = new TileInfo
                    {
                        Text = txtTextBack.Text,
                        FontSize = sdSizeBack.Value,
                        JpegFilename = key + "_back.jpg",
                        Foreground = Colors.White,
                        Background = ((SolidColorBrush)this.Resources["PhoneAccentBrush"]).Color,
                        PhotoFilename = key + "_back_photo.jpg",
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                        VerticalAlignment = System.Windows.VerticalAlignment.Top
                    },
                    IsEnabledAlarm = false,
                    AlarmDate = DateTime.Now,
                    AlarmTime = DateTime.Now,
                    AlarmInterval = RecurrenceInterval.None
                };
            }
            else
            {
                // First throws InvalidOperationException when no stored entry has targetKey, so
                // the key must name an entry in App.ViewModel.StickyInfos.
                originalInfo = App.ViewModel.StickyInfos.Where(x => x.Key == targetKey).First();

                // A pinned entry turns the first button into a check-mark update button. An entry
                // that is not pinned loses the unpin button instead.
                if (originalInfo.Status == StickyInfo.Statuses.Pin)
                {
                    btnPlus.IconUri = new Uri("/Toolkit.Content/ApplicationBar.Check.png", UriKind.Relative);
                    btnPlus.Text = Sticky.Resources.AppResources.AppbarUpdate;
                }
                else
                {
                    ApplicationBar.Buttons.Remove(btnUnpin);
                }

                // Copies every tile, back-tile and alarm setting from the original. The copy gets
                // the new key, new file names and the current time as Created. The original keeps
                // its own key and files until CreateTile writes the edits back.
                stickyInfo = new StickyInfo
                {
                    Key = key,
                    Status = originalInfo.Status,
                    Created = DateTime.Now,
                    FrontTile = new TileInfo
                    {
                        Text = originalInfo.FrontTile.Text,
                        FontSize = originalInfo.FrontTile.FontSize,
                        JpegFilename = key + "_front.jpg",
                        Foreground = originalInfo.FrontTile.Foreground,
                        Background = originalInfo.FrontTile.Background,
                        PhotoFilename = key + "_front_photo.jpg",
                        HorizontalAlignment = originalInfo.FrontTile.HorizontalAlignment,
                        VerticalAlignment = originalInfo.FrontTile.VerticalAlignment,
                        CalendarVisibility = originalInfo.FrontTile.CalendarVisibility,
                        CalendarDate = originalInfo.FrontTile.CalendarDate,
                        CalendarIsMondayFirst = originalInfo.FrontTile.CalendarIsMondayFirst,
                        CalendarIsBoldFont = originalInfo.FrontTile.CalendarIsBoldFont,
                        CalendarIsWeekNum = originalInfo.FrontTile.CalendarIsWeekNum
                    },
                    IsEnabledBackTile = originalInfo.IsEnabledBackTile,
                    BackTile = new TileInfo
                    {
                        Text = originalInfo.BackTile.Text,
                        FontSize = originalInfo.BackTile.FontSize,
                        JpegFilename = key + "_back.jpg",
                        Foreground = originalInfo.BackTile.Foreground,
                        Background = originalInfo.BackTile.Background,
                        PhotoFilename = key + "_back_photo.jpg",
                        HorizontalAlignment = originalInfo.BackTile.HorizontalAlignment,
                        VerticalAlignment = originalInfo.BackTile.VerticalAlignment,
                        CalendarVisibility = originalInfo.BackTile.CalendarVisibility,
                        CalendarDate = originalInfo.BackTile.CalendarDate,
                        CalendarIsMondayFirst = originalInfo.BackTile.CalendarIsMondayFirst,
                        CalendarIsBoldFont = originalInfo.BackTile.CalendarIsBoldFont,
                        CalendarIsWeekNum = originalInfo.BackTile.CalendarIsWeekNum
                    },
                    IsEnabledAlarm = originalInfo.IsEnabledAlarm,
                    AlarmDate = originalInfo.AlarmDate,
                    AlarmTime = originalInfo.AlarmTime,
                    AlarmInterval = originalInfo.AlarmInterval
                };

                // Joins the date part of AlarmDate with the time part of AlarmTime. Both must hold
                // values, because Value on an empty nullable throws. For example, an AlarmDate on
                // some day and an AlarmTime of 07:30:15 give that day at 07:30:15.
                var target = new DateTime(
                      stickyInfo.AlarmDate.Value.Year, stickyInfo.AlarmDate.Value.Month, stickyInfo.AlarmDate.Value.Day, stickyInfo.AlarmTime.Value.Hour, stickyInfo.AlarmTime.Value.Minute, stickyInfo.AlarmTime.Value.Second);

                // A combined moment that is already past clears the alarm check box. That fires
                // chkAlarmEnabled_Checked, which hides the alarm details and disables the date
                // picker.
                if (target.CompareTo(DateTime.Now) < 0)
                {
                    chkAlarmEnabled.IsChecked = false;
                }

                // Unlike the return path above, both calendar grids of the culture are filled here
                // whatever IsEnabledBackTile is, each with its own tile's ForegroundBrush.
                if (isJapanese)
                {
                    gdCalendarJPFront.Visibility = stickyInfo.FrontTile.CalendarVisibility;
                    gdCalendarJPFront.ForegroundBrush = stickyInfo.FrontTile.ForegroundBrush;
                    gdCalendarJPFront.Today = stickyInfo.FrontTile.CalendarDate;
                    gdCalendarJPFront.MondayFirst = stickyInfo.FrontTile.CalendarIsMondayFirst;
                    gdCalendarJPFront.BoldFont = stickyInfo.FrontTile.CalendarIsBoldFont;
                    if (gdCalendarJPFront.Visibility == Visibility.Visible)
                    {
                        gdCalendarJPFront.LoadData();
                    }

                    gdCalendarJPBack.Visibility = stickyInfo.BackTile.CalendarVisibility;
                    gdCalendarJPBack.ForegroundBrush = stickyInfo.BackTile.ForegroundBrush;
                    gdCalendarJPBack.Today = stickyInfo.BackTile.CalendarDate;
                    gdCalendarJPBack.MondayFirst = stickyInfo.BackTile.CalendarIsMondayFirst;
                    gdCalendarJPBack.BoldFont = stickyInfo.BackTile.CalendarIsBoldFont;
                    if (gdCalendarJPBack.Visibility == Visibility.Visible)
                    {
                        gdCalendarJPBack.LoadData();
                    }
                }
                else
                {
                    gdCalendarFront.Visibility = stickyInfo.FrontTile.CalendarVisibility;
                    gdCalendarFront.ForegroundBrush = stickyInfo.FrontTile.ForegroundBrush;
                    gdCalendarFront.Today = stickyInfo.FrontTile.CalendarDate;
                    gdCalendarFront.MondayFirst = stickyInfo.FrontTile.CalendarIsMondayFirst;
                    gdCalendarFront.BoldFont = stickyInfo.FrontTile.CalendarIsBoldFont;
                    gdCalendarFront.WeekNumVisibility = stickyInfo.FrontTile.CalendarIsWeekNum == true ? Visibility.Visible : Visibility.Collapsed;
                    if (gdCalendarFront.Visibility == Visibility.Visible)
                    {
                        gdCalendarFront.LoadData();
                    }

                    gdCalendarBack.Visibility = stickyInfo.BackTile.CalendarVisibility;
                    gdCalendarBack.ForegroundBrush = stickyInfo.BackTile.ForegroundBrush;
                    gdCalendarBack.Today = stickyInfo.BackTile.CalendarDate;
                    gdCalendarBack.MondayFirst = stickyInfo.BackTile.CalendarIsMondayFirst;
                    gdCalendarBack.BoldFont = stickyInfo.BackTile.CalendarIsBoldFont;
                    gdCalendarBack.WeekNumVisibility = stickyInfo.BackTile.CalendarIsWeekNum == true ? Visibility.Visible : Visibility.Collapsed;
                    if (gdCalendarBack.Visibility == Visibility.Visible)
                    {
                        gdCalendarBack.LoadData();
                    }
                }

                // Copies the original's tile and photo files to the new key's file names, so the
                // working copy's names point at the same images. Each copy happens only if its
                // source exists. Any failure is shown in a message box and setup goes on.
                try
                {
                    using (var storage = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        if (storage.FileExists(TileFolder + originalInfo.FrontTile.JpegFilename))
                        {
                            storage.CopyFile(TileFolder + originalInfo.FrontTile.JpegFilename, TileFolder + stickyInfo.FrontTile.JpegFilename);
                        }

                        if (storage.FileExists(TileFolder + originalInfo.FrontTile.PhotoFilename))
                        {
                            storage.CopyFile(TileFolder + originalInfo.FrontTile.PhotoFilename, TileFolder + stickyInfo.FrontTile.PhotoFilename);
                        }

                        if (storage.FileExists(TileFolder + originalInfo.BackTile.JpegFilename))
                        {
                            storage.CopyFile(TileFolder + originalInfo.BackTile.JpegFilename, TileFolder + stickyInfo.BackTile.JpegFilename);
                        }

                        if (storage.FileExists(TileFolder + originalInfo.BackTile.PhotoFilename))
                        {
                            storage.CopyFile(TileFolder + originalInfo.BackTile.PhotoFilename, TileFolder + stickyInfo.BackTile.PhotoFilename);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                }
            }

            // DataContext is set only once stickyInfo is fully built, so paths such as
            // "FrontTile.BackgroundBrush" resolve against the new working copy. The colour button
            // binding logic then runs again for this copy.
            DataContext = stickyInfo;

            btnBackColorFront.IsEnabled = stickyInfo.FrontTile.PhotoImage == null;
            if (btnBackColorFront.IsEnabled)
            {
                Binding b = new Binding("FrontTile.BackgroundBrush");
                b.Mode = BindingMode.TwoWay;
                btnBackColorFront.SetBinding(BackgroundProperty, b);
            }
            else
            {
                Binding b = new Binding("");
                btnBackColorFront.SetBinding(BackgroundProperty, b);
            }

            stickyInfo.FrontTile.TileChanged();

            if (stickyInfo.IsEnabledBackTile)
            {
                btnBackColorBack.IsEnabled = stickyInfo.BackTile.PhotoImage == null;
                if (btnBackColorBack.IsEnabled)
                {
                    Binding b = new Binding("BackTile.BackgroundBrush");
                    b.Mode = BindingMode.TwoWay;
                    btnBackColorBack.SetBinding(BackgroundProperty, b);
                }
                else
                {
                    Binding b = new Binding("");
                    btnBackColorBack.SetBinding(BackgroundProperty, b);
                }

                stickyInfo.BackTile.TileChanged();
            }

            SetCaptionColors();

            // Maps the recurrence to the picker as None to 0, Daily to 1 and Monthly to 2. Any
            // other interval leaves the picker's selection as it is.
            // lpAlarmRecurrence_SelectionChanged does the reverse mapping.
            if (stickyInfo.AlarmInterval == RecurrenceInterval.None)
            {
                lpAlarmRecurrence.SelectedIndex = 0;
            }
            else if (stickyInfo.AlarmInterval == RecurrenceInterval.Daily)
            {
                lpAlarmRecurrence.SelectedIndex = 1;
            }
            else if (stickyInfo.AlarmInterval == RecurrenceInterval.Monthly)
            {
                lpAlarmRecurrence.SelectedIndex = 2;
            }
        }

        /// <summary>
        /// Shows either the back preview or its placeholder. Enabling closes the back alignment
        /// panel and enables the back colour button only when the back tile has no photo. Disabling
        /// always disables that button.
        /// </summary>
        private void chkBackEnabled_Checked(object sender, RoutedEventArgs e)
        {
            if (chkBackEnabled.IsChecked == true)
            {
                bdBackTile.Visibility = Visibility.Visible;
                bdBackTileHide.Visibility = Visibility.Collapsed;
                btnBackColorBack.IsEnabled = stickyInfo.BackTile.PhotoImage == null;

                ChangeAlignmentPanel(Visibility.Collapsed, false);
            }
            else
            {
                bdBackTile.Visibility = Visibility.Collapsed;
                bdBackTileHide.Visibility = Visibility.Visible;
                btnBackColorBack.IsEnabled = false;
            }

            // Captions are recoloured because SetCaptionColors greys out every back caption while
            // this box is unchecked.
            SetCaptionColors();
        }

        private void chkAlarmEnabled_Checked(object sender, RoutedEventArgs e)
        {
            // With the alarm on, the date picker is enabled unless the recurrence is Daily. With
            // the alarm off, the details are hidden and the picker is disabled.
            if (chkAlarmEnabled.IsChecked == true)
            {
                spAlarmInfo.Visibility = Visibility.Visible;
                dpAlarm.IsEnabled = !(stickyInfo.AlarmInterval == RecurrenceInterval.Daily);
            }
            else
            {
                spAlarmInfo.Visibility = Visibility.Collapsed;
                dpAlarm.IsEnabled = false;
            }
        }

        private void lpAlarmRecurrence_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns early while the picker field is not yet assigned, so the reads below never
            // hit a null picker.
            if (lpAlarmRecurrence == null)
            {
                return;
            }

            // Index 0, 1 and 2 map to None, Daily and Monthly; other indexes leave AlarmInterval
            // unchanged.
            if (lpAlarmRecurrence.SelectedIndex == 0)
            {
                stickyInfo.AlarmInterval = RecurrenceInterval.None;
            }
            else if (lpAlarmRecurrence.SelectedIndex == 1)
            {
                stickyInfo.AlarmInterval = RecurrenceInterval.Daily;
            }
            else if (lpAlarmRecurrence.SelectedIndex == 2)
            {
                stickyInfo.AlarmInterval = RecurrenceInterval.Monthly;
            }
            // The date picker is only touched while IsEnabledAlarm is true. For example, choosing
            // Daily with the alarm on disables it, and choosing Monthly enables it again.
            if (stickyInfo.IsEnabledAlarm)
            {
                dpAlarm.IsEnabled = !(stickyInfo.AlarmInterval == RecurrenceInterval.Daily);
            }
        }

        /// <summary>
        /// While either text box has focus, the application bar is hidden and lpEdit is locked.
        /// txtText_LostFocus undoes both.
        /// </summary>
        private void txtText_GotFocus(object sender, RoutedEventArgs e)
        {
            ApplicationBar.IsVisible = false;
            lpEdit.IsLocked = true;
        }


        private void txtText_LostFocus(object sender, RoutedEventArgs e)
        {
            ApplicationBar.IsVisible = true;
            lpEdit.IsLocked = false;
        }

        private void btnPin_Click(object sender, System.EventArgs e)
        {
            // Editing an existing entry makes this an update. Otherwise a new entry is created.
            CreateTile(stickyInfo, targetKey != "");
        }

        private void btnPinCopy_Click(object sender, System.EventArgs e)
        {
            // Always creates a new entry under stickyInfo's fresh key and leaves the original
            // entry and its shell tile in place.
            CreateTile(stickyInfo);
        }

        /// <summary>
        /// Marks the original as unpinned and saves it before removing its shell tiles.
        /// isActiveUnpinTab is set only when going back is possible.
        /// </summary>
        private void btnUnpin_Click(object sender, System.EventArgs e)
        {
            originalInfo.Status = StickyInfo.Statuses.Unpin;
            originalInfo.Save();

            // A tile URI such as "/MainPage.xaml?key=abc" splits on '=' into "/MainPage.xaml?key"
            // and "abc", and element 1 is compared with the key. Tiles whose URI is exactly "/"
            // are filtered out before the split.
            ShellTile.ActiveTiles.ToList().Where(x => x.NavigationUri.OriginalString != "/").Where(x => x.NavigationUri.OriginalString.Split('=')[1] == originalInfo.Key).ToList().ForEach(x => x.Delete());

            if (NavigationService.CanGoBack)
            {
                App.ViewModel.isActiveUnpinTab = true;
                NavigationService.GoBack();
            }
        }

        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            // Deletion happens only after the user confirms with OK. Cancel leaves everything as
            // it is.
            if (MessageBox.Show(Sticky.Resources.AppResources.MsgDeleteConfirmation, Sticky.Resources.AppResources.MsgTitleConfirmation, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                DeleteTile(originalInfo);
            }
        }

        /// <summary>
        /// Renders and saves the tile images, stores the entry, sets the reminder, and creates or
        /// updates the shell tile. With isUpdate, the edits and images are written back into
        /// originalInfo under its own key and file names. Without it, the working copy is added as
        /// a new entry. Any exception inside is shown in a message box and stops the rest of the
        /// method.
        /// </summary>
        private void CreateTile(StickyInfo info, bool isUpdate = false)
        {
            try
            {
                // Both grids are arranged at 173 by 173 and laid out before capture, so the
                // WriteableBitmap snapshots below come from a settled layout at that size.
                gdTileFront.Arrange(new Rect(1, 1, 173, 173));
                gdTileBack.Arrange(new Rect(1, 1, 173, 173));
                gdTileFront.UpdateLayout();
                gdTileBack.UpdateLayout();

                using (var storage = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    // FileMode.Create overwrites an earlier image of the same name. SaveJpeg
                    // writes 173 by 173 pixels with orientation 0 at quality 100.
                    using (var frontStream = new IsolatedStorageFileStream(TileFolder + info.FrontTile.JpegFilename, FileMode.Create, storage))
                    {
                        var frontImg = new WriteableBitmap(gdTileFront, null);
                        frontImg.SaveJpeg(frontStream, 173, 173, 0, 100);
                        frontStream.Close();
                    }

                    // The back image is only written when the back tile is enabled. A disabled
                    // back tile gets no new file under the working copy's back name.
                    if (info.IsEnabledBackTile)
                    {
                        using (var backStream = new IsolatedStorageFileStream(TileFolder + info.BackTile.JpegFilename, FileMode.Create, storage))
                        {
                            var backImg = new WriteableBitmap(gdTileBack, null);
                            backImg.SaveJpeg(backStream, 173, 173, 0, 100);
                            backStream.Close();
                        }
                    }
                }

                // The title is left empty. isPinned stays true for a new entry, and the update
                // path overwrites it.
                var newTile = new StandardTileData {Title = ""};
                bool isPinned = true;

                if (isUpdate)
                {
                    // Remembers whether the original was pinned before its status is forced to Pin
                    // below, because the shell tile branch at the end depends on the earlier
                    // status.
                    isPinned = originalInfo.Status == StickyInfo.Statuses.Pin;

                    using (var storage = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        // Each of the four original files is deleted before the working copy's
                        // file of the same role is copied over it, since CopyFile without
                        // overwrite fails when the target exists. A role whose working file is
                        // missing ends up with no file under the original name.
                        if (storage.FileExists(TileFolder + originalInfo.FrontTile.JpegFilename))
                        {
                            storage.DeleteFile(TileFolder + originalInfo.FrontTile.JpegFilename);
                        }
                        if (storage.FileExists(TileFolder + info.FrontTile.JpegFilename))
                        {
                            storage.CopyFile(TileFolder + info.FrontTile.JpegFilename, TileFolder + originalInfo.FrontTile.JpegFilename);
                        }

                        if (storage.FileExists(TileFolder + originalInfo.FrontTile.PhotoFilename))
                        {
                            storage.DeleteFile(TileFolder + originalInfo.FrontTile.PhotoFilename);
                        }
                        if (storage.FileExists(TileFolder + info.FrontTile.PhotoFilename))
                        {
                            storage.CopyFile(TileFolder + info.FrontTile.PhotoFilename, TileFolder + originalInfo.FrontTile.PhotoFilename);
                        }

                        if (storage.FileExists(TileFolder + originalInfo.BackTile.JpegFilename))
                        {
                            storage.DeleteFile(TileFolder + originalInfo.BackTile.JpegFilename);
                        }
                        if (storage.FileExists(TileFolder + info.BackTile.JpegFilename))
                        {
                            storage.CopyFile(TileFolder + info.BackTile.JpegFilename, TileFolder + originalInfo.BackTile.JpegFilename);
                        }

                        if (storage.FileExists(TileFolder + originalInfo.BackTile.PhotoFilename))
                        {
                            storage.DeleteFile(TileFolder + originalInfo.BackTile.PhotoFilename);
                        }
                        if (storage.FileExists(TileFolder + info.BackTile.PhotoFilename))
                        {
                            storage.CopyFile(TileFolder + info.BackTile.PhotoFilename, TileFolder + originalInfo.BackTile.PhotoFilename);
                        }
                    }

                    // The working copy takes over the original key, so the reminder and shell tile
                    // lookups below use the stored entry's key. Every edited setting is copied
                    // into originalInfo, which is marked Pin with a fresh Created time and saved;
                    // its file names stay as they were.
                    info.Key = originalInfo.Key;
                    originalInfo.Status = StickyInfo.Statuses.Pin;
                    originalInfo.Created = DateTime.Now;
                    originalInfo.FrontTile.Text = info.FrontTile.Text;
                    originalInfo.FrontTile.FontSize = info.FrontTile.FontSize;
                    originalInfo.FrontTile.Foreground = info.FrontTile.Foreground;
                    originalInfo.FrontTile.Background = info.FrontTile.Background;
                    originalInfo.FrontTile.HorizontalAlignment = info.FrontTile.HorizontalAlignment;
                    originalInfo.FrontTile.VerticalAlignment = info.FrontTile.VerticalAlignment;
                    originalInfo.FrontTile.CalendarVisibility = info.FrontTile.CalendarVisibility;
                    originalInfo.FrontTile.CalendarDate = info.FrontTile.CalendarDate;
                    originalInfo.FrontTile.CalendarIsMondayFirst = info.FrontTile.CalendarIsMondayFirst;
                    originalInfo.FrontTile.CalendarIsBoldFont = info.FrontTile.CalendarIsBoldFont;
                    originalInfo.FrontTile.CalendarIsWeekNum = info.FrontTile.CalendarIsWeekNum;

                    originalInfo.IsEnabledBackTile = info.IsEnabledBackTile;
                    originalInfo.BackTile.Text = info.BackTile.Text;
                    originalInfo.BackTile.FontSize = info.BackTile.FontSize;
                    originalInfo.BackTile.Foreground = info.BackTile.Foreground;
                    originalInfo.BackTile.Background = info.BackTile.Background;
                    originalInfo.BackTile.HorizontalAlignment = info.BackTile.HorizontalAlignment;
                    originalInfo.BackTile.VerticalAlignment = info.BackTile.VerticalAlignment;
                    originalInfo.BackTile.CalendarVisibility = info.BackTile.CalendarVisibility;
                    originalInfo.BackTile.CalendarDate = info.BackTile.CalendarDate;
                    originalInfo.BackTile.CalendarIsMondayFirst = info.BackTile.CalendarIsMondayFirst;
                    originalInfo.BackTile.CalendarIsBoldFont = info.BackTile.CalendarIsBoldFont;
                    originalInfo.BackTile.CalendarIsWeekNum = info.BackTile.CalendarIsWeekNum;

                    originalInfo.IsEnabledAlarm = info.IsEnabledAlarm;
                    originalInfo.AlarmDate = info.AlarmDate;
                    originalInfo.AlarmTime = info.AlarmTime;
                    originalInfo.AlarmInterval = info.AlarmInterval;

                    originalInfo.Save();

                    // The shell tile points at the original's file names, which now hold the new
                    // images.
                    newTile.BackgroundImage = new Uri("isostore:/Shared/ShellContent/" + originalInfo.FrontTile.JpegFilename);
                    if (info.IsEnabledBackTile)
                    {
                        newTile.BackBackgroundImage = new Uri("isostore:/Shared/ShellContent/" + originalInfo.BackTile.JpegFilename);
                    }
                    else
                    {
                        // With the back tile off, an empty relative URI is set so that updating an
                        // existing tile clears its back image; leaving the property null would
                        // keep the old back image.
                        newTile.BackBackgroundImage = new Uri("", UriKind.Relative);
                    }
                }
                else
                {
                    // A new entry, from pin or pin-copy, is marked Pin, added to the view model
                    // list and saved under its own key and file names.
                    info.Status = StickyInfo.Statuses.Pin;

                    App.ViewModel.StickyInfos.Add(info);
                    info.Save();

                    newTile.BackgroundImage = new Uri("isostore:/Shared/ShellContent/" + info.FrontTile.JpegFilename);
                    if (info.IsEnabledBackTile)
                    {
                        newTile.BackBackgroundImage = new Uri("isostore:/Shared/ShellContent/" + info.BackTile.JpegFilename);
                    }
                }

                if (info.IsEnabledAlarm)
                {
                    var target = new DateTime(
                        info.AlarmDate.Value.Year, info.AlarmDate.Value.Month, info.AlarmDate.Value.Day, info.AlarmTime.Value.Hour, info.AlarmTime.Value.Minute, info.AlarmTime.Value.Second);

                    // A scheduled action name can be registered only once, so any reminder already
                    // under this key is removed before the new one is added.
                    if (ScheduledActionService.Find(info.Key) != null)
                    {
                        ScheduledActionService.Remove(info.Key);
                    }

                    var reminder = new Reminder(info.Key);
                    reminder.BeginTime = target;
                    reminder.Title = "Notification by Sticky";
                    reminder.Content = info.FrontTile.Text;
                    // The reminder opens MainPage with the entry's key and repeats by
                    // AlarmInterval. Its content is the front tile text.
                    reminder.NavigationUri = new Uri("/MainPage.xaml?key=" + info.Key, UriKind.Relative);
                    reminder.RecurrenceType = info.AlarmInterval;

                    try
                    {
                        // An Add failure is shown in a message box, and the shell tile handling
                        // below still runs.
                        ScheduledActionService.Add(reminder);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }

                // An update of a pinned entry updates its existing shell tiles in place, matched
                // by key as in btnUnpin_Click. A new entry, or an update of an entry that was
                // unpinned, requests going back first and then gets a new shell tile linking to
                // MainPage with its key.
                if (isUpdate && isPinned)
                {
                    ShellTile.ActiveTiles.ToList().Where(x => x.NavigationUri.OriginalString != "/").Where(x => x.NavigationUri.OriginalString.Split('=')[1] == info.Key).ToList().ForEach(x => x.Update(newTile));

                    if (NavigationService.CanGoBack)
                    {
                        App.ViewModel.isActivePinTab = true;
                        NavigationService.GoBack();
                    }
                }
                else
                {
                    if (NavigationService.CanGoBack)
                    {
                        App.ViewModel.isActivePinTab = true;
                        NavigationService.GoBack();
                    }

                    ShellTile.Create(new Uri("/MainPage.xaml?key=" + info.Key, UriKind.Relative), newTile);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Called with originalInfo. Removes whichever of the four image files exist, the stored
        /// entry, its view model list item, any reminder under its key and every shell tile for it,
        /// then goes back. A failure at any step shows the exception and skips the remaining steps.
        /// </summary>
        private void DeleteTile(StickyInfo info)
        {
            try
            {
                using (var storage = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (storage.FileExists(TileFolder + info.FrontTile.JpegFilename))
                    {
                        storage.DeleteFile(TileFolder + info.FrontTile.JpegFilename);
                    }
                    if (storage.FileExists(TileFolder + info.FrontTile.PhotoFilename))
                    {
                        storage.DeleteFile(TileFolder + info.FrontTile.PhotoFilename);
                    }
                    if (storage.FileExists(TileFolder + info.BackTile.JpegFilename))
                    {
                        storage.DeleteFile(TileFolder + info.BackTile.JpegFilename);
                    }
                    if (storage.FileExists(TileFolder + info.BackTile.PhotoFilename))
                    {
                        storage.DeleteFile(TileFolder + info.BackTile.PhotoFilename);
                    }
                    originalInfo.Delete();
                }

                // The list item and reminder are removed by originalInfo, and the shell tiles by
                // info.Key; these agree because the caller passes originalInfo.
                App.ViewModel.StickyInfos.Remove(originalInfo);
                if (ScheduledActionService.Find(originalInfo.Key) != null)
                {
                    ScheduledActionService.Remove(originalInfo.Key);
                }

                ShellTile.ActiveTiles.ToList().Where(x => x.NavigationUri.OriginalString != "/").Where(x => x.NavigationUri.OriginalString.Split('=')[1] == info.Key).ToList().ForEach(x => x.Delete());

                if (NavigationService.CanGoBack)
                {
                    NavigationService.GoBack();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Parks the working copy for ColorSelect.xaml and names which of the four colours to
        /// change in the "target" parameter. On return, Edit_Loaded copies the colours and calendar
        /// settings back from TempStickyInfo.
        /// </summary>
        private void btnColor_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            App.ViewModel.TempStickyInfo = stickyInfo;

            if (sender == btnForeColorFront)
            {
                NavigationService.Navigate(new Uri("/ColorSelect.xaml?target=ForeColorFront", UriKind.Relative));
            }
            else if (sender == btnBackColorFront)
            {
                NavigationService.Navigate(new Uri("/ColorSelect.xaml?target=BackColorFront", UriKind.Relative));
            }
            else if (sender == btnForeColorBack)
            {
                NavigationService.Navigate(new Uri("/ColorSelect.xaml?target=ForeColorBack", UriKind.Relative));
            }
            else if (sender == btnBackColorBack)
            {
                NavigationService.Navigate(new Uri("/ColorSelect.xaml?target=BackColorBack", UriKind.Relative));
            }
        }

        private void btnPhoto_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Passes the side's photo file name, which carries the working copy's key. Any sender
            // other than btnPhotoFront is treated as the back side.
            App.ViewModel.TempStickyInfo = stickyInfo;

            if (sender == btnPhotoFront)
            {
                NavigationService.Navigate(new Uri("/Photo.xaml?filename=" + stickyInfo.FrontTile.PhotoFilename, UriKind.Relative));
            }
            else
            {
                NavigationService.Navigate(new Uri("/Photo.xaml?filename=" + stickyInfo.BackTile.PhotoFilename, UriKind.Relative));
            }
        }

        private void btnCalendar_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // Any sender other than btnCalendarFront opens the back calendar. Edit_Loaded reads
            // the chosen calendar settings back on return.
            App.ViewModel.TempStickyInfo = stickyInfo;

            if (sender == btnCalendarFront)
            {
                NavigationService.Navigate(new Uri("/Calendar.xaml?target=Front", UriKind.Relative));
            }
            else
            {
                NavigationService.Navigate(new Uri("/Calendar.xaml?target=Back", UriKind.Relative));
            }
        }

        private void btnAlignment_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            // The side comes from the button name ending in "Front", and each tap toggles that
            // side's alignment panel.
            var b = (Button)sender;
            bool isFront = b.Name.EndsWith("Front");

            if (isFront)
            {
                if (gdAlignmentFront.Visibility == Visibility.Visible)
                {
                    ChangeAlignmentPanel(Visibility.Collapsed, isFront);
                }
                else
                {
                    ChangeAlignmentPanel(Visibility.Visible, isFront);
                }
            }
            else
            {
                if (gdAlignmentBack.Visibility == Visibility.Visible)
                {
                    ChangeAlignmentPanel(Visibility.Collapsed, isFront);
                }
                else
                {
                    ChangeAlignmentPanel(Visibility.Visible, isFront);
                }
            }
        }

        /// <summary>
        /// Opening a panel highlights, with the accent brush, only the cell of the nine that
        /// matches the side's current alignment. For example, Center and Bottom light only the
        /// CenterBottom cell, and an alignment outside the nine, such as Stretch, lights none.
        /// Opening does not clear earlier highlights, so the code relies on every close resetting
        /// all cells.
        /// </summary>
        private void ChangeAlignmentPanel(Visibility visibility, bool isFront)
        {
            var transparent = new SolidColorBrush(Colors.Transparent);
            var accentColor = (SolidColorBrush)this.Resources["PhoneAccentBrush"];

            if (isFront)
            {
                if (visibility == Visibility.Visible)
                {
                    var h = stickyInfo.FrontTile.HorizontalAlignment;
                    var v = stickyInfo.FrontTile.VerticalAlignment;
                    if (h == System.Windows.HorizontalAlignment.Left && v == System.Windows.VerticalAlignment.Top)
                    {
                        bdFrontLeftTop.Background = accentColor;
                    }

                    if (h == System.Windows.HorizontalAlignment.Center && v == System.Windows.VerticalAlignment.Top)
                    {
                        bdFrontCenterTop.Background = accentColor;
                    }

                    if (h == System.Windows.HorizontalAlignment.Right && v == System.Windows.VerticalAlignment.Top)
                    {
                        bdFrontRightTop.Background = accentColor;
                    }

                    if (h == System.Windows.HorizontalAlignment.Left && v == System.Windows.VerticalAlignment.Center)
                    {
                        bdFrontLeftCenter.Background = accentColor;
                    }

                    if (h == System.Windows.HorizontalAlignment.Center && v == System.Windows.VerticalAlignment.Center)
                    {
                        bdFrontCenterCenter.Background = accentColor;
                    }

                    if (h == System.Windows.HorizontalAlignment.Right && v == System.Windows.VerticalAlignment.Center)
                    {
                        bdFrontRightCenter.Background = accentColor;
                    }

                    if (h == System.Windows.HorizontalAlignment.Left && v == System.Windows.VerticalAlignment.Bottom)
                    {
                        bdFrontLeftBottom.Background = accentColor;
                    }

                    if (h == System.Windows.HorizontalAlignment.Center && v == System.Windows.VerticalAlignment.Bottom)
                    {
                        bdFrontCenterBottom.Background = accentColor;
                    }

                    if (h == System.Windows.HorizontalAlignment.Right && v == System.Windows.VerticalAlignment.Bottom)
                    {
                        bdFrontRightBottom.Background = accentColor;
                    }

                    // While the panel is open, the text box ignores taps, so taps reach the panel
                    // cells instead of the text.
                    gdAlignmentFront.Visibility = Visibility.Visible;
                    txtTextFront.IsHitTestVisible = false;
                }
                else
                {
                    // Closing restores hit testing and resets all nine cells to transparent, so
                    // the next opening starts with no highlight.
                    txtTextFront.IsHitTestVisible = true;
                    gdAlignmentFront.Visibility = Visibility.Collapsed;
                    bdFrontLeftTop.Background = transparent;
                    bdFrontCenterTop.Background = transparent;
                    bdFrontRightTop.Background = transparent;
                    bdFrontLeftCenter.Background = transparent;
                    bdFrontCenterCenter.Background = transparent;
                    bdFrontRightCenter.Background = transparent;
                    bdFrontLeftBottom.Background = transparent;
                    bdFrontCenterBottom.Background = transparent;
                    bdFrontRightBottom.Background = transparent;
                }
            }
            else
            {
                if (visibility == Visibility.Visible)
                {
                    var h = stickyInfo.BackTile.HorizontalAlignment;
                    var v = stickyInfo.BackTile.VerticalAlignment;
                    if (h == System.Windows.HorizontalAlignment.Left && v == System.Windows.VerticalAlignment.Top)
                    {
                        bdBackLeftTop.Background = accentColor;
                    }

                    if (h == System.Windows.HorizontalAlignment.Center && v == System.Windows.VerticalAlignment.Top)
                    {
                        bdBackCenterTop.Background = accentColor;
                    }

                    if (h == System.Windows.HorizontalAlignment.Right && v == System.Windows.VerticalAlignment.Top)
                    {
                        bdBackRightTop.Background = accentColor;
                    }

                    if (h == System.Windows.HorizontalAlignment.Left && v == System.Windows.VerticalAlignment.Center)
                    {
                        bdBackLeftCenter.Background = accentColor;
                    }

                    if (h == System.Windows.HorizontalAlignment.Center && v == System.Windows.VerticalAlignment.Center)
                    {
                        bdBackCenterCenter.Background = accentColor;
                    }

                    if (h == System.Windows.HorizontalAlignment.Right && v == System.Windows.VerticalAlignment.Center)
                    {
                        bdBackRightCenter.Background = accentColor;
                    }

                    if (h == System.Windows.HorizontalAlignment.Left && v == System.Windows.VerticalAlignment.Bottom)
                    {
                        bdBackLeftBottom.Background = accentColor;
                    }

                    if (h == System.Windows.HorizontalAlignment.Center && v == System.Windows.VerticalAlignment.Bottom)
                    {
                        bdBackCenterBottom.Background = accentColor;
                    }

                    if (h == System.Windows.HorizontalAlignment.Right && v == System.Windows.VerticalAlignment.Bottom)
                    {
                        bdBackRightBottom.Background = accentColor;
                    }

                    gdAlignmentBack.Visibility = Visibility.Visible;
                    txtTextBack.IsHitTestVisible = false;
                }
                else
                {
                    txtTextBack.IsHitTestVisible = true;
                    gdAlignmentBack.Visibility = Visibility.Collapsed;
                    bdBackLeftTop.Background = transparent;
                    bdBackCenterTop.Background = transparent;
                    bdBackRightTop.Background = transparent;
                    bdBackLeftCenter.Background = transparent;
                    bdBackCenterCenter.Background = transparent;
                    bdBackRightCenter.Background = transparent;
                    bdBackLeftBottom.Background = transparent;
                    bdBackCenterBottom.Background = transparent;
                    bdBackRightBottom.Background = transparent;
                }
            }
        }

        /// <summary>
        /// Reads the alignment from the tapped cell's name. The "bdFront" or "bdBack" prefix picks
        /// the side; the remainder starts with the horizontal part and ends with the vertical part.
        /// For "bdBackCenterTop", the remainder "CenterTop" gives Center and Top. For
        /// "CenterCenter", both checks match Center.
        /// </summary>
        private void bdAlignment_Tap(object sender, System.Windows.Input.GestureEventArgs e)
        {
            var b = (Border)sender;
            var name = b.Name;
            bool isFront;

            TileInfo t;
            if (name.StartsWith("bdFront"))
            {
                name = name.Replace("bdFront", "");
                t = stickyInfo.FrontTile;
                isFront = true;
            }
            else
            {
                name = name.Replace("bdBack", "");
                t = stickyInfo.BackTile;
                isFront = false;
            }

            if (name.StartsWith("Left"))
            {
                t.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            }
            else if (name.StartsWith("Center"))
            {
                t.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            }
            else if (name.StartsWith("Right"))
            {
                t.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            }

            if (name.EndsWith("Top"))
            {
                t.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            }
            else if (name.EndsWith("Center"))
            {
                t.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            }
            else if (name.EndsWith("Bottom"))
            {
                t.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
            }

            // The panel closes after every pick, which also clears the old highlight.
            ChangeAlignmentPanel(Visibility.Collapsed, isFront);
        }

        /// <summary>
        /// Picks caption brushes for the colour buttons based on the chosen colours, and greys out
        /// the back captions when the back tile is off. In the dark theme, a colour whose R, G and
        /// B all exceed 128 gets the theme background brush as its caption. In the light theme, the
        /// test is all three below 128. For example, in the dark theme white 255,255,255 gets the
        /// background brush, while 128,200,200 gets the foreground brush because 128 is not above
        /// 128.
        /// </summary>
        private void SetCaptionColors()
        {
            var foregroundBrush = Resources["PhoneForegroundBrush"] as System.Windows.Media.Brush;
            var backgroundBrush = Resources["PhoneBackgroundBrush"] as System.Windows.Media.Brush;
            // Fixed grey brushes, one per theme, for captions of disabled controls.
            var darkThemeDisabledBrush = new SolidColorBrush(Color.FromArgb(255, 99, 101, 99));
            var lightThemeDisabledBrush = new SolidColorBrush(Color.FromArgb(255, 181, 178, 181));

            // The theme is detected from the PhoneDarkThemeVisibility resource. Anything other
            // than Visible, including a missing resource, is treated as the light theme.
            if ((Resources["PhoneDarkThemeVisibility"] as Visibility?) == Visibility.Visible)
            {
                if (stickyInfo.FrontTile.Foreground.R > 128 && stickyInfo.FrontTile.Foreground.G > 128 && stickyInfo.FrontTile.Foreground.B > 128)
                {
                    tbForeColorFront.Foreground = backgroundBrush;
                }
                else
                {
                    tbForeColorFront.Foreground = foregroundBrush;
                }

                // A disabled background button, which means that side has a photo, ignores the
                // colour and always gets the disabled grey.
                if (btnBackColorFront.IsEnabled)
                {
                    if (stickyInfo.FrontTile.Background.R > 128 && stickyInfo.FrontTile.Background.G > 128 && stickyInfo.FrontTile.Background.B > 128)
                    {
                        tbBackColorFront.Foreground = backgroundBrush;
                    }
                    else
                    {
                        tbBackColorFront.Foreground = foregroundBrush;
                    }
                }
                else
                {
                    tbBackColorFront.Foreground = darkThemeDisabledBrush;
                }
            }
            else
            {
                if (stickyInfo.FrontTile.Foreground.R < 128 && stickyInfo.FrontTile.Foreground.G < 128 && stickyInfo.FrontTile.Foreground.B < 128)
                {
                    tbForeColorFront.Foreground = backgroundBrush;
                }
                else
                {
                    tbForeColorFront.Foreground = foregroundBrush;
                }

                if (btnBackColorFront.IsEnabled)
                {
                    if (stickyInfo.FrontTile.Background.R < 128 && stickyInfo.FrontTile.Background.G < 128 && stickyInfo.FrontTile.Background.B < 128)
                    {
                        tbBackColorFront.Foreground = backgroundBrush;
                    }
                    else
                    {
                        tbBackColorFront.Foreground = foregroundBrush;
                    }
                }
                else
                {
                    tbBackColorFront.Foreground = lightThemeDisabledBrush;
                }
            }

            // Back captions follow the same rules only while the back check box is checked.
            // Otherwise every back caption gets the theme's disabled grey.
            if (chkBackEnabled.IsChecked == true)
            {
                if ((Resources["PhoneDarkThemeVisibility"] as Visibility?) == Visibility.Visible)
                {
                    if (stickyInfo.BackTile.Foreground.R > 128 && stickyInfo.BackTile.Foreground.G > 128 && stickyInfo.BackTile.Foreground.B > 128)
                    {
                        tbForeColorBack.Foreground = backgroundBrush;
                    }
                    else
                    {
                        tbForeColorBack.Foreground = foregroundBrush;
                    }

                    if (btnBackColorBack.IsEnabled)
                    {
                        if (stickyInfo.BackTile.Background.R > 128 && stickyInfo.BackTile.Background.G > 128 && stickyInfo.BackTile.Background.B > 128)
                        {
                            tbBackColorBack.Foreground = backgroundBrush;
                        }
                        else
                        {
                            tbBackColorBack.Foreground = foregroundBrush;
                        }
                    }
                    else
                    {
                        tbBackColorBack.Foreground = darkThemeDisabledBrush;
                    }
                }
                else
                {
                    if (stickyInfo.BackTile.Foreground.R < 128 && stickyInfo.BackTile.Foreground.G < 128 && stickyInfo.BackTile.Foreground.B < 128)
                    {
                        tbForeColorBack.Foreground = backgroundBrush;
                    }
                    else
                    {
                        tbForeColorBack.Foreground = foregroundBrush;
                    }

                    if (btnBackColorBack.IsEnabled)
                    {
                        if (stickyInfo.BackTile.Background.R < 128 && stickyInfo.BackTile.Background.G < 128 && stickyInfo.BackTile.Background.B < 128)
                        {
                            tbBackColorBack.Foreground = backgroundBrush;
                        }
                        else
                        {
                            tbBackColorBack.Foreground = foregroundBrush;
                        }
                    }
                    else
                    {
                        tbBackColorBack.Foreground = lightThemeDisabledBrush;
                    }
                }

                // These back captions have no colour rule, so they simply return to the theme
                // foreground brush after having been greyed.
                tbPhotoBack.Foreground = foregroundBrush;
                tbCalendarBack.Foreground = foregroundBrush;
                tbAlignmentBack.Foreground = foregroundBrush;
                tbSizeBack.Foreground = foregroundBrush;
                tbTextBack.Foreground = foregroundBrush;
            }
            else
            {
                if ((Resources["PhoneDarkThemeVisibility"] as Visibility?) == Visibility.Visible)
                {
                    tbForeColorBack.Foreground = darkThemeDisabledBrush;
                    tbBackColorBack.Foreground = darkThemeDisabledBrush;
                    tbPhotoBack.Foreground = darkThemeDisabledBrush;
                    tbCalendarBack.Foreground = darkThemeDisabledBrush;
                    tbAlignmentBack.Foreground = darkThemeDisabledBrush;
                    tbSizeBack.Foreground = darkThemeDisabledBrush;
                    tbTextBack.Foreground = darkThemeDisabledBrush;
                }
                else
                {
                    tbForeColorBack.Foreground = lightThemeDisabledBrush;
                    tbBackColorBack.Foreground = lightThemeDisabledBrush;
                    tbPhotoBack.Foreground = lightThemeDisabledBrush;
                    tbCalendarBack.Foreground = lightThemeDisabledBrush;
                    tbAlignmentBack.Foreground = lightThemeDisabledBrush;
                    tbSizeBack.Foreground = lightThemeDisabledBrush;
                    tbTextBack.Foreground = lightThemeDisabledBrush;
                }
            }
        }
    }
}
