/*
 * Stand-in for the support library's string, number and time helpers.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Syrofen.Support.OOP.Library
{
    public static class StringLibrary
    {
        public static bool IsBlank(string text)
        {
            return string.IsNullOrWhiteSpace(text);
        }

        public static string[] TokenizeCsv(string csv)
        {
            if (csv == null)
            {
                return new string[0];
            }
            return csv.Split(',').Select(item => item.Trim()).Where(item => item.Length > 0).ToArray();
        }
    }

    public static class ToStringLibrary
    {
        public static string IntegerToString(int value, bool groupDigits, bool invariantCulture)
        {
            return value.ToString(groupDigits ? "N0" : "D", invariantCulture ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture);
        }
    }
}

namespace Syrofen.Support.Library
{
    public static class DateTimeLibrary
    {
        public static int DateTimeToTimeOfDayInSeconds(DateTime dateTime)
        {
            return (int)dateTime.TimeOfDay.TotalSeconds;
        }

        public static int GetAlignmentAdjustmentToTimeAlignmentIncrement(int timeOfDayInSeconds, int incrementInSeconds)
        {
            int remainder = timeOfDayInSeconds % incrementInSeconds;
            return remainder * 2 >= incrementInSeconds ? incrementInSeconds - remainder : -remainder;
        }
    }
}

namespace Syrofen.Domain
{
    /// <summary>
    /// Stand-in for the host application's domain data set; the driver only hands it on.
    /// </summary>
    public interface IDomainDataSet
    {
    }
}
