/*
 * Animates UI stat meters toward a target as coroutines: an Image fill, a Text readout, or both.
 * Each uses SmoothDamp easing and snaps to the exact target once within 0.01 of it. Values are
 * integers out of a full amount, 100 by default, turned into a 0 to 1 fraction. All meters share
 * one static isRunning flag, so OnStopStatChange ends every running meter at its next frame, and
 * starting any meter sets the flag back to true.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MeterController {
	
	private static bool isRunning = true;
	public static bool isInterrupt = true;

	public static Action OnStatChangeComplete;

	private static string textFormat = "{0:100}/{1:100}";

	public static IEnumerator StartStatChanges(Image _img, Text _txt, int _to, int _display = 0, int _fullAmount = 100) {
		isRunning = true;
		Image img = _img;
		float from = img.fillAmount;
		Text txt = _txt;
		int to = _to;
		int fullValue = _fullAmount;
		// For example, _to 45 with _fullAmount 100 gives a target fill of 0.45.
		float float_to = (float)to / (float)fullValue;
		float _velocity = 0.0f;
		bool complete = false;

		do { //if unexpected error happen, try switching the order
			// SmoothDamp needs _velocity kept across frames, which is why it is declared outside
			// the loop; 0.2 is roughly the time in seconds to reach the target.
			from = Mathf.SmoothDamp(from, float_to, ref _velocity, 0.2f);

			img.fillAmount = from;
			// The running number is the fill times 100, so fill 0.45 shows 45. A _display of 0
			// gives the value/full form, and any other value gives the bare number.
			txt.text = (_display == 0) ? string.Format(textFormat, ((int)(from*100)).ToString(), fullValue.ToString()) : ((int)(from*100)).ToString();

			if( Mathf.Abs(Mathf.Abs(float_to) - Mathf.Abs(from)) < 0.01f) {
				img.fillAmount = float_to;
				txt.text = (_display == 0) ? string.Format(textFormat, to.ToString(), fullValue.ToString()) : to.ToString();
				complete = true;
			}

			yield return null;

			// Checked after the yield, so a stop requested during the frame ends the coroutine
			// before the next step.
			if(!isRunning) yield break;

		} while(!complete);
	}
	
	public static IEnumerator StartStatChanges(Image _img, int _to, int _display = 0, int _fullAmount = 100) {
		isRunning = true;
		Image img = _img;
		float from = img.fillAmount;
		int to = _to;
		int fullValue = _fullAmount;
		float float_to = (float)to / (float)fullValue;
		float _velocity = 0.0f;
		bool complete = false;
		
		do { //if unexpected error happen, try switching the order
			from = Mathf.SmoothDamp(from, float_to, ref _velocity, 0.2f);
			
			img.fillAmount = from;
			
			if( Mathf.Abs(Mathf.Abs(float_to) - Mathf.Abs(from)) < 0.01f) {
				img.fillAmount = float_to;
				complete = true;
			}
			
			yield return null;
			
			if(!isRunning) yield break;
			
		} while(!complete);
	}
	
	public static IEnumerator StartStatChanges(Text _txt, int _to, int _display = 0, int _fullAmount = 100) {
		isRunning = true;
		// A text-only meter always counts up from 0, because there is no fill to start from.
		float from = 0;
		Text txt = _txt;
		int to = _to;
		int fullValue = _fullAmount;
		float float_to = (float)to / (float)fullValue;
		float _velocity = 0.0f;
		bool complete = false;
		
		do { //if unexpected error happen, try switching the order
			from = Mathf.SmoothDamp(from, float_to, ref _velocity, 0.2f);
			
			txt.text = (_display == 0) ? string.Format(textFormat, ((int)(from*100)).ToString(), fullValue.ToString()) : ((int)(from*100)).ToString();
			
			if( Mathf.Abs(Mathf.Abs(float_to) - Mathf.Abs(from)) < 0.01f) {
				txt.text = (_display == 0) ? string.Format(textFormat, to.ToString(), fullValue.ToString()) : to.ToString();
				complete = true;
			}
			
			yield return null;
			
			if(!isRunning) yield break;
			
		} while(!complete);
	}

	public static IEnumerator StartStatChangesFrom(Image _img, Text _txt, int _from, int _to, int _display = 0, int _fullAmount = 100) {
		isRunning = true;
		Image img = _img;
		// The fill is first set from _from, so the meter jumps there before easing.
		_img.fillAmount = (float)_from / (float)_fullAmount;
		float from = img.fillAmount;
		Text txt = _txt;
		int to = _to;
		int fullValue = _fullAmount;
		float float_to = (float)to / (float)fullValue;
		float _velocity = 0.0f;
		bool complete = false;
		
		do { //if unexpected error happen, try switching the order
			from = Mathf.SmoothDamp(from, float_to, ref _velocity, 0.2f);
			
			img.fillAmount = from;
			txt.text = (_display == 0) ? string.Format(textFormat, ((int)(from*100)).ToString(), fullValue.ToString()) : ((int)(from*100)).ToString();
			
			if( Mathf.Abs(Mathf.Abs(float_to) - Mathf.Abs(from)) < 0.01f) {
				img.fillAmount = float_to;
				txt.text = (_display == 0) ? string.Format(textFormat, to.ToString(), fullValue.ToString()) : to.ToString();
				complete = true;
			}
			
			yield return null;
			
			if(!isRunning) yield break;
			
		} while(!complete);
	}

	public static void OnStopStatChange() {
		isRunning = false;
	}
}
