/*
 * Turns a TimeSpan into display text: a unit-labelled form that leaves out leading units below
 * one, and clock-style forms whose hour count takes in whole days.
 */
using System;

namespace Norrizo.Tools.Common
{
    public class DateTimeTools
    {

        /// <summary>
        /// Each larger unit gates the next, so once days appear, hours and minutes also appear even
        /// at zero: 1 day and 5 seconds gives "1d 0h 0m 5s", while 90 seconds gives "1m 30s".
        /// </summary>
        public static string TimeSpanFormatFancy(TimeSpan span)
        {
            string res = "";
            if (span.TotalDays >= 1)
                res = res + span.Days + "d ";
            if (span.TotalHours >= 1)
                res = res + span.Hours + "h ";
            if (span.TotalMinutes >= 1)
                res = res + span.Minutes + "m ";
            res = res + span.Seconds + "s";
            return res;
        }

        public static string TimeSpanFormat(TimeSpan span)
        {
            return ((int)span.TotalHours).ToString().PadLeft(2, '0') + ":" + span.Minutes.ToString().PadLeft(2, '0') + ":" + span.Seconds.ToString().PadLeft(2, '0');
        }

        public static string TimeSpanFormatWithMilliseconds(TimeSpan span)
        {
            return ((int)span.TotalHours).ToString().PadLeft(2, '0') + ":" + span.Minutes.ToString().PadLeft(2, '0') + ":" + span.Seconds.ToString().PadLeft(2, '0') + "." + span.Milliseconds.ToString().PadLeft(3, '0');
        }

    }

}
