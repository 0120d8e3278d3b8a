/*
 * The main menu's settings panel ("SettingMenu"): the pause menu's three volume rows, and the
 * camera row "Setting_Camera" (button index 3) for the preset that CameraManager takes at the
 * start of every match.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SettingMenuView : InGameSettingView {

	private Text txtSettingCameraValue;

	protected override void SetSettingData () {
		Transform settingCamera = transform.FindChild ("Setting_Camera");
		settingCamera.FindChild ("Title").GetComponent<Text> ().text = LanguageManager.Instance.GetText ("CAMERA");
		txtSettingCameraValue = settingCamera.FindChild ("Toggle").GetComponent<Text> ();

		base.SetSettingData ();
		settingList.Add (SETTING_TYPE.CAMERA);
	}

	public override void UpdateSettingView (List<SettingData> _settingList) {
		base.UpdateSettingView (_settingList);
		txtSettingCameraValue.text = LanguageManager.Instance.GetText (SettingManager.Instance.GetSettingDataByType (SETTING_TYPE.CAMERA).GetValueFromList ());
	}
}
