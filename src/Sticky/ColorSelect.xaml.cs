/*
 * Lets the user pick and fine-tune one of four colors of the temporary sticky held in
 * App.ViewModel: the foreground or background of its front or back tile. The "target" query value
 * read in OnNavigatedTo selects which color; on Loaded, Initialize builds a list of preset colors
 * whose first entry is the tile's current color and draws a preview of that tile, including a
 * calendar grid when the tile shows one. Choosing an entry or moving the slider repaints only the
 * preview. The slider changes the HSB brightness of the selected entry. Done writes the selected
 * color back into the sticky and navigates back, while cancel navigates back without writing
 * anything.
 */
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Navigation;
using System.Linq;

namespace Sticky
{
    public partial class ColorSelect : PhoneApplicationPage
    {
        /// <summary>
        /// Set once in the constructor when the UI culture name matches "ja-jp" in any letter case;
        /// it decides whether gdCalendarJP or gdCalendar is used for the preview.
        /// </summary>
        bool isJapanese = false;
        /// <summary>
        /// Set only in OnNavigatedTo and expected to be "ForeColorFront", "BackColorFront",
        /// "ForeColorBack" or "BackColorBack"; the edit handlers test only the "Fore" prefix to
        /// choose between text color and rectangle fill.
        /// </summary>
        string targetTile;
        /// <summary>
        /// Rebuilt on every call to Initialize; index 0 is the slot that holds the tile's current
        /// color.
        /// </summary>
        private ObservableCollection<ColorInfo> colorInfo;

        public ColorSelect()
        {
            // Gives the page the phone's UI culture, so that culture-dependent formatting in its
            // XAML follows the device setting.
            this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(
                System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name.ToLower() == "ja-jp")
            {
                isJapanese = true;
            }

            InitializeComponent();
            // Both calendars start hidden, and Initialize shows at most one of them. The selection
            // and slider handlers use this Visibility to decide which calendar to repaint, so this
            // starting state matters.
            gdCalendar.Visibility = Visibility.Collapsed;
            gdCalendarJP.Visibility = Visibility.Collapsed;
            // Setup that reads the application bar and the navigation target waits for Loaded,
            // which comes after OnNavigatedTo.
            this.Loaded += ColorSelect_Loaded;
            // The slider handler is attached in code so lbColor_SelectionChanged can detach it
            // while it adjusts the slider.
            sdOpacity.ValueChanged += sdOpacity_ValueChanged;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // Without a "target" key, targetTile stays unset, and Initialize then matches none of
            // its four branches.
            if (this.NavigationContext.QueryString.ContainsKey("target"))
            {
                targetTile = this.NavigationContext.QueryString["target"];
            }
        }

        private void ColorSelect_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Assumes the bar's first button is Done and the second is Undo; their labels come
            // from the localized resources.
            ApplicationBarIconButton btnDone = this.ApplicationBar.Buttons[0] as ApplicationBarIconButton;
            ApplicationBarIconButton btnUndo = this.ApplicationBar.Buttons[1] as ApplicationBarIconButton;
            btnDone.Text = Sticky.Resources.AppResources.AppbarColorDone;
            btnUndo.Text = Sticky.Resources.AppResources.AppbarColorUndo;

            // If any step of Initialize throws, the page returns to the previous page when one
            // exists; otherwise it stays in whatever partial state it reached.
            try
            {
                Initialize();
            }
            catch
            {
                if (this.NavigationService.CanGoBack)
                {
                    this.NavigationService.GoBack();
                }
            }
        }

