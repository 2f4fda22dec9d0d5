/*
 * Decides whether a date is a Japanese holiday and of which kind. Holiday tries three rules in
 * order. The first is a named national holiday: a fixed date, a Monday-moved date, an equinox day
 * computed by formula, or an entry in the table of one-off and moved days. The second is a
 * substitute holiday following a Sunday holiday. The third is a citizens' holiday lying between
 * two national holidays. The second and third rules both call NationalHoliday on neighbouring
 * days, so a change there affects all three kinds. Dates before LawStart never match.
 */
using System;
using System.Collections.Generic;

namespace Sticky
{
    /// <summary>
    /// Japanese holidays under the Act on National Holidays (国民の祝日に関する法律, from 1948-07-20).
    /// </summary>
    public static class HolidayChecker
    {
        public class HolidayInfo
        {
            public enum HOLIDAY
            {
                WEEKDAY = 0,        //  平日
                HOLIDAY = 1,        //  国民の休日
                C_HOLIDAY = 2,      //  振替休日
                SYUKUJITSU = 3,     //  国民の祝日
            }
            /// <summary>
            /// Stays WEEKDAY, with name null, when no rule matches.
            /// </summary>
            public HOLIDAY holiday;
            public string name;
        }

        private static readonly DateTime LawStart = new DateTime(1948, 7, 20);
        private static readonly DateTime SubstituteStart = new DateTime(1973, 4, 12);
        private static readonly DateTime CitizensHolidayStart = new DateTime(1985, 12, 27);

        //  一度限りの祝日と、東京オリンピック・パラリンピックによる移動.
        private static readonly Dictionary<DateTime, string> SpecialDays = new Dictionary<DateTime, string>
        {
            { new DateTime(1959, 4, 10), "皇太子明仁親王の結婚の儀" },
            { new DateTime(1989, 2, 24), "昭和天皇の大喪の礼" },
            { new DateTime(1990, 11, 12), "即位礼正殿の儀" },
            { new DateTime(1993, 6, 9), "皇太子徳仁親王の結婚の儀" },
            { new DateTime(2019, 5, 1), "天皇の即位の日" },
            { new DateTime(2019, 10, 22), "即位礼正殿の儀" },
            { new DateTime(2020, 7, 23), "海の日" },
            { new DateTime(2020, 7, 24), "スポーツの日" },
            { new DateTime(2020, 8, 10), "山の日" },
            { new DateTime(2021, 7, 22), "海の日" },
            { new DateTime(2021, 7, 23), "スポーツの日" },
            { new DateTime(2021, 8, 8), "山の日" },
        };

        public static HolidayInfo Holiday(DateTime date)
        {
            // Drops the time of day so that the table lookup and the comparisons with the start
            // dates match a date that carries a time.
            date = date.Date;
            HolidayInfo info = new HolidayInfo();
            info.name = NationalHoliday(date);
            if (info.name != null)
            {
                info.holiday = HolidayInfo.HOLIDAY.SYUKUJITSU;
            }
            else if (IsSubstituteHoliday(date))
            {
                info.holiday = HolidayInfo.HOLIDAY.C_HOLIDAY;
                info.name = "振替休日";
            }
            else if (date >= CitizensHolidayStart && date.DayOfWeek != DayOfWeek.Sunday &&
                     NationalHoliday(date.AddDays(-1)) != null && NationalHoliday(date.AddDays(1)) != null)
            {
                // Both neighbours must be national holidays and the day must not be a Sunday. For
                // example, Tuesday 2009-09-22 lies between Monday 9/21 (third Monday) and 9/23
                // (equinox formula gives 23), so it qualifies.
                info.holiday = HolidayInfo.HOLIDAY.HOLIDAY;
                info.name = "国民の休日";
            }
            return info;
        }

        //  祝日が日曜日なら翌日 (2007年からは祝日でない最も近い日) が振替休日.
        private static bool IsSubstituteHoliday(DateTime date)
        {
            if (date <= SubstituteStart)
            {
                return false;
            }
            // Walks back through an unbroken run of national holidays until it reaches a Sunday.
            // Before 2007, the first non-Sunday holiday in the run ends the search, so only the
            // day right after a Sunday holiday counts. From 2007, 2008-05-06 counts: 5/5 is a
            // Monday holiday, and 5/4 is a Sunday holiday.
            for (DateTime day = date.AddDays(-1); NationalHoliday(day) != null; day = day.AddDays(-1))
            {
                if (day.DayOfWeek == DayOfWeek.Sunday)
                {
                    return day >= SubstituteStart;
                }
                if (date.Year < 2007)
                {
                    return false;
                }
            }
            return false;
        }

