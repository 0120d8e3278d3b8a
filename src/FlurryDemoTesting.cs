/*
 * Builds a two-entry dictionary of the shape LogEvent accepts and writes a debug line, but never
 * passes the dictionary to Flurry.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryDemoTesting : MonoBehaviour {

	// Use this for initialization
	void Start () {

		Dictionary<string, string> testData = new Dictionary<string, string>();
		testData.Add("akey1","value1");
		testData.Add("akey2","value2");
		
		Debug.Log("LogEvent");
	}
}
