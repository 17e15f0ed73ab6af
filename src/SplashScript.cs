/*
 * Runs the splash scene and then routes the player to the next scene. Start sets up analytics and
 * player data, begins loading the language, and reads a one-shot skip flag. Update works through
 * frame-timed countdowns: an extra 4 second wait on iPhone, then it shows the drone, launches the
 * rocket once, and starts the version check once. CheckVersionAndLoad and SkipIntroSplash choose
 * what comes next: the error screen, the update screen, the account chooser, the menu, or a
 * tutorial scene picked by registration and TutorialState. OnAccountClicked writes a preset
 * profile and loads the chosen scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class SplashScript : MonoBehaviour {
	/// <summary>
	/// Extra start-up delay in seconds, set to 4 on iPhone in Start; Update does nothing else until
	/// this has counted down to zero.
	/// </summary>
	private float iOSSucksxTime;
	public GameObject drone;
	public RocketScript rocketPrefab;
	public Transform target;
	public Transform startPosition;
	/// <summary>
	/// Both countdowns start after the iPhone delay and run side by side, so on other platforms the
	/// rocket fires at about 2.1 s and the version check starts at about 5.5 s.
	/// </summary>
	private float waitingTime = 5.5f;
	private float rocketTime = 2.1f;
	public GameObject splashScreen;
	public GameObject splashScreeniPad;
	public GameObject updateScreen;
	public GameObject errorScreen;
	public GameObject chooseAccountScreen;
	public InputField inputName;

	/// <summary>
	/// Makes sure Update starts CheckVersionAndLoad only once.
	/// </summary>
	bool sendVersionCheck;
	bool skipIntro;

	void Start () 
	{
		Screen.fullScreen = true;

		if (PlayerData.useMixpanel && string.IsNullOrEmpty(Mixpanel.Token))
		{
			Mixpanel.EnableLogging = false;
			Mixpanel.Token = "YOUR_MIXPANEL_TOKEN";
			Mixpanel.Active = true;
			Mixpanel.SuperProperties.Add ("platform", Application.platform.ToString());
			Mixpanel.SendEvent("Game Started");
			Mixpanel.SetProfileADD("Launches", 1);
			Mixpanel.SetProfileCustomParam("Overall Play Time", PlayerData.OverAllPlayTime); 
			Mixpanel.SetProfileCustomParam("Device Platform", Application.platform.ToString()); 
			Mixpanel.InitPushNotifications();
		}
		PlayerData.CheckPlayerPrefs ();
		PlayerData.SetDailyGreenBoxCounter ();

		if (PlayerData.IsRegistered) {
			PlayerData.LaunchCount++;
		}

		Application.targetFrameRate = 60;
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			iOSSucksxTime = 4f;
		}

		// init language
		StartCoroutine(TranslationsManager.InitLanguage());

		// The flag is used up here: it is read and then reset, so only the next load of this scene
		// skips the intro.
		skipIntro = PlayerData.skipSplashLogo;
		PlayerData.skipSplashLogo = false;

		FacebookManager.ActivateAppCheck();
		if (skipIntro) {
			StartCoroutine (SkipIntroSplash ());
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (skipIntro) {
			return;
		}
		if(iOSSucksxTime > 0f)
		{
			iOSSucksxTime -= Time.deltaTime;
			return;
		}
		else
		{
			// A rocketTime of 10 marks the rocket as launched, so the drone is only switched on
			// before that point.
			if(!drone.activeSelf && rocketTime != 10f)
				drone.SetActive(true);
		}
		if(rocketTime > 0f && rocketTime < 10f)
		{
			rocketTime -= Time.deltaTime;
		}
		else if(rocketTime < 10f)
		{
			// Setting rocketTime to 10 makes both branches false from now on, so the rocket is set
			// up and launched exactly once.
			rocketTime = 10f;
			rocketPrefab.gameObject.SetActive(true);
			rocketPrefab.isFake = true;
			rocketPrefab.speed = UnityEngine.Random.Range(16, 18);
			rocketPrefab.SetTarget(target, PlayerType.Multiplayer, startPosition, 1);
		}

		if (waitingTime > 0f) {
			waitingTime -= Time.deltaTime;
		} else {
			if (!sendVersionCheck) {
				sendVersionCheck = true;
				StartCoroutine (CheckVersionAndLoad ());
			}
		}
	}

	IEnumerator LoadMainMenuWithSplashScreen()
	{
		splashScreen.SetActive(!PlayerData.iPadRatio);
		splashScreeniPad.SetActive(PlayerData.iPadRatio);
		// Waiting for the end of the frame lets the chosen splash image render before the scene
		// load blocks.
		yield return new WaitForEndOfFrame ();
		SceneManager.LoadScene ("MenuScene");
	}

	IEnumerator CheckVersionAndLoad()
	{
		string URL = "https://games.example/dronewars/version.php";
		WWW www = new WWW (URL);
		yield return www;
		Debug.Log ("WWW version returned : " + www.text);
		// A network error, or a reply that is no version number (0 to 255), shows the error screen,
		// and routing stops there.
		if (!string.IsNullOrEmpty (www.error) || !byte.TryParse (www.text, out byte serverVersion)) {
			errorScreen.SetActive (true);
		} 
		else {
			// Any difference, older or newer, shows the update screen, and routing stops there.
			if (PlayerData.version != serverVersion) {
				updateScreen.SetActive (true);
			} 
			else {
				if (PlayerData.useMultiAccounts) {
					chooseAccountScreen.SetActive (true);
				}
				else {
					if (PlayerData.IsRegistered) {

						chooseAccountScreen.SetActive (false);
						splashScreen.SetActive(!PlayerData.iPadRatio);
						splashScreeniPad.SetActive(PlayerData.iPadRatio);
						yield return new WaitForEndOfFrame ();
						SceneManager.LoadScene ("MenuScene");
					}
					else {
						chooseAccountScreen.SetActive (false);
						// Unregistered players in tutorial state 2, 3 or 4 go to the menu; any
						// other state loads its own tutorial scene, so state 1 loads Tutorial_1.
						if (PlayerData.TutorialState == 2 || PlayerData.TutorialState == 3 || PlayerData.TutorialState == 4) {
							splashScreen.SetActive (!PlayerData.iPadRatio);
							splashScreeniPad.SetActive (PlayerData.iPadRatio);
							yield return new WaitForEndOfFrame ();
							SceneManager.LoadScene ("MenuScene");
						} else {
							SceneManager.LoadScene (string.Format ("Tutorial_{0}", PlayerData.TutorialState));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Follows the same routing as a matching version in CheckVersionAndLoad, but after one second
	/// and without asking the server.
	/// </summary>
	IEnumerator SkipIntroSplash()
	{
		yield return new WaitForSeconds (1);
		if (PlayerData.useMultiAccounts) {
			chooseAccountScreen.SetActive (true);
		}
		else {
			if (PlayerData.IsRegistered) {

				chooseAccountScreen.SetActive (false);
				splashScreen.SetActive(!PlayerData.iPadRatio);
				splashScreeniPad.SetActive(PlayerData.iPadRatio);
				yield return new WaitForEndOfFrame ();
				SceneManager.LoadScene ("MenuScene");
			}
			else {
				chooseAccountScreen.SetActive (false);
				if (PlayerData.TutorialState == 2 || PlayerData.TutorialState == 3 || PlayerData.TutorialState == 4) {
					splashScreen.SetActive (!PlayerData.iPadRatio);
					splashScreeniPad.SetActive (PlayerData.iPadRatio);
					yield return new WaitForEndOfFrame ();
					SceneManager.LoadScene ("MenuScene");
				} else {
					SceneManager.LoadScene (string.Format ("Tutorial_{0}", PlayerData.TutorialState));
				}
			}
		}
	}

	public void OnUpdateClicked()
	{
		Application.OpenURL("market://details?id=com.alnetra.dronewars");
	}

	public void OnAccountClicked(int type)
	{
		string sceneName = string.Empty;
		switch (type) {
		case 0:
			Debug.Log ("Tutorial");
			// Wiping all PlayerPrefs also clears the language code and the language versions that
			// TranslationsManager keeps there.
			PlayerPrefs.DeleteAll ();
			sceneName = "Tutorial_0";
			break;
		// Cases 1 to 4 build preset profiles whose rank and unlocked map rise with the case; for
		// example, case 2 gives rank 400 and map 1.
		case 1:
			PlayerData.TutorialState = 5;
			PlayerData.IsRegistered = true;
			PlayerData.MyName = "Tier_1";
			PlayerData.Rank = 100;
			PlayerData.UnlockedMapId = 0;
			PlayerData.Password = WebCommunication.Md5Sum ("1234");
			PlayerData.MenuTutorialState = 4;
			sceneName = "MenuScene";
			break;
		case 2:
			PlayerData.TutorialState = 5;
			PlayerData.IsRegistered = true;
			PlayerData.MyName = "Tier_2";
			PlayerData.Rank = 400;
			PlayerData.UnlockedMapId = 1;
			PlayerData.Password = WebCommunication.Md5Sum ("1234");
			PlayerData.MenuTutorialState = 4;
			sceneName = "MenuScene";
			break;
		case 3:
			PlayerData.TutorialState = 5;
			PlayerData.IsRegistered = true;
			PlayerData.MyName = "Tier_3";
			PlayerData.Rank = 1000;
			PlayerData.UnlockedMapId = 2;
			PlayerData.Password = WebCommunication.Md5Sum ("1234");
			PlayerData.MenuTutorialState = 4;
			sceneName = "MenuScene";
			break;
		case 4:
			PlayerData.TutorialState = 5;
			PlayerData.IsRegistered = true;
			PlayerData.MyName = "Tier_4";
			PlayerData.Rank = 2000;
			PlayerData.UnlockedMapId = 3;
			PlayerData.Password = WebCommunication.Md5Sum ("1234");
			PlayerData.MenuTutorialState = 4;
			sceneName = "MenuScene";
			break;
		case 5:
			PlayerData.TutorialState = 5;
			PlayerData.IsRegistered = true;
			// Uses the typed name and leaves Rank and UnlockedMapId as they were.
			PlayerData.MyName = inputName.text;
			PlayerData.Password = WebCommunication.Md5Sum ("1234");
			PlayerData.MenuTutorialState = 4;
			sceneName = "MenuScene";
			break;
		default:
			// Any other type registers as Tier_1, like case 1, but leaves Rank, UnlockedMapId and
			// MenuTutorialState untouched.
			PlayerData.TutorialState = 5;
			PlayerData.IsRegistered = true;
			PlayerData.MyName = "Tier_1";
			PlayerData.Password = WebCommunication.Md5Sum ("1234");
			sceneName = "MenuScene";
			break;
		}
		SceneManager.LoadScene (sceneName);
	}
}
