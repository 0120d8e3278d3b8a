/*
 * Builds a player's avatar model under this object and captures it as a sprite. CreatePlayerAvatar
 * swaps in a model chosen by the character's body size. GetCapturedSprite stores a frame and an
 * offset, then shows a loading spinner in that frame. It then renders targetCamera into a 1024x768
 * texture and passes the sprite and player type to OnCaptureComplete.
 */
using UnityEngine;
using System.Collections;

public class PlayerAvatarController : MonoBehaviour {

	public Camera targetCamera;
	public PlayerType playerType;

	private Texture2D screenshotTex;
	private Sprite capturedSprite;

	private ResourceLoader assetLoader;
	private GameObject avatarObj;
	private GameObject frameObj;
	private float yOffset;

	public System.Action<PlayerType, Sprite> OnCaptureComplete;

	void Awake () {
	}

	public void CreatePlayerAvatar(bool _control = true) {
		assetLoader = new ResourceLoader();

		GenerateCharacter(_control);
	}
	
	private void GenerateCharacter(bool _control = true) {
		CharacterData charData = DataManager.Instance.GetCharacterData(playerType);
		
		// Removes the previous avatar, so repeated calls keep one model under this object.
		Destroy(avatarObj);
		
		avatarObj = Instantiate(GetCharacterModel(charData)) as GameObject;
		avatarObj.transform.parent = this.transform;
		avatarObj.transform.localPosition = Vector3.zero;
		
		// The model prefab must carry CharDataHolder, and with _control also CustomizationLoad.
		CharDataHolder charHolder = avatarObj.GetComponent(typeof(CharDataHolder)) as CharDataHolder;
		charHolder.Init(playerType, charData);
		
		if(_control) {
			CustomizationLoad customization = avatarObj.GetComponent(typeof(CustomizationLoad)) as CustomizationLoad;
			customization.LoadCharacter (charData);
		}
	}

	private GameObject GetCharacterModel(CharacterData _data) {
		// Body size 3 picks the large model, 2 the medium one, and 1 or any other value the slim
		// one.
		switch(_data.BodySize) {
		case 3:
			return 	assetLoader.LoadCharacterAvatar( "Player_Large" );
		case 2:
			return 	assetLoader.LoadCharacterAvatar( "Player_Medium" );
		case 1:
		default:
			return 	assetLoader.LoadCharacterAvatar( "Player_Slim" );
		}
	}

	private IEnumerator TakeScreenShot() {
		// Waits for the spinner to finish, then for end of frame, before rendering.
		yield return StartCoroutine("LoadingIndication");

		yield return new WaitForEndOfFrame();
		
		// Without a targetCamera nothing is captured and OnCaptureComplete is never raised.
		if(targetCamera != null) {
			RenderTexture rt = new RenderTexture(1024, 768, 24);
			targetCamera.enabled = true;
			targetCamera.targetTexture = rt;
			screenshotTex = new Texture2D(1024, 768, TextureFormat.RGB24, false);
			targetCamera.Render();
			
			// ReadPixels copies from the active render texture, so rt is made active first.
			// Afterwards everything is reset and the camera is left disabled.
			RenderTexture.active = rt;
			screenshotTex.ReadPixels(new Rect(0, 0, 1024, 768), 0, 0);
			screenshotTex.Apply();
			 
			targetCamera.targetTexture = null;
			RenderTexture.active = null;
			Destroy(rt);
			targetCamera.enabled = false;
			
			capturedSprite = Sprite.Create(screenshotTex, new Rect(0, 0, 1024, 768), new Vector2(0,0));

			if(OnCaptureComplete != null)
				OnCaptureComplete(playerType, capturedSprite);
		}
	}

	public IEnumerator LoadingIndication() {
		GameObject uiCamera = GameObject.FindGameObjectWithTag("UICamera"); //in scene must contain UiCamera prefab
		if(uiCamera != null) {
			GameObject obj = Resources.Load("Prefabs/Ui/Share/RotationImage", typeof(GameObject)) as GameObject;
			GameObject indicator = Instantiate(obj) as GameObject;
			// Needs frameObj from GetCapturedSprite; the spinner is centred in it and raised by
			// yOffset.
			indicator.transform.parent = frameObj.transform;
			indicator.transform.localPosition = Vector3.zero;
			indicator.transform.localPosition = new Vector3(indicator.transform.localPosition.x, indicator.transform.localPosition.y + yOffset, indicator.transform.localPosition.z);

			// The spinner stays for a random 1 to 2.5 seconds.
			float displayTime = Random.Range(1.0f, 2.5f);
			yield return new WaitForSeconds(displayTime);

			obj = null;
			Destroy(indicator);
			uiCamera = null;
		} else {
			Debug.Log("UiCamera not found ...");
			yield break;
		}
	}

	public void GetCapturedSprite(GameObject _frameObj, float _yOffset = 0) {
		frameObj = _frameObj;
		yOffset = _yOffset;

		StartCoroutine(TakeScreenShot());
	}
}
