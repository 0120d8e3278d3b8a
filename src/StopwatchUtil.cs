/*
 * Times a span with a System.Diagnostics stopwatch that can be paused and resumed. Each stop
 * stores the elapsed time as hh:mm:ss text and as whole seconds. StartNewTimeRecoder must come
 * first, and the properties show only the values from the last stop.
 */
using UnityEngine;
using System;
using System.Diagnostics;

public class StopwatchUtil {

	// Property
	public string ElapsedTime { get { return elapsedTime; } private set {} }
	public int ElapsedSeconds{ get { return elaspedSeconds; } private set {} }
	
	// Local
	private Stopwatch timeRecorder;
	private TimeSpan elapsedTimeSpan;
	
	private string elapsedTime;
	private int elaspedSeconds;

	private bool isNewRecorder;
	private bool isDebug;
	private string timeFormat = "{0:00}:{1:00}:{2:00}";
	
	public void StartNewTimeRecoder() {
		timeRecorder = Stopwatch.StartNew();
		isNewRecorder = true;

		if(isDebug) UnityEngine.Debug.Log("StopwatchUtil: Restart time recorder ...");
	}
	
	public void StartTimeRecorder() {
		// Resuming is ignored until a stop has followed the latest fresh start, because that
		// stopwatch is already running.
		if(isNewRecorder) return;
		
		if(timeRecorder == null) {
			UnityEngine.Debug.Log("TimeRecorder : Null reference, cannot stop time recorder ...");
		} else {
			timeRecorder.Start();
			
			if(isDebug) UnityEngine.Debug.Log("StopwatchUtil: Resume time recorder ...");
		}
	}
	
	public void StopTimeRecorder() {
		if(timeRecorder == null) {
			UnityEngine.Debug.Log("TimeRecorder : Null reference, cannot stop time recorder ...");
		} else { 
			timeRecorder.Stop();

			elapsedTimeSpan = timeRecorder.Elapsed;
			// The text takes the TimeSpan's Hours part, so whole days are left out of it, while
			// TotalSeconds keeps them.
			elapsedTime = string.Format(timeFormat, elapsedTimeSpan.Hours, elapsedTimeSpan.Minutes, elapsedTimeSpan.Seconds);
			elaspedSeconds = (int)elapsedTimeSpan.TotalSeconds;
			isNewRecorder = false;

			if(isDebug) UnityEngine.Debug.Log(string.Format("RStopwatchUtil: ecorder stopped ... Recorded time = {0:N/A}", elapsedTime));
			if(isDebug) UnityEngine.Debug.Log("Total elasped seconds: " + elaspedSeconds);
		}
	}
}
