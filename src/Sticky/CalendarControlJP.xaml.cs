/*
 * Draws one month of a Japanese calendar into a 6×7 grid of named TextBlocks, and exposes the
 * properties its XAML binds to. Callers set Today and the display options, then call LoadData.
 * LoadData styles the header and fills tbDay0..tbDay41 with the month's days plus faded days from
 * the neighbouring months. It underlines holidays reported by HolidayChecker and makes the control
 * its own DataContext. Setters raise PropertyChanged, including for derived names such as TodayEra
 * and Weekday1–7, but the grid cells only change when LoadData runs again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

using System.Threading;
using System.ComponentModel;
using System.Windows.Markup;

namespace Sticky
{
  public partial class CalendarControlJP : UserControl, INotifyPropertyChanged
  {
    private DateTime _Today = DateTime.Today;
    private String _HolidayName = "";
    private bool? _MondayFirst = false;
    private bool? _BoldFont = false;
    private bool? _AccentColor = true;
    private Brush _ForegroundBrush = new SolidColorBrush(Colors.White);

    public CalendarControlJP()
    {
      // Takes the current UI culture as the element language so culture-dependent formatting in
      // the XAML follows it. It is set before InitializeComponent so it is already in place when
      // the content is built.
      this.Language = XmlLanguage.GetLanguage(Thread.CurrentThread.CurrentUICulture.Name);
      InitializeComponent();
    }

    public DateTime Today
    {
      get
      {
        return (_Today);
      }

      set
      {
        _Today = value;
        // Changing the date clears HolidayName, and nothing in this class fills it again; a caller
        // must set it, for example from GetHolidayName.
        this.HolidayName = "";

        NotifyPropertyChanged("Today");
        // TodayEra is computed from Today, so its change is announced as well.
        NotifyPropertyChanged("TodayEra");
      }
    }

    public String TodayEra
    {
      // Each branch starts on the day after the previous era's cutoff. The year number is the
      // Gregorian year minus the era's start year plus one, and year 1 is written as 元年. Example:
      // 2019-05-01 is later than 2019-04-30, and 2019-2019+1 = 1 gives "令和元年"; 2024 gives 6, so
      // "令和6年".
      get
      {
        if (this.Today > new DateTime(2019, 4, 30))
        {
          if (Today.Year - 2019 + 1 == 1)
          {
            return "令和元年";
          }
          else
          {
            return String.Format("令和{0}年", Today.Year - 2019 + 1);
          }
        }
        else if (this.Today > new DateTime(1989, 1, 7))
        {
          if (Today.Year - 1989 + 1 == 1)
          {
            return "平成元年";
          }
          else
          {
            return String.Format("平成{0}年", Today.Year - 1989 + 1);
          }
        }
        else if (this.Today > new DateTime(1926, 12, 25))
        {
          if (Today.Year - 1926 + 1 == 1)
          {
            return "昭和元年";
          }
          else
          {
            return String.Format("昭和{0}年", Today.Year - 1926 + 1);
          }
        }
        else if (this.Today > new DateTime(1912, 7, 30))
        {
          if (Today.Year - 1912 + 1 == 1)
          {
            return "大正元年";
          }
          else
          {
            return String.Format("大正{0}年", Today.Year - 1912 + 1);
          }
        }
        else
        {
          if (Today.Year - 1868 + 1 == 1)
          {
            return "明治元年";
          }
          else
          {
            return String.Format("明治{0}年", Today.Year - 1868 + 1);
          }
        }
      }
    }

    public String HolidayName
    {
      get
      {
        return (_HolidayName);
      }

      set
      {
        _HolidayName = value;
        NotifyPropertyChanged("HolidayName");
      }
    }

    public bool? MondayFirst
    {
      get
      {
        return (_MondayFirst);
      }

      set
      {
        // All seven Weekday properties depend on MondayFirst, so each is raised here.
        _MondayFirst = value;
        NotifyPropertyChanged("MondayFirst");
        NotifyPropertyChanged("Weekday1");
        NotifyPropertyChanged("Weekday2");
        NotifyPropertyChanged("Weekday3");
        NotifyPropertyChanged("Weekday4");
        NotifyPropertyChanged("Weekday5");
        NotifyPropertyChanged("Weekday6");
        NotifyPropertyChanged("Weekday7");
      }
    }

    /// <summary>
    /// 2011-05-01 is a Sunday and 2011-05-02 a Monday. The seven properties therefore run
    /// Sunday..Saturday, or Monday..Sunday when MondayFirst is true.
    /// </summary>
    public DateTime Weekday1
    {
      get
      {
        if (MondayFirst == true)
        {
          return (new DateTime(2011, 5, 2));
        }
        else
        {
          return (new DateTime(2011, 5, 1));
        }
      }
    }

    public DateTime Weekday2
    {
      get
      {
        if (MondayFirst == true)
        {
          return (new DateTime(2011, 5, 3));
        }
        else
        {
          return (new DateTime(2011, 5, 2));
        }
      }
    }

    public DateTime Weekday3
    {
      get
      {
        if (MondayFirst == true)
        {
          return (new DateTime(2011, 5, 4));
        }
        else
        {
          return (new DateTime(2011, 5, 3));
        }
      }
    }

    public DateTime Weekday4
    {
      get
      {
        if (MondayFirst == true)
        {
          return (new DateTime(2011, 5, 5));
        }
        else
        {
          return (new DateTime(2011, 5, 4));
        }
      }
    }

    public DateTime Weekday5
    {
      get
      {
        if (MondayFirst == true)
        {
          return (new DateTime(2011, 5, 6));
        }
        else
        {
          return (new DateTime(2011, 5, 5));
        }
      }
    }

    public DateTime Weekday6
    {
      get
      {
        if (MondayFirst == true)
        {
          return (new DateTime(2011, 5, 7));
        }
        else
        {
          return (new DateTime(2011, 5, 6));
        }
      }
    }

    public DateTime Weekday7
    {
      get
      {
        if (MondayFirst == true)
        {
          return (new DateTime(2011, 5, 8));
        }
        else
        {
          return (new DateTime(2011, 5, 7));
        }
      }
    }

    public bool? BoldFont
    {
      get
      {
        return (_BoldFont);
      }

      set
      {
        _BoldFont = value;
        NotifyPropertyChanged("BoldFont");
      }
    }

    public bool? AccentColor
    {
      get
      {
        return (_AccentColor);
      }

      set
      {
        _AccentColor = value;
        NotifyPropertyChanged("AccentColor");
      }
    }

    public Brush ForegroundBrush
    {
      get
      {
        return (_ForegroundBrush);
      }

      set
      {
        _ForegroundBrush = value;
        NotifyPropertyChanged("ForegroundBrush");
      }
    }

    private HolidayChecker.HolidayInfo GetHoliday(DateTime dt)
    {
      // Any exception from HolidayChecker is swallowed, and the default HolidayInfo is returned
      // instead.
      HolidayChecker.HolidayInfo holidaytemp = new HolidayChecker.HolidayInfo();

      try
      {
        holidaytemp = HolidayChecker.Holiday(dt);
      }
      catch
      {
      }

      return (holidaytemp);
    }

    public String GetHolidayName(DateTime dt)
    {
      // Never returns null: it returns "" when the lookup throws or the holiday has no name.
      string holidayname = "";

      try
      {
        HolidayChecker.HolidayInfo holiday = HolidayChecker.Holiday(dt);
        if (holiday.name != null)
        {
          holidayname = holiday.name;
        }
      }
      catch
      {
      }

      return (holidayname);
    }

    public void LoadData()
    {
      DateTime FirstDay = new DateTime();
      DateTime EndDay = new DateTime();
      DateTime DisplayDay = new DateTime();

      // The month is the half-open range from the 1st up to, but not including, the 1st of the
      // next month.
      FirstDay = new DateTime(Today.Year, Today.Month, 1);
      EndDay = FirstDay.AddMonths(1);

      DisplayDay = FirstDay;

      // Header TextBlocks get a style from the resources, while the day cells set FontWeight
      // directly in the loop below.
      if (BoldFont == true)
      {
        tbYear.Style = this.Resources["BoldWeight"] as Style;
        tbEra.Style = this.Resources["BoldWeight"] as Style;
        tbMonth.Style = this.Resources["BoldWeight"] as Style;
        tbSun.Style = this.Resources["BoldWeight"] as Style;
        tbMon.Style = this.Resources["BoldWeight"] as Style;
        tbTue.Style = this.Resources["BoldWeight"] as Style;
        tbWed.Style = this.Resources["BoldWeight"] as Style;
        tbThu.Style = this.Resources["BoldWeight"] as Style;
        tbFri.Style = this.Resources["BoldWeight"] as Style;
        tbSat.Style = this.Resources["BoldWeight"] as Style;
      }
      else
      {
        tbYear.Style = this.Resources["NormalWeight"] as Style;
        tbEra.Style = this.Resources["NormalWeight"] as Style;
        tbMonth.Style = this.Resources["NormalWeight"] as Style;
        tbSun.Style = this.Resources["NormalWeight"] as Style;
        tbMon.Style = this.Resources["NormalWeight"] as Style;
        tbTue.Style = this.Resources["NormalWeight"] as Style;
        tbWed.Style = this.Resources["NormalWeight"] as Style;
        tbThu.Style = this.Resources["NormalWeight"] as Style;
        tbFri.Style = this.Resources["NormalWeight"] as Style;
        tbSat.Style = this.Resources["NormalWeight"] as Style;
      }

      // When AccentColor is not true, the header foregrounds are left as they were, not reset.
      if (AccentColor == true)
      {
          tbYear.Foreground = this.ForegroundBrush;
          tbEra.Foreground = this.ForegroundBrush;
          tbMonth.Foreground = this.ForegroundBrush;
          tbSun.Foreground = this.ForegroundBrush;
          tbMon.Foreground = this.ForegroundBrush;
          tbTue.Foreground = this.ForegroundBrush;
          tbWed.Foreground = this.ForegroundBrush;
          tbThu.Foreground = this.ForegroundBrush;
          tbFri.Foreground = this.ForegroundBrush;
          tbSat.Foreground = this.ForegroundBrush;
      }

      // There are 42 cells, six rows of seven, walked row by row, and index % 7 is the column.
      // DisplayDay advances only when a cell receives an in-month or later date.
      for (int index = 0; index < 6 * 7; ++index)
      {
        // Every cell is reset first so that text, underline, opacity or background from an earlier
        // LoadData does not carry over.
        TextBlock temp = this.FindName("tbDay" + index.ToString()) as TextBlock;
        Border parent = temp.Parent as Border;
        temp.Text = "";
        temp.Foreground = this.ForegroundBrush;
        temp.TextDecorations = null;
        temp.Opacity = 1.0;
        parent.Background = new SolidColorBrush(Colors.Transparent);

        if (BoldFont == true)
        {
          temp.FontWeight = FontWeights.Bold;
        }
        else
        {
          temp.FontWeight = FontWeights.Normal;
        }

        if (DisplayDay.CompareTo(EndDay) < 0)
        {
          // Turns the date into a column: Sunday is 0 for DayOfWeek. With MondayFirst, everything
          // shifts left one, so Monday becomes 0 and Sunday wraps from -1 to 6.
          int wday = (int)DisplayDay.DayOfWeek;
          if (MondayFirst == true)
          {
            wday--;
          }
          if (wday < 0)
          {
            wday = 6;
          }

          // When the column matches, the date is written and DisplayDay moves on. Cells before the
          // 1st never match, so DisplayDay stays on the 1st until its column is reached.
          if (wday == index % 7)
          {
            HolidayChecker.HolidayInfo holiday = GetHoliday(DisplayDay);
            // Only these three HOLIDAY kinds are underlined.
            if (holiday.holiday == HolidayChecker.HolidayInfo.HOLIDAY.SYUKUJITSU ||
                holiday.holiday == HolidayChecker.HolidayInfo.HOLIDAY.HOLIDAY ||
                holiday.holiday == HolidayChecker.HolidayInfo.HOLIDAY.C_HOLIDAY)
            {
              temp.TextDecorations = TextDecorations.Underline;
            }

            temp.Text = string.Format("{0,2}", DisplayDay.Day);
            DisplayDay = DisplayDay.AddDays(1);
          }
          else
          {
            // 月初め前の月日を表示
            if (MondayFirst == true)
            {
              // Leading cells count back from the 1st by the column distance. Example: June 2022
              // starts on a Wednesday, so with MondayFirst wday is 2, and cell 0 gets AddDays(-2),
              // which is May 30.
              temp.Text = string.Format("{0,2}", DisplayDay.AddDays(-1 * (wday - index % 7)).Day);
            }
            else
            {
              // With Sunday first, the column equals DayOfWeek. For June 2022, cell 0 gets
              // AddDays(-3), which is May 29.
              temp.Text = string.Format("{0,2}", DisplayDay.AddDays(-1 * ((int)DisplayDay.DayOfWeek - index % 7)).Day);
            }
            temp.Opacity = 0.3;
          }
        }
        else
        {
          // 月終わりの後の月日を表示
          temp.Text = string.Format("{0,2}", DisplayDay.Day);
          temp.Opacity = 0.3;
          DisplayDay = DisplayDay.AddDays(1);
        }
      }

      // Forces layout now so the new texts are measured and arranged immediately.
      LayoutRoot.UpdateLayout();

      // Makes the control its own binding source for properties such as TodayEra and Weekday1–7.
      this.DataContext = this;
    }

    #region PropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;

    private void NotifyPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion
  }
}
