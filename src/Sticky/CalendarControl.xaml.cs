/*
 * Renders a month view: LoadData fills a six-by-seven grid of named day cells for the month
 * containing Today, with dimmed days from the neighbouring months and optional week numbers in a
 * side column. The display options are plain fields whose setters raise PropertyChanged, also for
 * the derived Weekday and Weektype properties that depend on them. Those notifications refresh
 * only bound values; the day grid is rebuilt only when LoadData runs again. LoadData ends by
 * making the control its own DataContext so view bindings read these properties.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;
using System.Windows.Markup;

namespace Sticky
{
    public partial class CalendarControl : UserControl, INotifyPropertyChanged
    {
        private DateTime _Today = DateTime.Today;
        /// <summary>
        /// The options are nullable bools, and every test on them uses == true, so null behaves
        /// like false.
        /// </summary>
        private bool? _MondayFirst = false;
        private bool? _BoldFont = false;
        private bool? _AccentColor = true;
        private Visibility _WeekNumVisibility = Visibility.Collapsed;
        private System.Windows.Media.Brush _ForegroundBrush = new SolidColorBrush(Colors.White);

        /// <summary>
        /// CalendarControl Constructor
        /// </summary>
        public CalendarControl()
        {
            // Required to initialize variables
            this.Language = XmlLanguage.GetLanguage(Thread.CurrentThread.CurrentUICulture.Name);
            // The language is set before the XAML elements are created so they inherit the current
            // UI culture for culture-aware text formatting.
            InitializeComponent();
        }


        /// <summary>
        /// Get current week number
        /// </summary>
        private int GetWeekNumber(DateTime dt) {
            // Under FirstFourDayWeek, week 1 is the first week with at least four days in the new
            // year; the first day of the week follows MondayFirst, so a row's number can change
            // when that option changes.
            return CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(dt, CalendarWeekRule.FirstFourDayWeek, ((MondayFirst == true) ? DayOfWeek.Monday : DayOfWeek.Sunday));
        }


        /// <summary>
        /// Set the date to view
        /// </summary>
        public DateTime Today {
            get { return _Today; }
            set { 
                _Today = value;
                // Only the notification is raised; the day grid keeps the old month until LoadData
                // runs again.
                NotifyPropertyChanged("Today");
            }
        }


        /// <summary>
        /// Set first day of the week
        /// </summary>
        public bool? MondayFirst {
            get { return _MondayFirst; }
            set { 
                _MondayFirst = value;
                NotifyPropertyChanged("MondayFirst");
                // Every Weekday and Weektype value is derived from MondayFirst, so each is
                // announced for bound headers to re-read.
                NotifyPropertyChanged("Weekday1");
                NotifyPropertyChanged("Weekday2");
                NotifyPropertyChanged("Weekday3");
                NotifyPropertyChanged("Weekday4");
                NotifyPropertyChanged("Weekday5");
                NotifyPropertyChanged("Weekday6");
                NotifyPropertyChanged("Weekday7");
                NotifyPropertyChanged("Weektype1");
                NotifyPropertyChanged("Weektype6");
                NotifyPropertyChanged("Weektype7");
            }
        }
        /// <summary>
        /// The fixed dates form one Sunday-to-Saturday week, so Weekday1 to Weekday7 give the day
        /// of each header column; with MondayFirst each moves one day later, making the run Monday
        /// to Sunday. Only the day of week of these values carries meaning.
        /// </summary>
        public DateTime Weekday1 {
            get { return (MondayFirst == true)? new DateTime(2011, 5, 2) : new DateTime(2011, 5, 1); }
        }
        public DateTime Weekday2 {
            get { return (MondayFirst == true)? new DateTime(2011, 5, 3) : new DateTime(2011, 5, 2); }
        }
        public DateTime Weekday3 {
            get { return (MondayFirst == true)? new DateTime(2011, 5, 4) : new DateTime(2011, 5, 3); }
        }
        public DateTime Weekday4 {
            get { return (MondayFirst == true)? new DateTime(2011, 5, 5) : new DateTime(2011, 5, 4); }
        }
        public DateTime Weekday5 {
            get { return (MondayFirst == true)? new DateTime(2011, 5, 6) : new DateTime(2011, 5, 5); }
        }
        public DateTime Weekday6 {
            get { return (MondayFirst == true)? new DateTime(2011, 5, 7) : new DateTime(2011, 5, 6); }
        }
        public DateTime Weekday7 {
            get { return (MondayFirst == true)? new DateTime(2011, 5, 8) : new DateTime(2011, 5, 7); }
        }


        /// <summary>
        /// Return the color of weekday text
        /// </summary>
        public System.Windows.Media.Brush Weektype1 {
            // With AccentColor on, columns 1, 6 and 7 all use ForegroundBrush. Otherwise one fixed
            // colour follows Sunday and another Saturday: Sunday-first puts them in columns 1 and
            // 7, Monday-first in 7 and 6, and the leftover column takes the PhoneForegroundColor
            // resource. A new brush is built on each read.
            get{ 
                if (AccentColor == true) {
                    return ForegroundBrush;
                } else if(MondayFirst == true) {                    
                    return new SolidColorBrush((Color)Resources["PhoneForegroundColor"]);  
                } else {
                    return new SolidColorBrush(Color.FromArgb(0xFF,0xE5,0x14,0x00));
                }
            }
        }
        public System.Windows.Media.Brush Weektype6 {
            get{ 
                if (AccentColor == true) {
                    return ForegroundBrush;
                } else if(MondayFirst == true) {                    
                    return new SolidColorBrush(Color.FromArgb(0xFF,0x1B,0xA1,0xE2));  
                } else {
                    return new SolidColorBrush((Color)Resources["PhoneForegroundColor"]);
                }
            }
        }
        public System.Windows.Media.Brush Weektype7 {
            get{ 
                if (AccentColor == true) {
                    return ForegroundBrush;
                } else if(MondayFirst == true) {                    
                    return new SolidColorBrush(Color.FromArgb(0xFF,0xE5,0x14,0x00));  
                } else {
                    return new SolidColorBrush(Color.FromArgb(0xFF,0x1B,0xA1,0xE2));
                }
            }
        }


        /// <summary>
        /// Get week number for today
        /// </summary>
        public int WeekNumber {
            // Same rule as GetWeekNumber, applied to Today.
            get { return CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(Today, CalendarWeekRule.FirstFourDayWeek, ((MondayFirst == true) ? DayOfWeek.Monday : DayOfWeek.Sunday)); }
        }
 

        /// <summary>
        /// If ture, bold weekday texts.
        /// </summary>
        public bool? BoldFont {
            get { return _BoldFont;}
            set { 
                _BoldFont = value;
                // In this code only LoadData reads BoldFont and WeekNumVisibility, so a change
                // shows on the next LoadData call.
                NotifyPropertyChanged("BoldFont");
            }
        }


        /// <summary>
        /// If ture, color weekday by accent colour
        /// </summary>
        public bool? AccentColor {
            get { return _AccentColor;}
            set { 
                _AccentColor = value;
                NotifyPropertyChanged("AccentColor");
                // The Weektype brushes depend on AccentColor, so their bindings are told to
                // re-read.
                NotifyPropertyChanged("Weektype1");
                NotifyPropertyChanged("Weektype6");
                NotifyPropertyChanged("Weektype7");
            }
        }


        /// <summary>
        /// Show week number columns if the value is Visibility.Visble
        /// </summary>
        public Visibility WeekNumVisibility {
            get { return _WeekNumVisibility;}
            set { 
                _WeekNumVisibility = value;
                NotifyPropertyChanged("WeekNumVisibility");
            }
        }


        /// <summary>
        /// Fore ground color
        /// </summary>
        public System.Windows.Media.Brush ForegroundBrush {
            get { return _ForegroundBrush;}
            set { 
                _ForegroundBrush = value;
                NotifyPropertyChanged("ForegroundBrush");
                // ForegroundBrush is what the Weektype brushes return when AccentColor is on, so
                // they are announced too.
                NotifyPropertyChanged("Weektype1");
                NotifyPropertyChanged("Weektype6");
                NotifyPropertyChanged("Weektype7");
            }
        }
 

        /// <summary>
        /// Event Property Changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null and nothing is raised.
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        
        public void LoadData() {
            // dstart is the first of Today's month and dend the first of the next; d is the cursor
            // date, advanced one day each time a cell shows it.
            DateTime dstart = new DateTime(Today.Year, Today.Month, 1);
            DateTime dend = dstart.AddMonths(1);
            DateTime d = dstart;

            // Header text blocks take the BoldWeight or NormalWeight style from the control's
            // resources.
            if (BoldFont == true) {
                tbMonth.Style = Resources["BoldWeight"] as Style;
                tbSun.Style = Resources["BoldWeight"] as Style;
                tbMon.Style = Resources["BoldWeight"] as Style;
                tbTue.Style = Resources["BoldWeight"] as Style;
                tbWed.Style = Resources["BoldWeight"] as Style;
                tbThu.Style = Resources["BoldWeight"] as Style;
                tbFri.Style = Resources["BoldWeight"] as Style;
                tbSat.Style = Resources["BoldWeight"] as Style;
            } else {
                tbMonth.Style = Resources["NormalWeight"] as Style;
                tbSun.Style = Resources["NormalWeight"] as Style;
                tbMon.Style = Resources["NormalWeight"] as Style;
                tbTue.Style = Resources["NormalWeight"] as Style;
                tbWed.Style = Resources["NormalWeight"] as Style;
                tbThu.Style = Resources["NormalWeight"] as Style;
                tbFri.Style = Resources["NormalWeight"] as Style;
                tbSat.Style = Resources["NormalWeight"] as Style;
            }            

            if (AccentColor == true) {
                // Only the month title and the Monday-to-Thursday headers are coloured here;
                // LoadData leaves tbSun, tbFri and tbSat unchanged.
                tbMonth.Foreground = tbMon.Foreground = tbTue.Foreground = tbWed.Foreground = tbThu.Foreground = ForegroundBrush;
                rectWeekNo.Stroke = ForegroundBrush;
            } else {
                tbMonth.Foreground = tbMon.Foreground = tbTue.Foreground = tbWed.Foreground = tbThu.Foreground = (System.Windows.Media.Brush)Resources["PhoneForegroundBrush"];
                rectWeekNo.Stroke = (System.Windows.Media.Brush)Resources["PhoneForegroundBrush"];
            }

            if (WeekNumVisibility == Visibility.Visible) {
                // The week-number column is shown by giving it 20 pixels and hidden by collapsing
                // it to zero width.
                cdGrid.Width = new GridLength(20);
            } else {
                cdGrid.Width = new GridLength(0);
            }

            // Six rows of seven cover any month: at most six leading days plus 31 is 37, under 42.
            // Cells tbDay0 to tbDay41 must each exist and sit directly inside a Border, or the
            // lookups below fail.
            for (int i = 0; i < 42; i++) {
                TextBlock tb = FindName("tbDay" + i.ToString()) as TextBlock;
                Border border = tb.Parent as Border;
                // Each cell is reset first so text, colour and dimming from a previous month do
                // not linger.
                tb.Text = "";
                tb.Foreground = ForegroundBrush;
                tb.Opacity = 1.0;
                border.Background = new SolidColorBrush(Colors.Transparent);

                // Bind data
                if (WeekNumVisibility == Visibility.Visible && i % 7 == 0) {
                    // At each row start the number comes from d, which in row 0 is still the first
                    // of the month and later is that row's first date; "00" pads, so week 5 shows
                    // as 05.
                    TextBlock tbw = FindName("tbWeek" + (i / 7).ToString()) as TextBlock;
                    tbw.Text = GetWeekNumber(d).ToString("00");

                    if (BoldFont == true) {
                        tbw.FontWeight = FontWeights.Bold;
                    } else {
                        tbw.FontWeight = FontWeights.Normal;
                    }

                    if (AccentColor == true) {
                        tbw.Foreground = ForegroundBrush;
                    } else {
                        tbw.Foreground = (System.Windows.Media.Brush)Resources["PhoneForegroundBrush"];
                    }
                }

                if (BoldFont == true) {
                    tb.FontWeight = FontWeights.Bold;
                } else {
                    tb.FontWeight = FontWeights.Normal;
                }

                // Dates before dend cover both the leading cells and the month's own days; from
                // dend on, cells take the next month's days.
                if (d.CompareTo(dend) < 0)
                {
                    // pos is d's column: DayOfWeek counts Sunday as 0, and MondayFirst shifts all
                    // down by one, Sunday's -1 wrapping to 6. Example: a Wednesday is column 3
                    // Sunday-first and 2 Monday-first.
                    int pos = (int)d.DayOfWeek;
                    if (MondayFirst == true) pos--;
                    if (pos < 0) pos = 6;

                    // Once the first day lands, each following day falls in the next column, so
                    // this branch holds until dend and the else branch fills only the leading
                    // cells of row 0.
                    if (pos == (i%7))
                    {
                        // {0,2} right-aligns the number in two characters, so 5 becomes " 5".
                        tb.Text = string.Format("{0,2}", d.Day);
                        d = d.AddDays(1);
                    }
                    else 
                    {
                        
                        if (AccentColor == true) {
                            tb.Foreground = ForegroundBrush;
                        } else {
                            tb.Foreground = (System.Windows.Media.Brush)Resources["PhoneForegroundBrush"];
                        }

                        if (MondayFirst == true) {
                            // Leading cells count back from d without advancing it. Example:
                            // Monday-first with the month starting on a Wednesday gives pos 2, so
                            // cell 0 shows d minus 2 days and cell 1 d minus 1.
                            tb.Text = string.Format("{0,2}", d.AddDays(-1 * (pos - i)).Day);
                        } else {
                            // Sunday-first, DayOfWeek equals pos, so this is the same offset.
                            tb.Text = string.Format("{0,2}", d.AddDays(-1 * ((int)d.DayOfWeek - i)).Day);
                        }

                        // Days outside the month are dimmed to set them apart from the month's own
                        // days.
                        tb.Opacity = 0.3;
                    }
                }
                else
                {
                    if (AccentColor == true) {
                        tb.Foreground = ForegroundBrush;
                    } else {
                        tb.Foreground = (System.Windows.Media.Brush)Resources["PhoneForegroundBrush"];
                    }

                    // Trailing cells keep advancing d into the next month, so they read 1, 2, 3
                    // and on.
                    tb.Text = string.Format("{0,2}", d.Day);
                    tb.Opacity = 0.3;
                    d = d.AddDays(1);
                }
            }

            // Forces a layout pass so the new cell contents are measured and arranged.
            LayoutRoot.UpdateLayout();
            // From here bindings in the control's view resolve against its own properties.
            this.DataContext = this;
        }
    }
}
