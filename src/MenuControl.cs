/*
 * Runs a menu scene by polling once per frame. Button handlers elsewhere set the public static
 * "pressed" flags. Update checks each flag, plays TweenAlpha fades between UI sections, sets
 * menuMode and clears the flag. menuMode picks the camera anchor the camera eases toward each
 * frame. Settings such as sound, control scheme, quality level, player name and language are read
 * from PlayerPrefs in Start and written back when toggled. The play-mode buttons end in the
 * LoadLevel coroutine, which waits, advances an ad counter in PlayerPrefs and loads a scene.
 */
using UnityEngine;
using System.Collections;

public class MenuControl : MonoBehaviour {
	
	public GameObject cam;
	public GameObject camPos1; //main menu cam pos
	public GameObject camPos2; // garage cam;
	public GameObject camPos3; // settings cam;
	public GameObject camPos4; // start cam;
	
	public GameObject nameSection;
	public GameObject mainMenuSection;
	public GameObject garageSection;
	public GameObject settingsSection;
	public GameObject storeSection;
	public GameObject startSection;
	public GameObject topBar;
	
	public GameObject blackBG;
	public GameObject loadingBG;
	
	public GameObject audioObject;
		
	public UIInput inputName;
	public UIInput inputNameSettings;

	
	public UILabel lblBarName;
	public UILabel lblGraphic;
	public UILabel lblSound;
	public UILabel lblFace;
	public UILabel lblTwit;
	public UILabel lblLevel;
	public UILabel lblControl;
	
	
	public float camMoveSpeed = 3f;
	public float camRotateSpeed = 1f;
	/// <summary>
	/// Static, so other scripts can read and set it. Start resets it to 0 and Update reads it every
	/// frame to choose the camera target.
	/// </summary>
	public static int menuMode = 0; // 0 main menu, 1 garage , 2 settings, 3 start game
	
	/// <summary>
	/// Each flag is a one-shot request: a button handler sets it, and Update handles it and resets
	/// it to false. If several are set in one frame, they are handled in the order of the checks in
	/// Update.
	/// </summary>
	public static bool nameGoPressed = false;
	public static bool menuFromGaragePressed = false;
	public static bool garagePressed = false;
	public static bool storePressed = false;
	public static bool backFromStorePressed = false;
	public static bool backFromSettingsPressed = false;
	public static bool settingsPressed = false;
	public static bool startPressed = false;
	public static bool backFromStart = false;
	public static bool multiplayerPressed = false;
	public static bool graphicPressed =false;
	public static bool soundPressed = false;
	public static bool storeFromGarage = false;
	public static bool freeRidePressed = false;
	public static bool hillClimbPressed = false;
	public static bool controlPressed = false;
	public static bool quickPlayPressed = false;

	public UIPopupList languageList;
	public UILabel lblLanguageSelected;
	private GameObject trFlag;


	void OnLevelWasLoaded(){}

