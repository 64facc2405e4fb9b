/*
 * Builds strings from ints and strings by filling one shared StringBuilder through the
 * ConcatFormat extension from StringLeakTest, then copying the result out with ToString, so a
 * returned string does not change when later calls reuse the builder. Every method clears the
 * builder first, and because all methods share it, calls must not overlap across threads.
 * ToFastString instead formats a DateTime with either a pattern read once at class load or a fixed
 * 12-hour pattern.
 */
using System;
using System.Globalization;
using System.Text;
using StringLeakTest;

public static class StringTools
{
    private static StringBuilder _sb = new StringBuilder();
    private static readonly string CurrentFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;

    public static string String(this int value)
    {
        // Without clearing, text from the previous call would stay in front of the new result.
        _sb.Clear();
        _sb.ConcatFormat("{0}",value);
        return _sb.ToString();
    }
    
    public static string Format(this string format, int s0)
    {
        _sb.Clear();
        _sb.ConcatFormat(format, s0);
        return _sb.ToString();
    }

    public static string Format(this string format, int s0, int s1)
    {
        _sb.Clear();
        _sb.ConcatFormat(format, s0, s1);
        return _sb.ToString();
    }
    
    public static string Format(this string format, int s0, int s1, int s2)
    {
        _sb.Clear();
        _sb.ConcatFormat(format, s0, s1, s2);
        return _sb.ToString();
    }
    
    public static string Format(this string format, int s0, int s1, int s2, int s3)
    {
        _sb.Clear();
        _sb.ConcatFormat(format, s0, s1, s2, s3);
        return _sb.ToString();
    }
    
    public static string Format(this string format, string value)
    {
        _sb.Clear();
        _sb.ConcatFormat(format, value);
        return _sb.ToString();
    }

    public static string Format(this string format, string s0, string s1)
    {
        _sb.Clear();
        _sb.ConcatFormat(format, s0, s1);
        return _sb.ToString();
    }
    
    public static string Format(this string format, string s0, int s1)
    {
        _sb.Clear();
        _sb.ConcatFormat(format, s0, s1);
        return _sb.ToString();
    }
    
    public static string Format(this string format, string s0, string s1, string s2)
    {
        _sb.Clear();
        _sb.ConcatFormat(format, s0, s1, s2);
        return _sb.ToString();
    }
    
    public static string Format(this string format, string s0, string s1, string s2,string s3)
    {
        _sb.Clear();
        _sb.ConcatFormat(format, s0, s1, s2, s3);
        return _sb.ToString();
    }

    /// <summary>
    /// Formats with the short-time pattern captured at load, not the culture current at call time,
    /// or with a 12-hour pattern when twelve is set.
    /// </summary>
    public static string ToFastString(this DateTime dateTime, bool twelve = false)
    {
        // "tt" takes its AM or PM designator from the culture current at call time, so 14:05 gives
        // 2:05 PM under an English culture.
        return dateTime.ToString(twelve ? "h:mm tt" : CurrentFormat);
    }
}
