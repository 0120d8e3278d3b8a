/*
 * Drives every camera in a match from one component: each frame the main camera slides sideways
 * after the followed character within a fixed band and tilts by ball height, the super-shot camera
 * orbits its target, and any active close-up camera re-aims at its character. Cinematic shots are
 * coroutines that disable the main Camera component, switch close-up or super-shot objects on for
 * set times, and end through FinishTransition, which overlaps a logo with the cut back. SetTarget,
 * SetBallTarget and SetupCloseUpCamera must supply the followed character, the ball and both
 * characters before the matching features run. Lens-effect fades are started and stopped by name,
 * so a new burst replaces a running one.
 */
using UnityEngine;
using System.Collections;

public class CameraManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; a later instance overwrites an earlier one.
	/// </summary>
	public static CameraManager instance;

	private CameraShake cameraShakeScript;

	// BALL SETTINGS
	private GameObject ballObject;
	/// <summary>
	/// Main play camera; its Vignetting and CameraShake components are fetched in Start, so both
	/// must be on this object.
	/// </summary>
	public GameObject gameCamera;

	// Super Shot CAM
	public GameObject supershotCamera;

	// CloseUp Camera
	public GameObject closeUpCam1;
	public GameObject closeUpCam2;
	public GameObject closeUpCam3;
	public GameObject closeUpCam4;
	public GameObject closeUpCam5;
	public GameObject closeUpCam6;
	public GameObject closeUpCam7;
	public GameObject closeUpCamSplit1;
	public GameObject closeUpCamSplit2;

	// Logo
	public GameObject transitionLogo;

	// MOVEMENT
	float smooth=2f;
	/// <summary>
	/// Where the main camera eases toward each frame; only its x follows the character, while y and
	/// z keep the camera's current values.
	/// </summary>
	private Vector3 targetPosition;
	private Transform follow;

	/// <summary>
	/// Tilt used while the ball is low; SetupCamType overwrites it with the chosen preset's x
	/// rotation.
	/// </summary>
	float defaultCamAngle = 20f;
	float xRotation;
	Vector3 rotationAdjustment;
	float defaultCamDistance;
	float shortCamDistance;
	float farCamDistance;
	/// <summary>
	/// +1 when the followed character is on the negative-z side, -1 otherwise; it mirrors the
	/// preset z so the camera sits behind that side.
	/// </summary>
	float normalizedValue;
	/// <summary>
	/// Half-width of the band the main camera may slide in on x, so the view stays within -0.6 to
	/// 0.6.
	/// </summary>
	static float maxCamMovement = 0.6f;

	// Vignetting Effect
	Vignetting v = new Vignetting();

	// Setting CAM Type
	public int camType;
	float camPosX;
	float camPosY;
	float camPosZ;
	float camRotationX;
	float camNearDistance;
	float camFarDistance;
	float camFov;
	float adjustRotationX;

	/// <summary>
	/// Full lens-effect values reached by a type 1 fade-in (sm_) and by any other type (ss_).
	/// </summary>
	static float sm_vIntensity = 3, sm_vBlurredCorners = 5, sm_vBlurDistance = 3, sm_vChromaticAberration = 30;
	static float ss_vIntensity = 6, ss_vBlurredCorners = 5, ss_vBlurDistance = 0.75f, ss_vChromaticAberration = 0;

	// Super Shot CAM
	bool isSuperShot = false;
	/// <summary>
	/// Orbit speed factor for the super-shot camera; SS_CamScene sets it to 3, then 1, then 0 to
	/// slow and then stop the orbit.
	/// </summary>
	float ssCamMs = 0;
	/// <summary>
	/// Offsets from the super-shot target for the three cuts, played in the order 2, 1, 3.
	/// </summary>
	Vector3 ss_CamPos_1 = new Vector3(-0.8494311f, 1.577681f, -0.7754978f), ss_CamPos_2 = new Vector3(1.047583f, 1.39693f, 1.471775f), ss_CamPos_3 = new Vector3(2.3f, 3f, -2f);
	float lookatTargetY = 1.283699f;
	Vector3 initPosForSS;
	GameObject ssLookTarget;
	Vector3 ssLookCenterPoint;

	// Close Up CAM
	static Vector3 cc_CamPos_1 = new Vector3(3.067423f, 1.6f, -3.320799f), 
			cc_CamPos_2 = new Vector3(0f, 3.5f, -9f),
			cc_SplitCam_Offset = new Vector3(-0.5191083f, 2.183113f, 3.615715f),
			cc_CamPos_3 = new Vector3(1.528381f, 1.00104f, -0.9487381f),
			cc_CamPos_4 = new Vector3(5f, 1.5f, 0f),
			cc_CamPos_6 = new Vector3(5.5f, 1.5f, -9f),
			cc_CamPos_7 = new Vector3(0f, 4f, 8f);
	/// <summary>
	/// Offset of close-up camera 3 from its character, kept so the per-frame update can keep the
	/// camera locked beside a moving character.
	/// </summary>
	Vector3 tempCamPos_3;
	Vector3 ccLookCenterPoint_player, ccLookCenterPoint_opponent;
	GameObject cc_Player;
	GameObject cc_Opponent;
	GameObject cc_Target;

	// EVENT TRIGGER
	public System.Action OnLogoTransitionComplete;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{
		//the higher the value, the faster the transition
		smooth=2f;
		v = (Vignetting)gameCamera.GetComponent(typeof(Vignetting));

		camType = SettingManager.Instance.GetSettingValue(SETTING_TYPE.CAMERA);
		Debug.Log("Cam Type: " + camType);

		cameraShakeScript = (CameraShake)gameCamera.GetComponent("CameraShake");
	}
	 
	// Update is called once per frame
	void Update ()
	{
		CheckingForGameCameraFunction();
		CheckingForSuperShotCameraFunction();
		CheckingForCloseUpCameraFunction();
	}

	void ToggleMainCamera(bool v){
		// Toggles only the Camera component, not the GameObject, so CheckingForGameCameraFunction
		// (which tests activeSelf) keeps moving the hidden main camera during cinematics.
		gameCamera.camera.enabled = v;
	}

	void adjustCamXRotation()
	{
		// Above height 3 the preset's smaller adjustRotationX is used, raising the view to keep a
		// high ball in frame. Needs SetBallTarget to have been called.
		if(ballObject.transform.position.y > 3f)
		{
			xRotation = adjustRotationX;
		}
		else
		{
			xRotation = defaultCamAngle;
		}
	}

	void OnGUI()
	{
	}

	void adjustCamZPosition()
	{
		if(follow.position.z < -4f)
		{
			defaultCamDistance = shortCamDistance;
		}
		else
		{
			defaultCamDistance = farCamDistance;
		}
	}

	void adjustCamMovement()
	{
		// Example: follow x 1.2 gives target x 0.6 after clamping; follow x -0.3 is kept as is.
		targetPosition = new Vector3(follow.position.x*1f, gameCamera.transform.position.y, gameCamera.transform.position.z);

		// Set the boundary for cam movement
		if(targetPosition.x < -maxCamMovement)
		{
			targetPosition = new Vector3(-1f * maxCamMovement, targetPosition.y, targetPosition.z);
		}
		else if(targetPosition.x > maxCamMovement)
		{
			targetPosition = new Vector3(maxCamMovement, targetPosition.y, targetPosition.z);
		}
	}

	void SetupCamType()
	{
		// Case values: camera height, tilt, clip planes, field of view and the high-ball tilt. z
		// is scaled by normalizedValue, so ConvertionValue must run first.
		switch(camType)
		{
			case 1:
				camPosX = 0f;
				camPosY = 6.5f;
				camPosZ = -17f * normalizedValue;
				camRotationX = 21f;
				camNearDistance = 7.5f;
				camFarDistance = 80f;
				camFov = 25f;
				adjustRotationX = 15;
				break;

			case 2:
				camPosX = 0f;
				camPosY = 4.5f;
				camPosZ = -17f * normalizedValue;
				camRotationX = 12f;
				camNearDistance = 7.5f;
				camFarDistance = 80f;
				camFov = 25f;
				adjustRotationX = 8;
				break;

			case 3:
				camPosX = 0f;
				camPosY = 6.5f;
				camPosZ = -14.5f * normalizedValue;
				camRotationX = 26f;
				camNearDistance = 7.5f;
				camFarDistance = 80f;
				camFov = 30f;
				adjustRotationX = 20;
				break;

			case 4:
				camPosX = 0f;
				camPosY = 4.5f;
				camPosZ = -15f * normalizedValue;
				camRotationX = 15f;
				camNearDistance = 7.5f;
				camFarDistance = 80f;
				camFov = 30f;
				adjustRotationX = 10;
				break;
		}

		// Example: camType 1 with normalizedValue 1 places the camera at (0, 6.5, -17) tilted 21
		// degrees; with -1 it goes to z 17.
		gameCamera.transform.position = new Vector3 (camPosX, camPosY, camPosZ);
		gameCamera.transform.eulerAngles = new Vector3 (camRotationX, gameCamera.transform.eulerAngles.y, gameCamera.transform.eulerAngles.z);
		gameCamera.transform.camera.nearClipPlane = camNearDistance;
		gameCamera.transform.camera.farClipPlane = camFarDistance;
		gameCamera.transform.camera.fieldOfView = camFov;
		// Read back from the transform, so the low-ball tilt equals the preset's camRotationX (21
		// for camType 1).
		defaultCamAngle = gameCamera.transform.eulerAngles.x;

	}

	void ConvertionValue()
	{
		// Chooses the side: a character at negative z gets a camera facing +z (yaw 0), otherwise
		// one facing -z (yaw 180) with mirrored z.
		if(follow.position.z < 0f)
		{
			normalizedValue = 1;
			gameCamera.transform.eulerAngles = new Vector3 (gameCamera.transform.eulerAngles.x, 0f, gameCamera.transform.eulerAngles.z);
		}
		else
		{
			normalizedValue = -1;
			gameCamera.transform.eulerAngles = new Vector3 (gameCamera.transform.eulerAngles.x, 180f, gameCamera.transform.eulerAngles.z);
		}
	}

	#region - Close Up CAM

		void InitCloseUpCamera(GameObject target = null){
			// Cameras 1, 2, 6 and 7 use the ConvertPositionOffset result directly as their
			// position, while the split cameras and camera 3 add it to a character's position.
			closeUpCam1.transform.position = cc_CamPos_1;
			closeUpCam2.transform.position = cc_CamPos_2;
			closeUpCam1.transform.position = AnimationAdjustment.instance.ConvertPositionOffset(cc_CamPos_1, cc_Player.transform);
			closeUpCam2.transform.position = AnimationAdjustment.instance.ConvertPositionOffset(cc_CamPos_2, cc_Player.transform);

			Vector3 tempSplitCamPos = AnimationAdjustment.instance.ConvertPositionOffset(cc_SplitCam_Offset, cc_Player.transform);
			closeUpCamSplit1.transform.position = cc_Player.transform.position + tempSplitCamPos;
			tempSplitCamPos = AnimationAdjustment.instance.ConvertPositionOffset(cc_SplitCam_Offset, cc_Opponent.transform);
			closeUpCamSplit2.transform.position = cc_Opponent.transform.position + tempSplitCamPos;

			tempCamPos_3 = AnimationAdjustment.instance.ConvertPositionOffset(cc_CamPos_3, cc_Player.transform);
			
			// Cameras 4 and 5 sit at the fixed point cc_CamPos_4 and only turn to follow in the
			// per-frame update.
			closeUpCam4.transform.position = cc_CamPos_4;
			closeUpCam5.transform.position = cc_CamPos_4;
			closeUpCam6.transform.position = AnimationAdjustment.instance.ConvertPositionOffset(cc_CamPos_6, cc_Player.transform);
			closeUpCam7.transform.position = AnimationAdjustment.instance.ConvertPositionOffset(cc_CamPos_7, cc_Player.transform);

			// Change: If target other than player
			if(target != null){
				// With a target, the target-relative positions replace the player-relative ones
				// set above.
				closeUpCam1.transform.position = AnimationAdjustment.instance.ConvertPositionOffset(cc_CamPos_1, target.transform);
				closeUpCam2.transform.position = AnimationAdjustment.instance.ConvertPositionOffset(cc_CamPos_2, target.transform);
				tempCamPos_3 = AnimationAdjustment.instance.ConvertPositionOffset(cc_CamPos_3, target.transform);
				closeUpCam6.transform.position = AnimationAdjustment.instance.ConvertPositionOffset(cc_CamPos_6, target.transform);
				closeUpCam7.transform.position = AnimationAdjustment.instance.ConvertPositionOffset(cc_CamPos_7, target.transform);
			}
		}

		/// <summary>
		/// Ends every close-up: all close-up objects off, target cleared so aiming falls back to
		/// the player, and main camera rendering restored.
		/// </summary>
		void ResetCloseUpCamera(){
			closeUpCam1.SetActive(false);
			closeUpCam2.SetActive(false);
			closeUpCam3.SetActive(false);
			closeUpCam4.SetActive(false);
			closeUpCam5.SetActive(false);
			closeUpCam6.SetActive(false);
			closeUpCam7.SetActive(false);
			closeUpCamSplit1.SetActive(false);
			closeUpCamSplit2.SetActive(false);

			cc_Target = null;

			ToggleMainCamera(true);
		}

		/// <summary>
		/// Two cuts of 0.75 s each, camera 1 then camera 2, then the shared finish; the main view
		/// returns 1.75 s after start.
		/// </summary>
		IEnumerator CC_TypeOne(){
			InitCloseUpCamera();
			closeUpCam1.SetActive(true);

			yield return new WaitForSeconds(0.75f);

			closeUpCam1.SetActive(false);
			closeUpCam2.SetActive(true);

			yield return new WaitForSeconds(0.75f);

			yield return StartCoroutine("FinishTransition");
		}

		/// <summary>
		/// Both split cameras run together, one aimed at each character, for 1.5 s.
		/// </summary>
		IEnumerator CC_TypeTwo(){
			InitCloseUpCamera();
			closeUpCamSplit1.SetActive(true);
			closeUpCamSplit2.SetActive(true);

			yield return new WaitForSeconds(1.5f);

			yield return StartCoroutine("FinishTransition");
		}

		IEnumerator CC_TypeThree(){
			InitCloseUpCamera();
			closeUpCam3.SetActive(true);

			yield return new WaitForSeconds(1.5f);

			yield return StartCoroutine("FinishTransition");
		}

		/// <summary>
		/// Cameras 4 and 5 share a position: 4 faces the player for 1 s, then 5 faces the opponent
		/// for 1 s.
		/// </summary>
		IEnumerator CC_TypeFour(){
			InitCloseUpCamera();
			closeUpCam4.SetActive(true);

			yield return new WaitForSeconds(1f);

			closeUpCam4.SetActive(false);
			closeUpCam5.SetActive(true);

			yield return new WaitForSeconds(1f);

			yield return StartCoroutine("FinishTransition");
		}

		IEnumerator CC_TypeFive(){
			InitCloseUpCamera();
			closeUpCam7.SetActive(true);

			yield return new WaitForSeconds(1.5f);

			yield return StartCoroutine("FinishTransition");
		}

		/// <summary>
		/// Camera 3 rides beside the player for 1 s, then camera 6 takes over for 1 s.
		/// </summary>
		IEnumerator CC_TypeSix(){
			InitCloseUpCamera();
			closeUpCam3.SetActive(true);

			yield return new WaitForSeconds(1f);

			closeUpCam3.SetActive(false);
			closeUpCam6.SetActive(true);

			yield return new WaitForSeconds(1f);

			yield return StartCoroutine("FinishTransition");
		}

		/// <summary>
		/// Turns on one camera without a timer; callers wait and call FinishTransition. A cam
		/// outside 1 to 7 turns on nothing, leaving only the positions set.
		/// </summary>
		void CC_PlayThisCamera(int cam, GameObject target = null){
			cc_Target = target;
			InitCloseUpCamera(target);

			switch(cam){
				case 1:
					closeUpCam1.SetActive(true);
				break;

				case 2:
					closeUpCam2.SetActive(true);
				break;

				case 3:
					closeUpCam3.SetActive(true);
				break;

				case 4:
					closeUpCam4.SetActive(true);
				break;

				case 5:
					closeUpCam5.SetActive(true);
				break;

				case 6:
					closeUpCam6.SetActive(true);
				break;

				case 7:
					closeUpCam7.SetActive(true);
				break;
			}
		}

	#endregion

	#region - SuperShot Scene 1
		/// <summary>
		/// Started by name in ShowSupershotCam so HideSupershotCam can stop it by name.
		/// </summary>
		IEnumerator StartSuperShotCam(GameObject target)
		{
			yield return StartCoroutine("SS_CamScene", target );
		}

		IEnumerator SS_CamScene(GameObject target)
		{
			initPosForSS = AnimationAdjustment.instance.ConvertPositionOffset(ss_CamPos_2, target.transform);

			// The converted offset is added to the target's world position, so each cut is
			// relative to where the target stands now.
			supershotCamera.transform.position = initPosForSS + target.transform.position;
			// With factor 3 the orbit in CheckingForSuperShotCameraFunction turns fastest during
			// the first cut.
			ssCamMs = 3;

			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.5f));

			initPosForSS = AnimationAdjustment.instance.ConvertPositionOffset(ss_CamPos_1, target.transform);

			supershotCamera.transform.position = initPosForSS + target.transform.position;
			ssCamMs = 1;

			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.5f));

			initPosForSS = AnimationAdjustment.instance.ConvertPositionOffset(ss_CamPos_3, target.transform);

			supershotCamera.transform.position = initPosForSS + target.transform.position;
			ssCamMs = 0;

			// Final cut gets a fixed angle by side of the field; at z exactly 0 neither branch
			// runs and the last rotation is kept.
			if(ssLookTarget.transform.position.z < 0)
			{
				// 25, 315, 0
				supershotCamera.transform.eulerAngles = new Vector3(25, 315, 0);
			}
			else if(ssLookTarget.transform.position.z > 0)
			{
				// 25, 135
				supershotCamera.transform.eulerAngles = new Vector3(25, 135, 0);
			}

			// Clearing the target stops the per-frame LookAt and orbit, so the fixed angle above
			// holds for the last half second.
			ssLookTarget = null;

			yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.5f));
		}
	#endregion

	public void ShakeCamera()
	{
		// Needs the CameraShake component fetched in Start.
		cameraShakeScript.Shake();
	}

	/// <summary>
	/// Shows the logo for 1.2 s, waits 0.5 s more, then raises OnLogoTransitionComplete, 1.7 s
	/// after start.
	/// </summary>
	IEnumerator PlayLogo()
	{
		transitionLogo.SetActive(true);

		yield return new WaitForSeconds(1.2f);

		transitionLogo.SetActive(false);

		yield return new WaitForSeconds(0.5f);

		if (OnLogoTransitionComplete != null)
		{
			OnLogoTransitionComplete();
		}
	}

	/// <summary>
	/// The logo coroutine is started without waiting, so the close-ups are reset 0.25 s after the
	/// logo appears and it covers the cut back to the main view.
	/// </summary>
	IEnumerator FinishTransition(){
		StartCoroutine(PlayLogo());
		yield return new WaitForSeconds(0.25f);
		ResetCloseUpCamera();
	}

	IEnumerator VigInEffect(int type)
	{
		float currentValue = 0;
		float timeCountPerFrame = 60f;
		float valueToFinish = 18f;
		
		float tempIntensity;
		float tempBlurredCorners;
		float tempBlurDistance;
		float tempChromaticAberration;

		switch(type)
		{
			case 1:
				// Each step adds one eighteenth of the full value; with type 1 intensity rises by
				// 3/18, about 0.167, per unit of progress.
				tempIntensity = sm_vIntensity/valueToFinish;
				tempBlurredCorners = sm_vBlurredCorners/valueToFinish;
				tempBlurDistance = sm_vBlurDistance/valueToFinish;
				tempChromaticAberration = sm_vChromaticAberration/valueToFinish;
			break;

			case 2:
				tempIntensity = ss_vIntensity/valueToFinish;
				tempBlurredCorners = ss_vBlurredCorners/valueToFinish;
				tempBlurDistance = ss_vBlurDistance/valueToFinish;
				tempChromaticAberration = ss_vChromaticAberration/valueToFinish;
			break;

			default:
				tempIntensity = ss_vIntensity/valueToFinish;
				tempBlurredCorners = ss_vBlurredCorners/valueToFinish;
				tempBlurDistance = ss_vBlurDistance/valueToFinish;
				tempChromaticAberration = ss_vChromaticAberration/valueToFinish;
			break;
		}
		
		// Progress grows by SetFixedIncrementValue(1f) each unpaused frame until it reaches 18;
		// while Time.timeScale is 0 the frame is skipped but the loop keeps waiting.
		while(currentValue < valueToFinish)
		{
			if(Time.timeScale != 0)
			{
				currentValue += FpsDisplay.instance.SetFixedIncrementValue(1f);
				// Values are added to what the effect already holds, so starting from zero ends at
				// the sm_ or ss_ set.
				v.intensity += tempIntensity;
				v.blur += tempBlurredCorners;
				v.blurDistance += tempBlurDistance;
				v.chromaticAberration += tempChromaticAberration;
			}
			yield return null;
		}
	}

	IEnumerator VigOutEffect(int type)
	{
		// Stops a running fade-in so it cannot keep adding while this one subtracts.
		StopCoroutine("VigInEffect");

		float currentValue = 0;
		float timeCountPerFrame = 60f;
		float valueToFinish = 18f;

		// Steps are taken from the current values, so the fade-out starts from wherever a fade-in
		// stopped.
		float tempIntensity = v.intensity/valueToFinish;
		float tempBlurredCorners = v.blur/valueToFinish;
		float tempBlurDistance = v.blurDistance/valueToFinish;
		float tempChromaticAberration = v.chromaticAberration/valueToFinish;
		
		while(currentValue < valueToFinish)
		{
			if(Time.timeScale != 0)
			{
				currentValue += FpsDisplay.instance.SetFixedIncrementValue(1f);
				v.intensity -= tempIntensity;
				v.blur -= tempBlurredCorners;
				v.blurDistance -= tempBlurDistance;
				v.chromaticAberration -= tempChromaticAberration;
			}
			yield return null;
		}

		// Forces exact zero after the loop, clearing any remainder left by the stepped
		// subtraction.
		v.intensity = 0;
		v.blur = 0;
		v.blurDistance = 0;
		v.chromaticAberration = 0;
	}

	

	void CheckingForGameCameraFunction()
	{
		if(follow != null && gameCamera.activeSelf) 
		{
			adjustCamXRotation();
			
			// Adjustment for camera movement
			adjustCamMovement();

			// Eases a share of the gap each frame; with smooth 2 and a 0.016 s frame, about 3.2%
			// of the distance to targetPosition.
			gameCamera.transform.position =  Vector3.Lerp(gameCamera.transform.position, targetPosition, smooth * Time.deltaTime); 
			rotationAdjustment = new Vector3(xRotation, gameCamera.transform.eulerAngles.y, gameCamera.transform.eulerAngles.z);
			// Tilt eases at half the position rate toward the low- or high-ball angle chosen by
			// adjustCamXRotation.
			gameCamera.transform.eulerAngles =  Vector3.Lerp(gameCamera.transform.eulerAngles, rotationAdjustment, (smooth/2f) * Time.deltaTime);
		}
	}

	void CheckingForSuperShotCameraFunction()
	{
		if(isSuperShot && Time.timeScale != 0 && ssLookTarget != null)
		{
			// Aim point is 1.4 above the target's feet.
			ssLookCenterPoint = new Vector3(ssLookTarget.transform.position.x, ssLookTarget.transform.position.y + 1.4f, ssLookTarget.transform.position.z);
			supershotCamera.transform.LookAt(ssLookCenterPoint);
       		// Turns by 60 divided by GetCurrentFPS times ssCamMs each frame; at 60 fps and factor
       		// 3 that is 3 degrees a frame.
       		supershotCamera.transform.RotateAround(ssLookCenterPoint, Vector3.up, 60f /FpsDisplay.instance.GetCurrentFPS() * ssCamMs) ;
			
		}
	}

	void CheckingForCloseUpCameraFunction(){
		
		if(closeUpCam1.activeSelf){
			if(cc_Target != null){
				// Aim height stays at the offset's y so the camera does not tip up or down while
				// turning.
				closeUpCam1.transform.LookAt(new Vector3(cc_Target.transform.position.x, cc_CamPos_1.y, cc_Target.transform.position.z));
			}else{
				closeUpCam1.transform.LookAt(new Vector3(cc_Player.transform.position.x, cc_CamPos_1.y, cc_Player.transform.position.z));
			}
		}
		
		if(closeUpCam2.activeSelf){
			
			if(cc_Target != null){
				closeUpCam2.transform.LookAt(new Vector3(cc_Target.transform.position.x, 1.4f, cc_Target.transform.position.z));
			}else{
				closeUpCam2.transform.LookAt(new Vector3(cc_Player.transform.position.x, 1.4f, cc_Player.transform.position.z));
			}

			// Camera 2 sinks 0.8 units per second while above 1.4, giving a slow drop toward the
			// aim height; the last step can go just below it.
			if(closeUpCam2.transform.position.y > 1.4f){
				closeUpCam2.transform.position = new Vector3(closeUpCam2.transform.position.x, closeUpCam2.transform.position.y - 0.8f * Time.deltaTime, closeUpCam2.transform.position.z);
			}
		} 
		
		if(closeUpCamSplit1.activeSelf){
			closeUpCamSplit1.transform.LookAt(new Vector3(cc_Player.transform.position.x, cc_Player.transform.position.y + 1.2f, cc_Player.transform.position.z));
		}
		
		if(closeUpCamSplit2.activeSelf){
			closeUpCamSplit2.transform.LookAt(new Vector3(cc_Opponent.transform.position.x, cc_Opponent.transform.position.y + 1.2f, cc_Opponent.transform.position.z));
		}

		if(closeUpCam3.activeSelf){
			if(cc_Target != null){
				// Yaw 300 or 120 by field side; position is reset every frame so the camera moves
				// with the character.
				if(cc_Target.transform.position.z < 0){
					closeUpCam3.transform.eulerAngles = new Vector3(0, 300, 0);
				}else{
					closeUpCam3.transform.eulerAngles = new Vector3(0, 120, 0);
				}
				closeUpCam3.transform.position = cc_Target.transform.position + tempCamPos_3;
			}else{
				if(cc_Player.transform.position.z < 0){
					closeUpCam3.transform.eulerAngles = new Vector3(0, 300, 0);
				}else{
					closeUpCam3.transform.eulerAngles = new Vector3(0, 120, 0);
				}
				closeUpCam3.transform.position = cc_Player.transform.position + tempCamPos_3;
			}
			
		}
		
		if(closeUpCam4.activeSelf){
			if(cc_Target != null){
				closeUpCam4.transform.LookAt(new Vector3(cc_Target.transform.position.x, cc_CamPos_4.y, cc_Target.transform.position.z));
			}else{
				closeUpCam4.transform.LookAt(new Vector3(cc_Player.transform.position.x, cc_CamPos_4.y, cc_Player.transform.position.z));
			}
		}
		
		if(closeUpCam5.activeSelf){
			if(cc_Target != null){
				closeUpCam5.transform.LookAt(new Vector3(cc_Target.transform.position.x, cc_CamPos_4.y, cc_Target.transform.position.z));
			}else{
				// Without a target camera 5 faces the opponent, unlike the others, which fall back
				// to the player.
				closeUpCam5.transform.LookAt(new Vector3(cc_Opponent.transform.position.x, cc_CamPos_4.y, cc_Opponent.transform.position.z));
			}
		}
		
		if(closeUpCam6.activeSelf){
			if(cc_Target != null){
				closeUpCam6.transform.LookAt(new Vector3(cc_Target.transform.position.x, cc_CamPos_6.y, cc_Target.transform.position.z));
			}else{
				closeUpCam6.transform.LookAt(new Vector3(cc_Player.transform.position.x, cc_CamPos_6.y, cc_Player.transform.position.z));
			}
		}
		
		if(closeUpCam7.activeSelf){
			if(cc_Target != null){
				closeUpCam7.transform.LookAt(new Vector3(cc_Target.transform.position.x, 1.4f, cc_Target.transform.position.z));
			}else{
				closeUpCam7.transform.LookAt(new Vector3(cc_Player.transform.position.x, 1.4f, cc_Player.transform.position.z));
			}
		}
	}

	public void SetTarget(GameObject t)
	{
		// t.transform is read before the null check, so t itself must not be null.
		follow = t.transform;

		if(follow != null)
		{
			ConvertionValue();
		}
		
		// Must follow ConvertionValue, which sets normalizedValue and yaw used by the presets.
		SetupCamType();
		
		// Example: camera at z -17 and character at z -3 give 14, so shortCamDistance is 15.5 and
		// farCamDistance 14.
		defaultCamDistance =  Mathf.Abs(gameCamera.transform.position.z - follow.position.z);
		shortCamDistance = defaultCamDistance + 1.5f;
		farCamDistance = defaultCamDistance;
	}

	public void SetBallTarget(GameObject b)
	{
		ballObject = b;
	}

	public void EnableGameCamera(bool _value)
	{
		gameCamera.SetActive(_value);
	}

	public void ShowSupershotCam(GameObject target)
	{
		isSuperShot = true;
		ssLookTarget = target;
		supershotCamera.SetActive(true);
		ToggleMainCamera(false);
		// Main camera rendering is turned off only after the super-shot camera is on, so one
		// camera always renders.
		StartCoroutine("StartSuperShotCam", target);
	}

	public void HideSupershotCam()
	{
		StopCoroutine("StartSuperShotCam");
		StopCoroutine("SS_CamScene");
		isSuperShot = false;
		supershotCamera.SetActive(false);
		ToggleMainCamera(true);
	}

	/// <summary>
	/// Must be called before any close-up: InitCloseUpCamera and the per-frame aiming read
	/// cc_Player and cc_Opponent.
	/// </summary>
	public void SetupCloseUpCamera(GameObject playerCharacter, GameObject opponentCharacter)
	{
		cc_Player = playerCharacter;
		cc_Opponent = opponentCharacter;

		ccLookCenterPoint_player = new Vector3(playerCharacter.transform.position.x, cc_CamPos_1.y, playerCharacter.transform.position.z);
	}

	/// <summary>
	/// Chooses by arguments: neither given plays a random scripted scene, a target plays one camera
	/// on it, and a cam alone plays that camera on the player. The main camera is turned back on by
	/// FinishTransition.
	/// </summary>
	public IEnumerator PlayCloseUpCam(GameObject target = null, int cam = 0){
		ToggleMainCamera(false);
		if(target == null && cam == 0){
			yield return StartCoroutine(CC_PlayRandomScene());
		}

		if(target != null){
			yield return StartCoroutine(CC_PlaySpecifiedCamToTarget(target, cam));
		}

		if(target == null && cam != 0){
			yield return StartCoroutine(CC_PlaySpecifiedCam(cam));
		}
	}

	public IEnumerator CC_PlayRandomScene()
	{
		// Integer Random.Range excludes its upper bound, so this picks scenes 1 to 6.
		int randCloseupShot = Random.Range(1, 7);

		switch(randCloseupShot)
		{
			case 1:
				yield return StartCoroutine(CC_TypeOne());
			break;

			case 2:
				yield return StartCoroutine(CC_TypeTwo());
			break;

			
			case 3:
				yield return StartCoroutine(CC_TypeThree());
			break;

			case 4:
				yield return StartCoroutine(CC_TypeFour());
			break;

			case 5:
				yield return StartCoroutine(CC_TypeFive());
			break;
			
			case 6:
				yield return StartCoroutine(CC_TypeSix());
			break;

			default:
				Debug.Log("Error in searching close up camera shot");
			break;
		}
	}

	public IEnumerator CC_PlaySpecifiedCam(int cam = 0)
	{

		if(cam == 0){
			// Picks a camera from 1 to 7 when none is given.
			cam = Random.Range(1, 8);			
		}

		CC_PlayThisCamera(cam);
		yield return new WaitForSeconds(1.5f);
		yield return StartCoroutine(FinishTransition());
	}

	public IEnumerator CC_PlaySpecifiedCamToTarget(GameObject target = null, int cam = 0)
	{

		if(cam == 0){
			cam = Random.Range(1, 8);			
		}

		// Holds the chosen camera 1.5 s before the shared finish with the logo.
		CC_PlayThisCamera(cam, target);
		yield return new WaitForSeconds(1.5f);
		yield return StartCoroutine(FinishTransition());
	}

	public void OnBurst(int type)
	{
		// Stops a fade-in or fade-out already running before starting again, so two fades never
		// change the values at once.
		StopCoroutine("VigInEffect");
		StopCoroutine("VigOutEffect");
		StartCoroutine("VigInEffect", type);
	}

	public void OffBurst(int type)
	{
		// Restarts the fade-out by name, so only one fade-out runs at a time.
		StopCoroutine("VigOutEffect");
		StartCoroutine("VigOutEffect", type);
	}

}
