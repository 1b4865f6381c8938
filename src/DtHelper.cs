/*
 * Formats a database date value for display, returning "" for values that do not parse, such as
 * DBNull (which Convert.ToString turns into ""), and for years up to 1900.
 */
using System;

public class DtHelper
{
    /// <summary>
    /// 日期时间 yyyy-MM-dd HH:mm，空值或 1900 年为 ""
    /// </summary>
    public static string GetDayTime(object value)
    {
        DateTime d;
        if (!DateTime.TryParse(Convert.ToString(value), out d) || d.Year <= 1900)
        {
            return "";
        }
        return d.ToString("yyyy-MM-dd HH:mm");
    }
}
