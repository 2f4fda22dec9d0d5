/*
 * Checks HolidayChecker.Holiday against Japanese holiday rules, one date or two per rule: fixed
 * days, days moved to a Monday, equinoxes, substitute and citizens' holidays, a plain weekday and
 * the one-off days of 2019 to 2021. Each case parses the date and compares both the kind and the
 * name, and a plain day must give WEEKDAY with a null name.
 */
using System;
using Xunit;

namespace Sticky.Tests
{
    public class HolidayCheckerTests
    {
        private static void AssertHoliday(string date, HolidayChecker.HolidayInfo.HOLIDAY kind, string name)
        {
            HolidayChecker.HolidayInfo info = HolidayChecker.Holiday(DateTime.Parse(date));
            Assert.Equal(kind, info.holiday);
            Assert.Equal(name, info.name);
        }

        /// <summary>
        /// 29 April is a holiday in both years but under different names, so the name must depend
        /// on the year.
        /// </summary>
        [Theory]
        [InlineData("1988-04-29", "天皇誕生日")]
        [InlineData("2007-04-29", "昭和の日")]
        public void FixedDateHoliday(string date, string name)
        {
            AssertHoliday(date, HolidayChecker.HolidayInfo.HOLIDAY.SYUKUJITSU, name);
        }

        [Theory]
        [InlineData("1999-01-15", "成人の日")]
        [InlineData("2000-01-10", "成人の日")]
        public void HappyMondayHoliday(string date, string name)
        {
            AssertHoliday(date, HolidayChecker.HolidayInfo.HOLIDAY.SYUKUJITSU, name);
        }

        [Theory]
        [InlineData("1960-03-20", "春分の日")]
        [InlineData("2012-09-22", "秋分の日")]
        public void EquinoxDay(string date, string name)
        {
            AssertHoliday(date, HolidayChecker.HolidayInfo.HOLIDAY.SYUKUJITSU, name);
        }

        /// <summary>
        /// In both years a holiday fell on a Sunday (29 April 1973, 3 May 2009); the substitute
        /// lands on the next day that is not already a holiday, so in 2009 it skips 4 and 5 May.
        /// </summary>
        [Theory]
        [InlineData("1973-04-30")]
        [InlineData("2009-05-06")]
        public void SubstituteHoliday(string date)
        {
            AssertHoliday(date, HolidayChecker.HolidayInfo.HOLIDAY.C_HOLIDAY, "振替休日");
        }

        [Fact]
        public void CitizensHoliday()
        {
            AssertHoliday("2009-09-22", HolidayChecker.HolidayInfo.HOLIDAY.HOLIDAY, "国民の休日");
        }

        [Fact]
        public void OrdinaryDay()
        {
            AssertHoliday("2026-06-10", HolidayChecker.HolidayInfo.HOLIDAY.WEEKDAY, null);
        }

        /// <summary>
        /// 2020-10-12 is a plain weekday because that year's Sports Day sits on 24 July instead.
        /// </summary>
        [Theory]
        [InlineData("2019-05-01", HolidayChecker.HolidayInfo.HOLIDAY.SYUKUJITSU, "天皇の即位の日")]
        [InlineData("2019-04-30", HolidayChecker.HolidayInfo.HOLIDAY.HOLIDAY, "国民の休日")]
        [InlineData("2020-07-24", HolidayChecker.HolidayInfo.HOLIDAY.SYUKUJITSU, "スポーツの日")]
        [InlineData("2020-10-12", HolidayChecker.HolidayInfo.HOLIDAY.WEEKDAY, null)]
        [InlineData("2021-08-09", HolidayChecker.HolidayInfo.HOLIDAY.C_HOLIDAY, "振替休日")]
        public void ImperialAndOlympicDays(string date, HolidayChecker.HolidayInfo.HOLIDAY kind, string name)
        {
            AssertHoliday(date, kind, name);
        }
    }
}
