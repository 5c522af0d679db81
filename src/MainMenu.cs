using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour, IBackButton {

    public AudioClip background_tune;
    public string start_button_sound = "GOTOMAP";
    public Camera gameCamera;
    public GameObject menuObject;
    public GameObject CreditsScreen;
    public eGKSLevelNames level_to_load;
    public eGKSLevelNames alt_levl_to_load;
    public mbsScreenFader fader;
    public GameObject developerMenu;
    public bool DeveloperMode = false;

    public static bool __developer_mode__ = false;

    // The scene must set these to match the collider arrangement
    public eBackButtonFocus Focus = eBackButtonFocus.Undefined;

    private float fade_time = 1.2F;

    // Use this for initialization
    void Start () {

        Debug.Log ("MainMenu");

        __developer_mode__ = DeveloperMode;
        // start up the main menu
        if (MainMenu.__developer_mode__) {
            developerMenu.SetActive (true);
        }
        else {
            developerMenu.SetActive (false);
        }

        Application.targetFrameRate = 60;

        if (GKSLevel.load_main_menu) {
         
    		transform.SetAsLastSibling();
            BackButtonScanner.current_focus = eBackButtonFocus.MainMenu;
        }
            
        // keep the screen from going to sleep
        Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;

        // quick check to see if Inventory was initialized
        // this is typically used for editor development where
        // we might start at LoadLevel, but not at Intro
        if (Inventory.inventory.Value("Settings", "BGVol") == string.Empty) {
            Inventory.LoadInventory(true);
        }

        // set the background tune 
        if (null != background_tune) {

            GKSAudioManager.PlayAudio(eGKSAudioChannels.Ambient,
                background_tune, Inventory.BGVolume, -1, false);
        }

        GKSEvents.Instance.onSelectScene += ShowScene;

        SetMapTo(0);

        if (GKSLevel.auto_open_options)
        {
            Invoke("LoadOptionsPanel", 0.5f);
        }
        GKSLevel.auto_open_options = false;
        RegisterBackButton();

        gameObject.SetActive(GKSLevel.load_main_menu);

        if(GKSLevel.load_main_menu)
        {
            GKSGoogleAnalithics.LogScreen("Title");
        }
        else
        {
            GKSGoogleAnalithics.LogScreen("Map");
        }

		if ( UIUtilities.CheckIphoneX() )
		{
			menuObject.transform.localScale = menuObject.transform.localScale*0.85F;
		}

        menuObject.transform.GetChild(4).gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        UnregisterBackButton();
        GKSEvents.Instance.onSelectScene -= ShowScene;
    }

    // called when a scene is selected
    public void ShowScene(eGKSLevelNames levelname)
    {
        Debug.Log ("ShowScene " + levelname);
		gameObject.SetActive (levelname == eGKSLevelNames._0_MenuScene);

        if (name == levelname.ToString())
        {
            GKSLevel.load_main_menu = false;
            BackButtonScanner.current_focus = Focus;
            RegisterBackButton();
            transform.SetAsLastSibling();
            fader.FadeIn();
        }
    }

    public void LoadLevel()
    {
        UnregisterBackButton();
        GKSLevel.load_main_menu = false;
        fader.onFadedOut = ContinueToScene;
        fader.FadeOut();


        if ( Inventory.StagesUnlocked == 0 )
        {
            StartCoroutine(FadeAudio());
        }
        GKSAudioLoader.Instance.Play(start_button_sound,0);
        GKSGoogleAnalithics.LogScreen("Map");

    }


	private void ContinueToScene() {
		StartCoroutine (ActuallyLoadTheLevel());
        Debug.Log ("ContinueToScene " + gameObject.name);
	}
    //
    // Restore settings View
    //
    IEnumerator RestoreSettingsSceneView () {

        Debug.Log ("RestoreSettingsSceneView");

        // Initiate the FadeEffect
        fader.FadeIn ();

        float max_volume = GKSAudioManager.GetVolume(eGKSAudioChannels.Ambient);

        float now_ambient_volume = 0.0f;

        // loop until the ambient sounds to come on, not the
        // sound effects, so that the ambient sound will always come on
        while (now_ambient_volume < max_volume)
        {
            now_ambient_volume +=  Time.deltaTime * fade_time;
            if (now_ambient_volume > max_volume)
            {
                now_ambient_volume = max_volume;
            }
            GKSAudioManager.SetVolume(eGKSAudioChannels.Ambient, now_ambient_volume);
            yield return null;
        }
    }

	IEnumerator FadeAudio()
	{
		float now_ambient_volume = GKSAudioManager.GetVolume(eGKSAudioChannels.Ambient);

		//
		// Continue to fade if all the ambient sounds are faded out
		//
		while ( now_ambient_volume > 0.0F ) 
		{
			now_ambient_volume -=  Time.deltaTime * fade_time;

			if (now_ambient_volume < 0.0F) 
			{
				now_ambient_volume = 0.0F;
			}
            GKSAudioManager.SetVolume(eGKSAudioChannels.Ambient, now_ambient_volume);

			yield return null;
		}
	}

    //
    // Actually load the Level Now
    //
    IEnumerator ActuallyLoadTheLevel () {

        yield return WaitForFadeEffectToBeDone();

        float start_time = Time.time;

        // so that the stage introduction will roll after the 
        // audio clip associated with the button is done:
        if (Inventory.StagesUnlocked == 0) {

            AudioClip music_clip = GKSAudioLoader.Instance.GetSelectedTrack(start_button_sound);
            if (null != music_clip) {
                start_time = Time.time + music_clip.length;
            }

            // wait for the audio to complete, or the fade to complete, which
            // ever is longer
            while (Time.time < start_time) {
                yield return null;
            }

            Handheld.PlayFullScreenMovie ("Intro_Small.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
            yield return new WaitForSeconds(0.05f);
        }

        UnregisterBackButton();

        if (Inventory.StagesUnlocked == 0)
        {
            // we haven't started the game yet, start the first level once loaded
            GKSLevelLoader.level_to_load = eGKSLevelNames._3_GameScene;
            SceneManager.LoadScene(eGKSLevelNames._2_LoadScene.ToString());
        }
        else
        {
            BackButtonScanner.current_focus = eBackButtonFocus.Map;
            GKSEvents.OnSelectScene(alt_levl_to_load);
        }
        GKSModalBackground.DisableModal();

    }

    IEnumerator WaitForFadeEffectToBeDone(bool force = false)
    {
        if ( Inventory.StagesUnlocked == 0 | force) {
            while (GKSAudioManager.GetVolume(eGKSAudioChannels.Ambient) > 0.0F) {
                yield return null;
            }
        }
    }

    public void SetMapTo( int map )
    {
        GKSLevel.selected_map = map;
    }

    public  void LoadOptionsPanel()
    {
        Debug.Log("MainMenu LoadOptionsPanel");

        if (!AdUtils.getIsRemoveAd()) { AdUtils.loadInterstitialAdBetweenScreens(gameObject.name); };
        
		GKSSettingsWindow panel = GKSSettingsWindow.SpawnInstance();
        panel.transform.SetParent(transform, false);
        panel.LoadOptionsPanel();
        GKSGoogleAnalithics.LogScreen("Settings");
        panel.transform.GetChild(0).GetChild(0).GetChild(8).GetComponent<Image>().enabled = false;
        panel.transform.GetChild(0).GetChild(0).GetChild(8).GetChild(0).gameObject.SetActive(false);
        GameObject.Find("version").SetActive(false);
        GameObject.Find("ToggleControl").SetActive(false);
        GameObject.Find("ButtonLoginOut").GetComponent<Image>().enabled = false;
        GameObject.Find("TextIntroMovie").SetActive(false);
    }

	public void ShowCredits()
	{
		Debug.Log ("Credits");

        GameObject credits = Instantiate<GameObject>(CreditsScreen);
        credits.transform.SetParent(transform.parent);
        credits.transform.SetAsLastSibling();

    }

	public void EnterDeveloperMenu()
	{
		Debug.Log ("MainMenu EnterDeveloperMenu");
		SceneManager.LoadScene ("InGameDBFetching");

	}

    public void RegisterBackButton()
    {
        Debug.Log("MainMenu RegisterBackButton");
		GKSEvents.Instance.onBackEvent += BackButtonResponse;


    }

    public void UnregisterBackButton()
    {
        if (null != GKSEvents.Instance)
        {
            GKSEvents.Instance.onBackEvent -= BackButtonResponse;
        }
    }

    public void BackButtonResponse()
    {

        if ( BackButtonScanner.current_focus == Focus) 
		{
            Application.Quit();
        }

    }

    void Update ()
    {
        #if UNITY_ANDROID
        if (Input.GetKeyDown(KeyCode.Escape)) {
            Debug.Log("back buttone clicked: "+gameObject.name);
            AdUtils.quitGame();
        }
        #endif
    }
    
}
