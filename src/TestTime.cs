/*
 * Logs the results of the DateTimeController helpers once, on Start. It logs the current local and
 * UTC time, each entry of the week list with its weekday name, and local and UTC conversions,
 * including one with the wrong input kind. It then logs offsets from now, and a comparison and
 * validity check on a date one day ahead.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TestTime : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		System.DateTime currentTime = DateTimeController.GetCurrentTime();
		System.DateTime currentUTCTime = DateTimeController.GetCurrentUTCTime();
		List<System.DateTime> weekList = DateTimeController.GetWeekListFromNow();

		Debug.Log("Date Now : " + currentTime);
		Debug.Log("Date UTC : " + currentUTCTime);

		// index counts from 1 so the log reads Day1 to DayN while the list is read at index-1; an
		// empty list logs no days.
		for(int index = 1; index <= weekList.Count; index++)
		{
			Debug.Log("Day" + index + " : " + DateTimeController.ConverDateToDayOfWeek(weekList[index-1]) + " Date : " + weekList[index-1]);
		}

		Debug.Log("Convert UTC Time to Local: " + DateTimeController.ConvertDateToLocal(currentUTCTime));
		Debug.Log("Convert Local Time to UTC: " + DateTimeController.ConvertDateToUTC(currentTime));
		// This deliberately passes the UTC value to the local-to-UTC conversion; the label marks
		// it as the error case.
		Debug.Log("Convert Local Time to UTC error: " + DateTimeController.ConvertDateToUTC(currentUTCTime));

		Debug.Log("Get 2 days from now(Local) :" + DateTimeController.GetTimeFromNowByDay(2f));
		Debug.Log("Get 2 days from now(UTC) :" + DateTimeController.GetUTCTimeFromNowByDay(2f));

		// The TimeSpan arguments are days, hours, minutes and seconds, so this adds one day.
		DateTime date = DateTimeController.GetTimeFromNowByTimeSpan(new TimeSpan(1,0,0,0));
		Debug.Log("Get date add 1 hour timespan :" + date);
		Debug.Log("Get UTC date add 1 hour timespan :" + DateTimeController.GetUTCTimeFromNowByTimeSpan(new TimeSpan(1,0,0,0)));

		Debug.Log("Compared Day with Now : " + DateTimeController.CompareDateWithLocalTime(date));
		Debug.Log("Is Valid Date : " + DateTimeController.IsValidPeriod(date));
	}	
}
