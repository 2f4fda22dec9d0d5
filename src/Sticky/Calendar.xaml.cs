/*
 * Lets the user set up a calendar for the front or back face of a sticky tile, shows a live
 * preview, and writes the result back to App.ViewModel.TempStickyInfo. The "target" query value,
 * read in OnNavigatedTo, chooses which face every other method reads and writes. On load,
 * Initialize copies that face's stored settings into the pickers and the preview. Each picker or
 * date change redraws the preview through lpSettings_SelectionChanged. Done saves the choices and
 * shows the calendar, Delete only hides it, and both then go back.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Sticky.Resources;
using System.Windows.Navigation;

namespace Sticky
{
    public partial class Calendar : PhoneApplicationPage
    {
        /// <summary>
        /// True when the UI culture is ja-JP in any letter case; chooses gdCalendarJP over
        /// gdCalendar and hides the week-number picker.
        /// </summary>
        private bool isJapanese = false;
        /// <summary>
        /// Holds "Front" or "Back" from the query string, or stays null when there is no "target"
        /// key, in which case Initialize, Done and Delete leave both faces untouched.
        /// </summary>
        private string targetTile;
        /// <summary>
        /// Saved in OnNavigatedTo so that Calendar_Loaded, which runs later, can tell a return to
        /// this page from a first arrival.
        /// </summary>
        private NavigationMode currentNavigationMode;

        // コンストラクタ
        public Calendar()
        {
            // Sets the page language from the UI culture so that culture-dependent controls, such
            // as the date picker, format for it.
            this.Language = System.Windows.Markup.XmlLanguage.GetLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
            if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name.ToLower() == "ja-jp")
            {
                isJapanese = true;
            }

            InitializeComponent();

            // ※ビルド時に製品版でエラーリストの出る警告を防ぐため
            this.gdCalendar.Visibility = Visibility.Collapsed;
            // Both calendars start hidden, and Initialize shows exactly one of them once the
            // target face is known.
            this.gdCalendarJP.Visibility = Visibility.Collapsed;
            this.lpWeekNumber.Visibility = Visibility.Collapsed;

            // Setup waits for Loaded because the navigation query string is only read in
            // OnNavigatedTo, which comes after the constructor.
            this.Loaded += new RoutedEventHandler(Calendar_Loaded);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            if (this.NavigationContext.QueryString.ContainsKey("target"))
            {
                // "Front" or "Back"
                this.targetTile = this.NavigationContext.QueryString["target"];
            }
            this.currentNavigationMode = e.NavigationMode;
        }

        private void Calendar_Loaded(object sender, RoutedEventArgs e)
        {
            // A Back return, such as from a picker's own page, would otherwise reload the stored
            // values over choices the user has not yet saved.
            if (this.currentNavigationMode == NavigationMode.Back)
            {
                return;
            }

            // The buttons are fetched by position, so index 0 must be Done and index 1 must be
            // Delete in the XAML.
            ApplicationBarIconButton btnDone = this.ApplicationBar.Buttons[0] as ApplicationBarIconButton;
            ApplicationBarIconButton btnDelete = this.ApplicationBar.Buttons[1] as ApplicationBarIconButton;
            btnDone.Text = AppResources.AppbarCalendarDone;
            btnDelete.Text = AppResources.AppbarCalendarDelete;
            try
            {
                // If any step of loading throws, the page leaves instead of showing half-filled
                // controls; with no back entry it simply stays as it is.
                this.Initialize();
            }
            catch
            {
                if (this.NavigationService.CanGoBack)
                {
                    this.NavigationService.GoBack();
                }
            }
        }
        
        /// <summary>
        /// Front and Back follow the same steps on different faces; a target matching neither loads
        /// nothing, and the controls keep their XAML defaults.
        /// </summary>
        private void Initialize()
        {
            StickyInfo stickyInfo = App.ViewModel.TempStickyInfo;

            if (this.targetTile == "Front")
            {
                dpTarget.Value = stickyInfo.FrontTile.CalendarDate;
                // Each picker uses index 0 for false and 1 for true; a setting other than true,
                // such as false, maps to index 0.
                lpFirstDayOfWeek.SelectedIndex = stickyInfo.FrontTile.CalendarIsMondayFirst == true ? 1 : 0;
                lpFontWeight.SelectedIndex = stickyInfo.FrontTile.CalendarIsBoldFont == true ? 1 : 0;
                lpWeekNumber.SelectedIndex = stickyInfo.FrontTile.CalendarIsWeekNum == true ? 1 : 0;

                // The preview rectangle and text copy the face's current look, so the calendar is
                // shown on top of the real tile content.
                rectTile.Fill = stickyInfo.FrontTile.MixedBackgroundBrush;
                tbTile.Foreground = stickyInfo.FrontTile.ForegroundBrush;
                tbTile.FontSize = stickyInfo.FrontTile.FontSize;
                tbTile.Text = stickyInfo.FrontTile.Text;
                tbTile.TextAlignment = stickyInfo.FrontTile.TextAlignment;
                tbTile.HorizontalAlignment = stickyInfo.FrontTile.HorizontalAlignment;
                tbTile.VerticalAlignment = stickyInfo.FrontTile.VerticalAlignment;

                if (this.isJapanese)
                {
                    // The Japanese calendar has no week-number column, so its picker is hidden
                    // even though its index was set above.
                    this.lpWeekNumber.Visibility = Visibility.Collapsed;
                    this.gdCalendarJP.ForegroundBrush = stickyInfo.FrontTile.ForegroundBrush;
                    this.gdCalendarJP.Today = stickyInfo.FrontTile.CalendarDate;
                    this.gdCalendarJP.MondayFirst = stickyInfo.FrontTile.CalendarIsMondayFirst;
                    this.gdCalendarJP.BoldFont = stickyInfo.FrontTile.CalendarIsBoldFont;
                    this.gdCalendarJP.Visibility = Visibility.Visible;
                }
                else
                {
                    this.lpWeekNumber.Visibility = Visibility.Visible;
                    this.gdCalendar.ForegroundBrush = stickyInfo.FrontTile.ForegroundBrush;
                    this.gdCalendar.Today = stickyInfo.FrontTile.CalendarDate;
                    this.gdCalendar.MondayFirst = stickyInfo.FrontTile.CalendarIsMondayFirst;
                    this.gdCalendar.BoldFont = stickyInfo.FrontTile.CalendarIsBoldFont;
                    // A stored week-number flag of true shows the column; anything else collapses
                    // it.
                    this.gdCalendar.WeekNumVisibility = stickyInfo.FrontTile.CalendarIsWeekNum == true ? Visibility.Visible : Visibility.Collapsed;
                    this.gdCalendar.Visibility = Visibility.Visible;
                }
            }
            else if (this.targetTile == "Back")
            {
                dpTarget.Value = stickyInfo.BackTile.CalendarDate;
                lpFirstDayOfWeek.SelectedIndex = stickyInfo.BackTile.CalendarIsMondayFirst == true ? 1 : 0;
                lpFontWeight.SelectedIndex = stickyInfo.BackTile.CalendarIsBoldFont == true ? 1 : 0;
                lpWeekNumber.SelectedIndex = stickyInfo.BackTile.CalendarIsWeekNum == true ? 1 : 0;

                rectTile.Fill = stickyInfo.BackTile.MixedBackgroundBrush;
                tbTile.Foreground = stickyInfo.BackTile.ForegroundBrush;
                tbTile.FontSize = stickyInfo.BackTile.FontSize;
                tbTile.Text = stickyInfo.BackTile.Text;
                tbTile.TextAlignment = stickyInfo.BackTile.TextAlignment;
                tbTile.HorizontalAlignment = stickyInfo.BackTile.HorizontalAlignment;
                tbTile.VerticalAlignment = stickyInfo.BackTile.VerticalAlignment;

                if (this.isJapanese)
                {
                    this.lpWeekNumber.Visibility = Visibility.Collapsed;
                    this.gdCalendarJP.ForegroundBrush = stickyInfo.BackTile.ForegroundBrush;
                    this.gdCalendarJP.Today = stickyInfo.BackTile.CalendarDate;
                    this.gdCalendarJP.MondayFirst = stickyInfo.BackTile.CalendarIsMondayFirst;
                    this.gdCalendarJP.BoldFont = stickyInfo.BackTile.CalendarIsBoldFont;
                    this.gdCalendarJP.Visibility = Visibility.Visible;
                }
                else
                {
                    this.lpWeekNumber.Visibility = Visibility.Visible;
                    this.gdCalendar.ForegroundBrush = stickyInfo.BackTile.ForegroundBrush;
                    this.gdCalendar.Today = stickyInfo.BackTile.CalendarDate;
                    this.gdCalendar.MondayFirst = stickyInfo.BackTile.CalendarIsMondayFirst;
                    this.gdCalendar.BoldFont = stickyInfo.BackTile.CalendarIsBoldFont;
                    this.gdCalendar.WeekNumVisibility = stickyInfo.BackTile.CalendarIsWeekNum == true ? Visibility.Visible : Visibility.Collapsed;
                    this.gdCalendar.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Rebuilds the preview from the current control values, not from the stored settings, so
        /// nothing is saved until Done. It ignores its arguments, which lets other handlers call it
        /// with nulls.
        /// </summary>
        private void lpSettings_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while InitializeComponent is loading the XAML, before
            // FindName has filled every field.
            if (this.dpTarget == null || this.lpFirstDayOfWeek == null || this.lpFontWeight == null || this.lpWeekNumber == null)
            {
                return;
            }

            // A picker with no selection has index -1, and a date picker with no date has a null
            // value, so the preview is not drawn from partial input.
            if (this.dpTarget.Value == null || this.lpFirstDayOfWeek.SelectedIndex < 0 || this.lpFontWeight.SelectedIndex < 0 || this.lpWeekNumber.SelectedIndex < 0)
            {
                return;
            }

            DateTime target = this.dpTarget.Value.Value;
            // Index 0 means false and any other index means true, the reverse of the mapping in
            // Initialize.
            bool mondayFirst = (this.lpFirstDayOfWeek.SelectedIndex == 0) ? false : true;
            bool boldFont = (this.lpFontWeight.SelectedIndex == 0) ? false : true;
            bool weekNum = (this.lpWeekNumber.SelectedIndex == 0) ? false : true;

            StickyInfo stickyInfo = App.ViewModel.TempStickyInfo;

            if (this.isJapanese)
            {
                // Any target other than "Front", null included, takes the back face's text brush
                // here.
                if (this.targetTile == "Front")
                {
                    this.gdCalendarJP.ForegroundBrush = stickyInfo.FrontTile.ForegroundBrush;
                }
                else
                {
                    this.gdCalendarJP.ForegroundBrush = stickyInfo.BackTile.ForegroundBrush;
                }
                this.gdCalendarJP.MondayFirst = mondayFirst;
                this.gdCalendarJP.BoldFont = boldFont;
                this.gdCalendarJP.AccentColor = true;
                this.gdCalendarJP.Today = target;
                // The properties above only set options; LoadData is called last, after Today, to
                // redraw the grid with all of them.
                this.gdCalendarJP.LoadData();
            }
            else
            {
                if (this.targetTile == "Front")
                {
                    this.gdCalendar.ForegroundBrush = stickyInfo.FrontTile.ForegroundBrush;
                }
                else
                {
                    this.gdCalendar.ForegroundBrush = stickyInfo.BackTile.ForegroundBrush;
                }
                this.gdCalendar.MondayFirst = mondayFirst;
                this.gdCalendar.BoldFont = boldFont;
                this.gdCalendar.WeekNumVisibility = weekNum ? Visibility.Visible : Visibility.Collapsed;
                this.gdCalendar.AccentColor = true;
                this.gdCalendar.Today = target;
                this.gdCalendar.LoadData();
            }
        }

        /// <summary>
        /// A date change redraws through the same path as a picker change, with null arguments the
        /// handler does not use.
        /// </summary>
        private void dtTarget_ValueChanged(object sender, DateTimeValueChangedEventArgs e)
        {
            lpSettings_SelectionChanged(null, null);
        }

        /// <summary>
        /// Commits the current control values to the chosen face of the temporary sticky. Keeping
        /// that copy is left to the page that is returned to.
        /// </summary>
        private void btnDone_Click(object sender, EventArgs e)
        {
            StickyInfo stickyInfo = App.ViewModel.TempStickyInfo;

            if (this.targetTile == "Front")
            {
                // Saving also sets the calendar to visible, so Done re-enables a calendar that
                // Delete had hidden.
                stickyInfo.FrontTile.CalendarVisibility = Visibility.Visible;
                stickyInfo.FrontTile.CalendarDate = this.dpTarget.Value.Value;
                stickyInfo.FrontTile.CalendarIsMondayFirst = (this.lpFirstDayOfWeek.SelectedIndex == 0) ? false : true;
                stickyInfo.FrontTile.CalendarIsBoldFont = (this.lpFontWeight.SelectedIndex == 0) ? false : true;
                stickyInfo.FrontTile.CalendarIsWeekNum = (this.lpWeekNumber.SelectedIndex == 0) ? false : true;
            }
            else if (this.targetTile == "Back")
            {
                stickyInfo.BackTile.CalendarVisibility = Visibility.Visible;
                stickyInfo.BackTile.CalendarDate = this.dpTarget.Value.Value;
                stickyInfo.BackTile.CalendarIsMondayFirst = (this.lpFirstDayOfWeek.SelectedIndex == 0) ? false : true;
                stickyInfo.BackTile.CalendarIsBoldFont = (this.lpFontWeight.SelectedIndex == 0) ? false : true;
                stickyInfo.BackTile.CalendarIsWeekNum = (this.lpWeekNumber.SelectedIndex == 0) ? false : true;
            }

            this.NavigationService.GoBack();
        }

        /// <summary>
        /// Only hides the calendar. The stored date and options stay, so opening this page again
        /// starts from them.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            StickyInfo stickyInfo = App.ViewModel.TempStickyInfo;

            if (this.targetTile == "Front")
            {
                stickyInfo.FrontTile.CalendarVisibility = Visibility.Collapsed;
            }
            else if (this.targetTile == "Back")
            {
                stickyInfo.BackTile.CalendarVisibility = Visibility.Collapsed;
            }

            this.NavigationService.GoBack();
        }
    }
}