	/// <summary>
	/// Registered on languageList.onChange in Start. It maps the shown popup value to a language
	/// key stored under "assetString", shows the value in lblLanguageSelected and sets
	/// MainMenuLanguageControl.runAgain. A value that matches no branch leaves "assetString"
	/// unchanged but still updates the label.
	/// </summary>
	void ChangeLanguage() {
		Debug.Log ("Selection: "+UIPopupList.current.value);
		if (UIPopupList.current.value == "ENGLISH") {
			PlayerPrefs.SetString ("assetString", "English");
		} else if (UIPopupList.current.value == "TURKCE") {
			// Only the Turkish choice touches trFlag, which Start looked up by name.
			trFlag.SetActive(true);
			PlayerPrefs.SetString ("assetString", "Turkish");
		} else if (UIPopupList.current.value == "FRANCAIS") {
			PlayerPrefs.SetString ("assetString", "French");
		} else if (UIPopupList.current.value == "العربية\u0003\u0003") {
			PlayerPrefs.SetString ("assetString", "Arabic");
		} else if (UIPopupList.current.value == "ESPAÑOL") {
			PlayerPrefs.SetString ("assetString", "Spanish");
		} else if (UIPopupList.current.value == "РУССКИЙ") {
			PlayerPrefs.SetString ("assetString", "Russian");
		} else if (UIPopupList.current.value == "中文") {
			PlayerPrefs.SetString ("assetString", "Chinese");
		} else if (UIPopupList.current.value == "DEUTSCHE") {
			PlayerPrefs.SetString ("assetString", "German");
		} else if (UIPopupList.current.value == "日本語") {
			PlayerPrefs.SetString ("assetString", "Japanese");

		}

		lblLanguageSelected.text = UIPopupList.current.value; 
		MainMenuLanguageControl.runAgain = true;

	}
	void Start () {

		// GameObject.Find returns only active objects, so trFlag is found only if it is active
		// when the scene starts.
		trFlag = GameObject.Find ("trFlag");
		// On iPad the top bar's slide-in tween targets y = 595.
		if(SingletonControl.isIpad){
			topBar.GetComponent<TweenPosition>().to = new Vector3(0,595f,0);
		}

		EventDelegate.Add (languageList.onChange, ChangeLanguage);
		lblLanguageSelected.text = PlayerPrefs.GetString ("assetString");

		lblLevel.text = ""+PlayerPrefs.GetInt("playerLevel");

		// A stored SkipToGarage of 1 raises nameGoPressed and garagePressed, so the first Update
		// skips the name screen and opens the garage. The key is reset so this happens only once.
		if(PlayerPrefs.GetInt("SkipToGarage") == 1){
			nameGoPressed = true;
			garagePressed=true;
			PlayerPrefs.SetInt("SkipToGarage",0);
		
		}

		// "sound" uses 0 for on and 1 for off, while useAccelerometer, fb and twit use 1 for the
		// active choice.
		if(PlayerPrefs.GetInt("sound") == 0){
			lblSound.text = "On";
		}else{
			lblSound.text = "Off";
		}

		if(PlayerPrefs.GetInt("useAccelerometer") == 1){
			lblControl.text = "Accelerometer"; 
		}else{
			lblControl.text = "Buttons"; 
		}

		if(PlayerPrefs.GetInt("fb") == 1){
			lblFace.text = "Like";
		}

		if(PlayerPrefs.GetInt("twit") == 1){
			lblTwit.text = "Share";
		}

		// On first launch (isFirstTime unset reads as 0), quality defaults to 3 ("ultra") and the
		// flag is stored. Later launches refill the name field instead.
		if(PlayerPrefs.GetInt("isFirstTime") == 0){
		
			
			selectedGraphic = 3;
			PlayerPrefs.SetInt("graphic",selectedGraphic);
			PlayerPrefs.SetInt("isFirstTime",1);

		}else{
			inputName.value = PlayerPrefs.GetString("playerName");
		}
		
	
		Application.targetFrameRate = 60;
		menuMode = 0;
		// Rereading after the first-run branch means both paths apply the stored level. The second
		// argument to SetQualityLevel also applies expensive changes.
		selectedGraphic = PlayerPrefs.GetInt("graphic");
		QualitySettings.SetQualityLevel(selectedGraphic,true);

		// The labels assume quality levels 0 to 3. A stored value outside that range leaves the
		// label text unchanged.
		if(selectedGraphic == 3){
			lblGraphic.text = "ultra";
		}else if(selectedGraphic == 2){
			lblGraphic.text = "high";
		}else if(selectedGraphic == 1){
			lblGraphic.text = "mid";
		}else if(selectedGraphic == 0){
			lblGraphic.text = "low";
		}
		
	}
	
