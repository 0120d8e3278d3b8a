/*
 * Reads QR codes through the AR camera it sits on ("ARCamera"). While the camera (vuforia) is on
 * and no code is found, each frame it reads the code in view; the first one is kept in dataText,
 * foundCode is set and Scanned is raised. Clearing foundCode makes it read again.
 */
using System;
using UnityEngine;

public class VuforiaScanner : MonoBehaviour
{
	public VuforiaBehaviour vuforia;
	public string dataText;
	public bool foundCode;

	public event Action Scanned;

	void Awake()
	{
		vuforia = GetComponent<VuforiaBehaviour>();
	}

	void Update()
	{
		if (!vuforia.enabled || foundCode)
			return;

		string text = vuforia.ReadCode();
		if (string.IsNullOrEmpty(text))
			return;

		dataText = text;
		foundCode = true;

		if (Scanned != null)
			Scanned();
	}
}
