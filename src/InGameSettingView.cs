/*
 * Drives an in-game settings panel with three rows: music, effects and audience volume. On Start
 * it finds the row objects under this transform and gives their titles localized text. It then
 * builds the index-to-setting list and registers UpdateSettingView with SettingManager before
 * drawing the current values. Plus and minus button callbacks pass a row index, which
 * ChangeSetting turns into a setting type through that list before changing the value and passing
 * its ID back to SettingManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class InGameSettingView : MonoBehaviour {

	private UIAudio uiAudio;

	private Text txtSettingTitle;
	private Text txtSettingMusic;
	private Text txtSettingEffect;
	private Text txtSettingAudience;

	private Text txtSettingMusicValue;
	private Text txtSettingEffectValue;
	private Text txtSettingAudienceValue;
	private GameObject settingMusic;
	private GameObject settingEffect;
	private GameObject settingAudience;

	/// <summary>
	/// Maps the row index sent by IncreaseChange and DecreaseChange to a setting type;
	/// SetSettingData must fill it before any button callback runs.
	/// </summary>
	protected List<SETTING_TYPE> settingList;
	void Start () {
		InitSettingView ();
		SetSettingData ();

	}
	/// <summary>
	/// The children "Setting_Music", "Setting_Effect" and "Setting_Audience", each with a "Title"
	/// child, must exist under this transform, or the lookups below return null and the following
	/// member access throws.
	/// </summary>
	private void InitSettingView() {
		uiAudio = GameObject.Find ("UIAudio").GetComponent <UIAudio>();
		settingMusic = transform.FindChild ("Setting_Music").gameObject;
		settingEffect = transform.FindChild ("Setting_Effect").gameObject;
		settingAudience = transform.FindChild ("Setting_Audience").gameObject;
		

		txtSettingTitle = transform.Find ("SettingTitle/TxtGeneralSetting").GetComponent<Text> ();
		txtSettingMusic = settingMusic.transform.FindChild("Title").GetComponent<Text> ();
		txtSettingEffect = settingEffect.transform.FindChild("Title").GetComponent<Text> ();
		txtSettingAudience = settingAudience.transform.FindChild("Title").GetComponent<Text> ();

		
		txtSettingTitle.text = LanguageManager.Instance.GetText("setting_title");
		txtSettingMusic.text = LanguageManager.Instance.GetText("VOL_BGM");
		txtSettingEffect.text = LanguageManager.Instance.GetText("VOL_SFX");
		txtSettingAudience.text = LanguageManager.Instance.GetText("VOL_AUD");
	}

	/// <summary>
	/// The order of the adds fixes the index contract: 0 is VOL_BGM, 1 is VOL_SFX and 2 is VOL_AUD;
	/// a subclass can override this to supply another list.
	/// </summary>
	protected virtual void SetSettingData () {
		
		settingList = new List<SETTING_TYPE> ();
        settingList.Add(SETTING_TYPE.VOL_BGM);
        settingList.Add(SETTING_TYPE.VOL_SFX);
        settingList.Add(SETTING_TYPE.VOL_AUD);


        // Re-registers this view's handler, then draws the current values once so the panel is
        // filled before any update arrives.
        SettingManager.Instance.RemoveSettingUpdateHander();
        SettingManager.Instance.AddSettingUpdateHandler(UpdateSettingView);
       

		List<SettingData> data = SettingManager.Instance.GetSettingList();
       UpdateSettingView(data);
	}



	/*==================================================
	CALLBACK
   ==================================================*/
	public void IncreaseChange(int _id) {
        uiAudio.OnButtonClicked();
        ChangeSetting (_id, true);
	
	}

	public void DecreaseChange(int _id) {
        uiAudio.OnButtonClicked();
        ChangeSetting(_id, false);
	
	}

	/// <summary>
	/// _state true raises the value and false lowers it; an _id outside 0 to settingList.Count - 1
	/// throws from the list indexer.
	/// </summary>
	private void ChangeSetting(int _id, bool _state) {
        SettingData data = SettingManager.Instance.GetSettingDataByType(settingList[_id]);
        data.ChangeValue(_state);
        SettingManager.Instance.UpdateSetting(data.GetID());
	}

	/// <summary>
	/// Each entry's ID is mapped to a type, and that row's "Toggle" Text gets the localized text
	/// for the key returned by GetValueFromList; other types are only logged.
	/// </summary>
	public virtual void UpdateSettingView (List<SettingData> _settingList) {
		for (int i = 0; i < _settingList.Count; i++) {
			SETTING_TYPE myType = SettingController.GetSettingTypeByID (_settingList[i].GetID());
			switch (myType) {
			case SETTING_TYPE.VOL_BGM :
				Text txtSettingValueMusic = settingMusic.transform.Find ("Toggle").GetComponent<Text>();
                txtSettingValueMusic.text = LanguageManager.Instance.GetText(_settingList[i].GetValueFromList());
				break;
			case SETTING_TYPE.VOL_SFX :
				Text txtSettingEffectValue = settingEffect.transform.Find ("Toggle").GetComponent<Text>();
                txtSettingEffectValue.text = LanguageManager.Instance.GetText(_settingList[i].GetValueFromList());
				break;
			case SETTING_TYPE.VOL_AUD :
				Text txtSettingAudiencValue= settingAudience.transform.Find ("Toggle").GetComponent<Text>();
                txtSettingAudiencValue.text = LanguageManager.Instance.GetText(_settingList[i].GetValueFromList());
				break;
			default :
				Debug.Log ("Is not String :" + myType);
				break;
			}
		}
		
	}
	
	
}