        private void Initialize()
        {
            // The first entry starts as a white placeholder, and the branch matching targetTile
            // overwrites its OriginalColor with the tile's current color. If no branch matches, it
            // stays white.
            colorInfo = new ObservableCollection<ColorInfo>()
            {
                new ColorInfo{ Name = Sticky.Resources.AppResources.ColorCurrent, OriginalColor = Color.FromArgb(255, 255, 255, 255) },
                new ColorInfo{ Name = Sticky.Resources.AppResources.ColorWhite, OriginalColor = Color.FromArgb(255, 255, 255, 255) },
                new ColorInfo{ Name = Sticky.Resources.AppResources.ColorBlack, OriginalColor = Color.FromArgb(255, 0, 0, 0) },
                new ColorInfo{ Name = Sticky.Resources.AppResources.ColorMagenta, OriginalColor = Color.FromArgb(255, 216, 0, 115) },
                new ColorInfo{ Name = Sticky.Resources.AppResources.ColorPurple, OriginalColor = Color.FromArgb(255, 162, 0, 255) },
                new ColorInfo{ Name = Sticky.Resources.AppResources.ColorTeal, OriginalColor = Color.FromArgb(255, 0, 171, 169) },
                new ColorInfo{ Name = Sticky.Resources.AppResources.ColorLime, OriginalColor = Color.FromArgb(255, 162, 193, 57) },
                new ColorInfo{ Name = Sticky.Resources.AppResources.ColorBrown, OriginalColor = Color.FromArgb(255, 160, 80, 0) },
                new ColorInfo{ Name = Sticky.Resources.AppResources.ColorPink, OriginalColor = Color.FromArgb(255, 230, 113, 184) },
                new ColorInfo{ Name = Sticky.Resources.AppResources.ColorMango, OriginalColor = Color.FromArgb(255, 240, 150, 9) },
                new ColorInfo{ Name = Sticky.Resources.AppResources.ColorBlue, OriginalColor = Color.FromArgb(255, 27, 161, 226) },
                new ColorInfo{ Name = Sticky.Resources.AppResources.ColorRed, OriginalColor = Color.FromArgb(255, 229, 20, 0) },
                new ColorInfo{ Name = Sticky.Resources.AppResources.ColorGreen, OriginalColor = Color.FromArgb(255, 51, 153, 51) }
            };

            // ToList copies only the list, not the items, so setting theme colors on each
            // ColorInfo also reaches the entries in colorInfo. The colors come from the page's
            // PhoneForegroundColor and PhoneBackgroundColor resources.
            colorInfo.ToList().ForEach(x =>
                {
                    x.PhoneForegroundColor = (Color)this.Resources["PhoneForegroundColor"];
                    x.PhoneBackgroundColor = (Color)this.Resources["PhoneBackgroundColor"];
                });

            // This is the same object the calling page uses; this page only reads it here and
            // writes to it only in btnDone_Click.
            var sticky = App.ViewModel.TempStickyInfo;
            // A foreground target fills rectTile with the tile's mixed background and leaves the
            // text color to the selection handler. A background target does the reverse: it sets
            // the text color and leaves rectTile's fill to the selection handler.
            if (targetTile == "ForeColorFront")
            {
                colorInfo[0].OriginalColor = sticky.FrontTile.Foreground;

                rectTile.Fill = sticky.FrontTile.MixedBackgroundBrush;
                tbTile.FontSize = sticky.FrontTile.FontSize;
                tbTile.Text = sticky.FrontTile.Text;
                tbTile.TextAlignment = sticky.FrontTile.TextAlignment;
                tbTile.HorizontalAlignment = sticky.FrontTile.HorizontalAlignment;
                tbTile.VerticalAlignment = sticky.FrontTile.VerticalAlignment;
                if (sticky.FrontTile.CalendarVisibility == Visibility.Visible)
                {
                    if (isJapanese)
                    {
                        gdCalendarJP.ForegroundBrush = sticky.FrontTile.ForegroundBrush;
                        gdCalendarJP.Today = sticky.FrontTile.CalendarDate;
                        gdCalendarJP.MondayFirst = sticky.FrontTile.CalendarIsMondayFirst;
                        gdCalendarJP.BoldFont = sticky.FrontTile.CalendarIsBoldFont;

                        // LoadData runs after the brush, date, week start and font flags are set,
                        // so the grid is built with them.
                        gdCalendarJP.LoadData();
                        gdCalendarJP.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        gdCalendar.ForegroundBrush = sticky.FrontTile.ForegroundBrush;
                        gdCalendar.Today = sticky.FrontTile.CalendarDate;
                        gdCalendar.MondayFirst = sticky.FrontTile.CalendarIsMondayFirst;
                        gdCalendar.BoldFont = sticky.FrontTile.CalendarIsBoldFont;
                        // Only the non-Japanese calendar has a week-number column; it is shown
                        // only when CalendarIsWeekNum equals true.
                        gdCalendar.WeekNumVisibility = sticky.FrontTile.CalendarIsWeekNum == true ? Visibility.Visible : Visibility.Collapsed;

                        gdCalendar.LoadData();
                        gdCalendar.Visibility = Visibility.Visible;
                    }
                }
            }
            else if (targetTile == "BackColorFront")
            {
                colorInfo[0].OriginalColor = sticky.FrontTile.Background;

                tbTile.Foreground = sticky.FrontTile.ForegroundBrush;
                tbTile.FontSize = sticky.FrontTile.FontSize;
                tbTile.Text = sticky.FrontTile.Text;
                tbTile.TextAlignment = sticky.FrontTile.TextAlignment;
                tbTile.HorizontalAlignment = sticky.FrontTile.HorizontalAlignment;
                tbTile.VerticalAlignment = sticky.FrontTile.VerticalAlignment;
                if (sticky.FrontTile.CalendarVisibility == Visibility.Visible)
                {
                    if (isJapanese)
                    {
                        gdCalendarJP.ForegroundBrush = sticky.FrontTile.ForegroundBrush;
                        gdCalendarJP.Today = sticky.FrontTile.CalendarDate;
                        gdCalendarJP.MondayFirst = sticky.FrontTile.CalendarIsMondayFirst;
                        gdCalendarJP.BoldFont = sticky.FrontTile.CalendarIsBoldFont;

                        gdCalendarJP.LoadData();
                        gdCalendarJP.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        gdCalendar.ForegroundBrush = sticky.FrontTile.ForegroundBrush;
                        gdCalendar.Today = sticky.FrontTile.CalendarDate;
                        gdCalendar.MondayFirst = sticky.FrontTile.CalendarIsMondayFirst;
                        gdCalendar.BoldFont = sticky.FrontTile.CalendarIsBoldFont;
                        gdCalendar.WeekNumVisibility = sticky.FrontTile.CalendarIsWeekNum == true ? Visibility.Visible : Visibility.Collapsed;

                        gdCalendar.LoadData();
                        gdCalendar.Visibility = Visibility.Visible;
                    }
                }
            }
            else if (targetTile == "ForeColorBack")
            {
                colorInfo[0].OriginalColor = sticky.BackTile.Foreground;

                rectTile.Fill = sticky.BackTile.MixedBackgroundBrush;
                tbTile.FontSize = sticky.BackTile.FontSize;
                tbTile.Text = sticky.BackTile.Text;
                tbTile.TextAlignment = sticky.BackTile.TextAlignment;
                tbTile.HorizontalAlignment = sticky.BackTile.HorizontalAlignment;
                tbTile.VerticalAlignment = sticky.BackTile.VerticalAlignment;
                if (sticky.BackTile.CalendarVisibility == Visibility.Visible)
                {
                    if (isJapanese)
                    {
                        gdCalendarJP.ForegroundBrush = sticky.BackTile.ForegroundBrush;
                        gdCalendarJP.Today = sticky.BackTile.CalendarDate;
                        gdCalendarJP.MondayFirst = sticky.BackTile.CalendarIsMondayFirst;
                        gdCalendarJP.BoldFont = sticky.BackTile.CalendarIsBoldFont;

                        gdCalendarJP.LoadData();
                        gdCalendarJP.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        gdCalendar.ForegroundBrush = sticky.BackTile.ForegroundBrush;
                        gdCalendar.Today = sticky.BackTile.CalendarDate;
                        gdCalendar.MondayFirst = sticky.BackTile.CalendarIsMondayFirst;
                        gdCalendar.BoldFont = sticky.BackTile.CalendarIsBoldFont;
                        gdCalendar.WeekNumVisibility = sticky.BackTile.CalendarIsWeekNum == true ? Visibility.Visible : Visibility.Collapsed;

                        gdCalendar.LoadData();
                        gdCalendar.Visibility = Visibility.Visible;
                    }
                }
            }
            else if (targetTile == "BackColorBack")
            {
                colorInfo[0].OriginalColor = sticky.BackTile.Background;

                tbTile.Foreground = sticky.BackTile.ForegroundBrush;
                tbTile.FontSize = sticky.BackTile.FontSize;
                tbTile.Text = sticky.BackTile.Text;
                tbTile.TextAlignment = sticky.BackTile.TextAlignment;
                tbTile.HorizontalAlignment = sticky.BackTile.HorizontalAlignment;
                tbTile.VerticalAlignment = sticky.BackTile.VerticalAlignment;
                if (sticky.BackTile.CalendarVisibility == Visibility.Visible)
                {
                    if (isJapanese)
                    {
                        gdCalendarJP.ForegroundBrush = sticky.BackTile.ForegroundBrush;
                        gdCalendarJP.Today = sticky.BackTile.CalendarDate;
                        gdCalendarJP.MondayFirst = sticky.BackTile.CalendarIsMondayFirst;
                        gdCalendarJP.BoldFont = sticky.BackTile.CalendarIsBoldFont;

                        gdCalendarJP.LoadData();
                        gdCalendarJP.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        gdCalendar.ForegroundBrush = sticky.BackTile.ForegroundBrush;
                        gdCalendar.Today = sticky.BackTile.CalendarDate;
                        gdCalendar.MondayFirst = sticky.BackTile.CalendarIsMondayFirst;
                        gdCalendar.BoldFont = sticky.BackTile.CalendarIsBoldFont;
                        gdCalendar.WeekNumVisibility = sticky.BackTile.CalendarIsWeekNum == true ? Visibility.Visible : Visibility.Collapsed;

                        gdCalendar.LoadData();
                        gdCalendar.Visibility = Visibility.Visible;
                    }
                }
            }
            // Setting SelectedIndex after ItemsSource changes the selection from none to entry 0.
            // That raises lbColor_SelectionChanged, which paints the preview in the current color
            // and places the slider.
            lbColor.ItemsSource = colorInfo;
            lbColor.SelectedIndex = 0;
        }