        private static string NationalHoliday(DateTime date)
        {
            // The table is checked first, so one-off days and the 2020/2021 moved days win.
            // olympicYear suppresses the regular dates of the three holidays that the table moves
            // in those years.
            int y = date.Year;
            int d = date.Day;
            bool olympicYear = y == 2020 || y == 2021;
            string special;
            if (date < LawStart)
            {
                return null;
            }
            if (SpecialDays.TryGetValue(date, out special))
            {
                return special;
            }
            switch (date.Month)
            {
                case 1:
                    if (d == 1)
                        return "元日";
                    // Fixed on 15 January before 2000, and the second Monday from then on.
                    if (y < 2000 ? d == 15 : IsNthMonday(date, 2))
                        return "成人の日";
                    break;
                case 2:
                    if (d == 11 && y >= 1967)
                        return "建国記念の日";
                    if (d == 23 && y >= 2020)
                        return "天皇誕生日";
                    break;
                case 3:
                    if (d == VernalEquinoxDay(y))
                        return "春分の日";
                    break;
                case 4:
                    if (d == 29)
                        return y < 1989 ? "天皇誕生日" : y < 2007 ? "みどりの日" : "昭和の日";
                    break;
                case 5:
                    if (d == 3)
                        return "憲法記念日";
                    if (d == 4 && y >= 2007)
                        return "みどりの日";
                    if (d == 5)
                        return "こどもの日";
                    break;
                case 7:
                    // Starts in 1996; fixed on 20 July through 2002, and the third Monday from
                    // 2003.
                    if (y >= 1996 && (y < 2003 ? d == 20 : !olympicYear && IsNthMonday(date, 3)))
                        return "海の日";
                    break;
                case 8:
                    if (d == 11 && y >= 2016 && !olympicYear)
                        return "山の日";
                    break;
                case 9:
                    if (y >= 1966 && (y < 2003 ? d == 15 : IsNthMonday(date, 3)))
                        return "敬老の日";
                    if (d == AutumnalEquinoxDay(y))
                        return "秋分の日";
                    break;
                case 10:
                    if (y >= 1966 && (y < 2000 ? d == 10 : !olympicYear && IsNthMonday(date, 2)))
                        return y < 2020 ? "体育の日" : "スポーツの日";
                    break;
                case 11:
                    if (d == 3)
                        return "文化の日";
                    if (d == 23)
                        return "勤労感謝の日";
                    break;
                case 12:
                    if (d == 23 && y >= 1989 && y <= 2018)
                        return "天皇誕生日";
                    break;
            }
            return null;
        }

        //  ハッピーマンデー: その月の第n月曜日.
        private static bool IsNthMonday(DateTime date, int n)
        {
            // (Day - 1) / 7 gives 0 for days 1–7, 1 for days 8–14, and so on. A Monday on the 14th
            // gives 13 / 7 = 1, which makes it the second Monday.
            return date.DayOfWeek == DayOfWeek.Monday && (date.Day - 1) / 7 == n - 1;
        }

        //  春分日・秋分日の近似式 (1900-2099年).
        private static int VernalEquinoxDay(int year)
        {
            // The / 4 terms are integer divisions, and the cast truncates. For 2024: 20.8431 +
            // 0.242194 * 44 ≈ 31.50, minus 44 / 4 = 11, gives 20.
            if (year < 1980)
                return (int)(20.8357 + 0.242194 * (year - 1980) - (year - 1983) / 4);
            return (int)(20.8431 + 0.242194 * (year - 1980) - (year - 1980) / 4);
        }

        private static int AutumnalEquinoxDay(int year)
        {
            if (year < 1980)
                return (int)(23.2588 + 0.242194 * (year - 1980) - (year - 1983) / 4);
            return (int)(23.2488 + 0.242194 * (year - 1980) - (year - 1980) / 4);
        }
    }
}
