/*
 * Treats a culture as 24-hour when its short time pattern contains an uppercase H.
 */
using System.Globalization;
using System;

static public class CultureInfoExtensions
{
    static public bool Is24HourTime(this CultureInfo culture)
    {
        return culture.DateTimeFormat.ShortTimePattern.Contains("H");
    }
}