	/// <summary>
	/// Current quality index, shared by Start and the graphic toggle in Update.
	/// </summary>
	private int selectedGraphic;
	void Update () {


		if(menuMode == 0){
		
			// Lerp with t = deltaTime * speed covers a fixed fraction of the remaining gap each
			// frame, so the camera eases in. At 60 fps and camMoveSpeed 3, t is 0.05, closing 5%
			// of the gap per frame.
			cam.transform.position = Vector3.Lerp (cam.transform.position, camPos1.transform.position, Time.deltaTime * camMoveSpeed);
			cam.transform.rotation = Quaternion.Lerp (cam.transform.rotation,camPos1.transform.rotation, Time.deltaTime *camRotateSpeed);

			// With sound on, the music on SingletonObject fades up at 0.25 per second until it
			// reaches 0.35 in the main menu.
			if(PlayerPrefs.GetInt("sound") == 0){
				if(GameObject.Find("SingletonObject").GetComponent<AudioSource>().volume < 0.35f)
					GameObject.Find("SingletonObject").GetComponent<AudioSource>().volume += Time.deltaTime * 0.25f; 
			}

		}else if(menuMode == 1){

			// In the garage the same music fades down at 0.25 per second until it reaches 0.15.
			if(PlayerPrefs.GetInt("sound") == 0){
				if(GameObject.Find("SingletonObject").GetComponent<AudioSource>().volume > 0.15f)
					GameObject.Find("SingletonObject").GetComponent<AudioSource>().volume -= Time.deltaTime * 0.25f; 
			}

			cam.transform.position = Vector3.Lerp (cam.transform.position, camPos2.transform.position, Time.deltaTime * camMoveSpeed);
			cam.transform.rotation = Quaternion.Lerp (cam.transform.rotation,camPos2.transform.rotation, Time.deltaTime *camRotateSpeed);
		}else if(menuMode == 2){
			cam.transform.position = Vector3.Lerp (cam.transform.position, camPos3.transform.position, Time.deltaTime * camMoveSpeed);
			cam.transform.rotation = Quaternion.Lerp (cam.transform.rotation,camPos3.transform.rotation, Time.deltaTime *camRotateSpeed);
			
		}else if(menuMode == 3){
			cam.transform.position = Vector3.Lerp (cam.transform.position, camPos4.transform.position, Time.deltaTime * camMoveSpeed);
			cam.transform.rotation = Quaternion.Lerp (cam.transform.rotation,camPos4.transform.rotation, Time.deltaTime *camRotateSpeed);
		}

		if(nameGoPressed){

			// An empty name becomes "NoName" plus a number from 10 to 999, since integer
			// Random.Range excludes its upper bound. The name is saved, shown in the top bar and
			// copied into the settings name field.
			if(inputName.value.Length <= 0){
				PlayerPrefs.SetString("playerName","NoName"+Random.Range(10,1000));
				lblBarName.text = PlayerPrefs.GetString("playerName");
				inputNameSettings.value = PlayerPrefs.GetString("playerName");
			}else{
				PlayerPrefs.SetString("playerName",""+inputName.value);
				lblBarName.text = PlayerPrefs.GetString("playerName");
				inputNameSettings.value = PlayerPrefs.GetString("playerName");
			}

			
			// Throughout Update, the section being left gets PlayForward and the section being
			// shown gets PlayReverse.
			nameSection.GetComponent<TweenAlpha>().PlayForward();
			mainMenuSection.GetComponent<TweenAlpha>().PlayReverse();
			topBar.GetComponent<TweenPosition>().PlayForward();
			nameGoPressed = false;
		}

		// garage back button pressed
		if(menuFromGaragePressed){
			menuMode = 0;
			// blackBG is turned on when returning to the main menu or opening the store. It is
			// turned off for the garage, settings and start views.
			blackBG.SetActive(true);
			garageSection.GetComponent<TweenAlpha>().PlayForward();
			mainMenuSection.GetComponent<TweenAlpha>().PlayReverse();
			menuFromGaragePressed = false;
		}

		// main menu garage button pressed
		if(garagePressed){
			menuMode = 1;
			blackBG.SetActive(false);
			garageSection.GetComponent<TweenAlpha>().PlayReverse();
			mainMenuSection.GetComponent<TweenAlpha>().PlayForward();
			garagePressed = false;
		}
		// main menu quick play button pressed
		if(quickPlayPressed){
			// Quick play reuses the free-ride path: it raises freeRidePressed, which the check
			// further down handles in this same frame.
			print("QUICK PLAY");
			freeRidePressed = true;
			quickPlayPressed = false;
		}


		// main menu store button pressed
		if(storePressed){
			menuMode = 0;
			blackBG.SetActive(true);
			storeSection.GetComponent<TweenAlpha>().PlayReverse();
			mainMenuSection.GetComponent<TweenAlpha>().PlayForward();
			storePressed = false;
		}

		// from garage store pressed
		if(storeFromGarage){
			// Opening the store from the garage sets menuMode to 0, so the camera moves to the
			// main-menu anchor.
			menuMode = 0;
			blackBG.SetActive(true);
			storeSection.GetComponent<TweenAlpha>().PlayReverse();
			garageSection.GetComponent<TweenAlpha>().PlayForward();
			storeFromGarage = false;
		}
		
		
		// store back button pressed
		if(backFromStorePressed){
			menuMode = 0;
			storeSection.GetComponent<TweenAlpha>().PlayForward();
			mainMenuSection.GetComponent<TweenAlpha>().PlayReverse();
			backFromStorePressed = false;
		}
		
		
		// main settings button back button pressed
		if(backFromSettingsPressed){
			menuMode = 0;
			blackBG.SetActive(true);
			settingsSection.GetComponent<TweenAlpha>().PlayForward();
			mainMenuSection.GetComponent<TweenAlpha>().PlayReverse();


			if(inputNameSettings.value.Length <= 0){
				PlayerPrefs.SetString("playerName","NoName"+Random.Range(10,1000));
				PlayerPrefs.SetString("playerName",""+inputName.value);
				lblBarName.text = PlayerPrefs.GetString("playerName");
				inputNameSettings.value = PlayerPrefs.GetString("playerName");
			}else{
				PlayerPrefs.SetString("playerName",""+inputNameSettings.value);
				lblBarName.text = PlayerPrefs.GetString("playerName");
			}
			
			backFromSettingsPressed = false;
		}
		// main menu settings button pressed
		if(settingsPressed){
			menuMode =2;
			blackBG.SetActive(false);
			settingsSection.GetComponent<TweenAlpha>().PlayReverse();
			mainMenuSection.GetComponent<TweenAlpha>().PlayForward();
			settingsPressed = false;
		}
		
		
		// garage start button pressed
		if(startPressed){
			// The start view moves the camera to camPos4 and fades out the garage section.
			menuMode = 3;
			blackBG.SetActive(false);
			garageSection.GetComponent<TweenAlpha>().PlayForward();
			startSection.GetComponent<TweenAlpha>().PlayReverse();
			startPressed = false;
		}
		
		// main menu back from star pressed
		if(backFromStart){
			// Going back from the start view returns to garage mode (1), not to the main menu.
			menuMode = 1;
			garageSection.GetComponent<TweenAlpha>().PlayReverse();
			startSection.GetComponent<TweenAlpha>().PlayForward();
			backFromStart = false;
		}

		// on start a multiplayer mode button pressed
		if(multiplayerPressed){
			// Each play mode shows the loading screen first. LoadLevel then waits 3 seconds plus 1
			// more, about 4 seconds in total, before switching scene.
			loadingBG.SetActive(true);
			StartCoroutine(LoadLevel("MultiMap1",3f));
			multiplayerPressed = false;
		}

		// on start a free ride mode button pressed
		if(freeRidePressed){
			loadingBG.SetActive(true);
			StartCoroutine(LoadLevel("DayTime",3f));
			freeRidePressed = false;
		}

		// on start a hill climb mode button pressed
		if(hillClimbPressed){
			loadingBG.SetActive(true);
			StartCoroutine(LoadLevel("HillClimb",3f));
			hillClimbPressed = false;
		}
		
		
		if(graphicPressed){
			// Cycles 0, 1, 2, 3 and then wraps to 0, so one press from "ultra" gives "low".
			selectedGraphic ++;
			if(selectedGraphic >3){
				selectedGraphic = 0;
			}


			QualitySettings.SetQualityLevel(selectedGraphic,true);

			if(selectedGraphic == 3){
				lblGraphic.text = "ultra";
			}else if(selectedGraphic == 2){
				lblGraphic.text = "high";
			}else if(selectedGraphic == 1){
				lblGraphic.text = "mid";
			}else if(selectedGraphic == 0){
				lblGraphic.text = "low";
			}
			
			
			PlayerPrefs.SetInt("graphic",selectedGraphic);
			
			graphicPressed = false;
		}
		
		
		
		if(soundPressed){
			
			// Toggling enables or disables the AudioSource itself and flips the stored value. The
			// volume fades in modes 0 and 1 run only while the value reads 0.
			if(PlayerPrefs.GetInt("sound") == 0){
				GameObject.Find("SingletonObject").GetComponent<AudioSource>().enabled = false;
				lblSound.text = "Off";
				PlayerPrefs.SetInt("sound",1);
			}else{
				
				GameObject.Find("SingletonObject").GetComponent<AudioSource>().enabled = true;
				lblSound.text = "On";
				PlayerPrefs.SetInt("sound",0);
			}
			
			soundPressed = false;
		}


		if(controlPressed){
			
			// Flips the stored control scheme between 1 (accelerometer) and 0 (buttons), and the
			// label shows the new choice.
			if(PlayerPrefs.GetInt("useAccelerometer") == 1){
				lblControl.text = "Buttons";
				PlayerPrefs.SetInt("useAccelerometer",0);
			}else{
				lblControl.text = "Accelerometer"; 
				PlayerPrefs.SetInt("useAccelerometer",1);
			}
			
			controlPressed = false;
		}
	}







