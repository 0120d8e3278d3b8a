/*
 * Closes the tip box when its OK button is clicked. If a TipBoxUIController is present, it plays
 * the click sound, starts the closing transition and destroys the box when the transition reports
 * completion. Without a controller, it destroys the box at once.
 */
using UnityEngine;

public class TipBoxController : MonoBehaviour 
{
	UIController tipBoxUiController;
	GameObject tipBoxObject;
	UIAudio uiAudio;

	void Start()
	{
		GameObject tipBoxUiControllerObject = GameObject.Find("TipBoxUIController");
		if(tipBoxUiControllerObject != null) tipBoxUiController = tipBoxUiControllerObject.GetComponent<UIController>();
		tipBoxObject = GameObject.Find("TipBox");
		uiAudio = GameObject.Find("UIAudio").GetComponent<UIAudio>();;
	}

	public void OnClickOkButton()
	{
		if(tipBoxUiController != null)
		{
			if(uiAudio != null)
			{
				uiAudio.OnButtonClicked();
			}

			tipBoxUiController.ActivateUI(false, "TipBox");

			tipBoxUiController.AddOnCompleteTransition(DestroyTipBox);
		}
		else
		{
			DestroyTipBox();
		}
	}

	public void DestroyTipBox()
	{
		Debug.Log("Destroy TipBox");

		DestroyImmediate(tipBoxObject);
	}
}