        private void lbColor_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // When the selection is cleared there is no entry to apply, so the preview and slider
            // keep their last values.
            if (lbColor.SelectedItems.Count == 0) return;
            // Text and calendar are recolored for foreground targets; for background targets, only
            // the rectangle behind them is recolored.
            if (this.targetTile.StartsWith("Fore"))
            {
                tbTile.Foreground = (lbColor.SelectedItem as ColorInfo).ColorBrush;
                if (gdCalendarJP.Visibility == Visibility.Visible)
                {
                    gdCalendarJP.ForegroundBrush = (lbColor.SelectedItem as ColorInfo).ColorBrush;
                    gdCalendarJP.LoadData();
                }
                if (gdCalendar.Visibility == Visibility.Visible)
                {
                    gdCalendar.ForegroundBrush = (lbColor.SelectedItem as ColorInfo).ColorBrush;
                    gdCalendar.LoadData();
                }
            }
            else
            {
                rectTile.Fill = (lbColor.SelectedItem as ColorInfo).ColorBrush;
            }

            // The handler is detached because setting Minimum or Value would otherwise raise
            // ValueChanged. That would recompute the entry's color from the slider just because
            // the user moved to a different entry.
            sdOpacity.ValueChanged -= sdOpacity_ValueChanged;
            // An entry whose original brightness is exactly 0, such as black (0, 0, 0), lets the
            // slider go down to 0. Any other entry has a floor of 0.1, so for example blue can be
            // darkened only to brightness 0.1.
            if ((lbColor.SelectedItem as ColorInfo).OriginalBrightness == 0d)
            {
                sdOpacity.Minimum = 0d;
            }
            else
            {
                sdOpacity.Minimum = 0.1;
            }
            // The slider shows the entry's current brightness, so returning to an entry that was
            // adjusted earlier shows its adjusted value, not its original one.
            sdOpacity.Value = (lbColor.SelectedItem as ColorInfo).Brightness;
            sdOpacity.ValueChanged += sdOpacity_ValueChanged;
        }

        private void sdOpacity_ValueChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<double> e)
        {
            if (sdOpacity == null)
            {
                return;
            }

            // Only the selected entry is changed; every other entry keeps its own adjusted color
            // until it is selected again.
            var ci = lbColor.SelectedItem as ColorInfo;
            // The current color goes through HSB: only B is replaced by the slider value, while
            // hue and saturation are carried over from FromColor, and the result is stored back on
            // the entry.
            HSBColor hsb = HSBColor.FromColor(ci.Color);
            hsb.B = sdOpacity.Value;
            ci.Color = hsb.ToColor();

            // Repaints the preview in the same way as lbColor_SelectionChanged does, using the
            // entry's updated brush.
            if (this.targetTile.StartsWith("Fore"))
            {
                tbTile.Foreground = (lbColor.SelectedItem as ColorInfo).ColorBrush;
                if (gdCalendarJP.Visibility == Visibility.Visible)
                {
                    gdCalendarJP.ForegroundBrush = (lbColor.SelectedItem as ColorInfo).ColorBrush;
                    gdCalendarJP.LoadData();
                }
                if (gdCalendar.Visibility == Visibility.Visible)
                {
                    gdCalendar.ForegroundBrush = (lbColor.SelectedItem as ColorInfo).ColorBrush;
                    gdCalendar.LoadData();
                }
            }
            else
            {
                rectTile.Fill = (lbColor.SelectedItem as ColorInfo).ColorBrush;
            }
        }

        /// <summary>
        /// Writes the selected entry's adjusted Color, not its OriginalColor, into the one property
        /// named by targetTile. The previous page sees the change through the shared TempStickyInfo
        /// after GoBack.
        /// </summary>
        private void btnDone_Click(object sender, EventArgs e)
        {
            StickyInfo sticky = App.ViewModel.TempStickyInfo;
            // If targetTile matches none of the four values, temp is read but not stored anywhere,
            // and the page still navigates back.
            Color temp = (lbColor.SelectedItem as ColorInfo).Color;
            if (targetTile == "ForeColorFront")
            {
                sticky.FrontTile.Foreground = temp;
            }
            else if (targetTile == "BackColorFront")
            {
                sticky.FrontTile.Background = temp;
            }
            else if (targetTile == "ForeColorBack")
            {
                sticky.BackTile.Foreground = temp;
            }
            else if (targetTile == "BackColorBack")
            {
                sticky.BackTile.Background = temp;
            }

            this.NavigationService.GoBack();
        }

        /// <summary>
        /// Nothing was written to the sticky while editing, because all changes lived in colorInfo
        /// and the preview controls, so going back discards them.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.NavigationService.GoBack();
        }

        /// <summary>
        /// Sets the slider back to the entry's original brightness. Because the handler is attached
        /// at this point, ValueChanged recomputes the color and the preview; if the slider already
        /// holds that value, no event fires and nothing changes.
        /// </summary>
        private void btnUndo_Click(object sender, EventArgs e)
        {
            ColorInfo ci = lbColor.SelectedItem as ColorInfo;
            sdOpacity.Value = ci.OriginalBrightness;
        }
    }
}