	/// <summary>
	/// Coroutine started from Update. It runs across frames while Update keeps running.
	/// </summary>
	IEnumerator LoadLevel(string levelName, float timer) {
		yield return new WaitForSeconds (timer);


		// Unless noAds is set, adKind steps 0→1→2→3→0 on each call and sets
		// SingletonControl.showAdmobAd on 0 and 2, so an ad is requested on every second load.
		// Values outside 0–3 match no branch and are left unchanged.
		if(PlayerPrefs.GetInt("noAds") == 0){
			if(PlayerPrefs.GetInt("adKind") == 0){
				SingletonControl.showAdmobAd = true;
				PlayerPrefs.SetInt("adKind",1);

			}else if(PlayerPrefs.GetInt("adKind") == 1){
				PlayerPrefs.SetInt("adKind",2);

			}else if(PlayerPrefs.GetInt("adKind") == 2){
				SingletonControl.showAdmobAd = true;
				PlayerPrefs.SetInt("adKind",3);

			}else if(PlayerPrefs.GetInt("adKind") == 3){
				PlayerPrefs.SetInt("adKind",0);
			}
		}

		// The extra second comes after the ad flag is set and before the scene is replaced.
		yield return new WaitForSeconds (1f);
		Application.LoadLevel (levelName);
	}
}
