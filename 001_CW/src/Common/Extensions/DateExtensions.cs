/*
 * Maps a date to its calendar quarter, 1 to 4, by testing three-month ranges in order.
 */
using System;

namespace AdvancedCommission.Common.Extensions
{
    public static class DateExtensions
    {
        public static int GetQuarter(this DateTime date)
        {
            if (date.Month >= 1 && date.Month <= 3)
            {
                return 1;
            }
            if (date.Month >= 4 && date.Month <= 6)
            {
                return 2;
            }
            if (date.Month >= 7 && date.Month <= 9)
            {
                return 3;
            }
            // Reached only for October to December, as Month is always 1 to 12.
            return 4;
        }
    }
}
