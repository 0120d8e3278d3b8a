/*
 * Date and time helpers: the current local and UTC time, offsets from now, the week ahead, and
 * the check that a saved time is not in the future (a clock moved back).
 */
using System;
using System.Collections.Generic;

public static class DateTimeController
{
    public static DateTime GetCurrentTime()
    {
        return DateTime.Now;
    }

    public static DateTime GetCurrentUTCTime()
    {
        return DateTime.UtcNow;
    }

    /// <summary>
    /// Today and the six days after it.
    /// </summary>
    public static List<DateTime> GetWeekListFromNow()
    {
        List<DateTime> weekList = new List<DateTime>();

        for (int i = 0; i < 7; i++)
        {
            weekList.Add(GetCurrentTime().Date.AddDays(i));
        }

        return weekList;
    }

    public static string ConverDateToDayOfWeek(DateTime _date)
    {
        return _date.DayOfWeek.ToString();
    }

    public static DateTime ConvertDateToLocal(DateTime _date)
    {
        return _date.ToLocalTime();
    }

    public static DateTime ConvertDateToUTC(DateTime _date)
    {
        return _date.ToUniversalTime();
    }

    public static DateTime GetTimeFromNowByDay(float _day)
    {
        return GetCurrentTime().AddDays(_day);
    }

    public static DateTime GetUTCTimeFromNowByDay(float _day)
    {
        return GetCurrentUTCTime().AddDays(_day);
    }

    public static DateTime GetTimeFromNowByTimeSpan(TimeSpan _timeSpan)
    {
        return GetCurrentTime().Add(_timeSpan);
    }

    public static DateTime GetUTCTimeFromNowByTimeSpan(TimeSpan _timeSpan)
    {
        return GetCurrentUTCTime().Add(_timeSpan);
    }

    /// <summary>
    /// Less than zero when the date is earlier than now, zero when equal, greater when later.
    /// </summary>
    public static int CompareDateWithLocalTime(DateTime _date)
    {
        return DateTime.Compare(_date, GetCurrentTime());
    }

    /// <summary>
    /// A date is valid when it is not later than now.
    /// </summary>
    public static bool IsValidPeriod(DateTime _date)
    {
        return CompareDateWithLocalTime(_date) <= 0;
    }

    /// <summary>
    /// A saved time is valid when it is not later than now. Saved times are written with
    /// GetCurrentTime and only tagged UTC when loaded, so they are compared on that same basis.
    /// </summary>
    public static bool IsValidUTCPeriod(DateTime _date)
    {
        return IsValidPeriod(_date);
    }
}
