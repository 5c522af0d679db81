/*
 * Shows the language selection screen. Start preloads the world map scene in the background,
 * holding back activation, and registers a back-button handler. ReturnToMainMenu saves the
 * inventory and fades out, then after one second ShowLevel waits for the preload to finish before
 * letting the scene activate. UpdateLanguage restyles the title with the current language's font,
 * gold header material and copy.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TELROZOLanguageScreen : MonoBehaviour, IBackButton
{
	public TextMeshProUGUI title;

	public eTELROZOLevelNames level_to_load = eTELROZOLevelNames._1_WorldMap;

	private AsyncOperation async;

	public static TELROZOLanguageScreen instance;

	private bool levelLoaded;

	public mbsScreenFader fader;

	public eBackButtonFocus Focus;

	private void Start()
	{
		TELROZOLevel.load_main_menu = true;
		TELROZOLevel.auto_open_options = false;
		// Only the first screen to start becomes the static instance.
		if (instance == null)
		{
			instance = this;
		}
		RegisterBackButton();
		StartCoroutine("load");
		TELROZOGoogleAnalithics.LogScreen("Language Page");
		if (UIUtilities.CheckIphoneX())
		{
			Camera.main.orthographicSize = 725f;
		}
	}

	private IEnumerator load()
	{
		UnityEngine.Debug.LogWarning("ASYNC LOAD STARTED - DO NOT EXIT PLAY MODE UNTIL SCENE LOADS... UNITY WILL CRASH");
		async = SceneManager.LoadSceneAsync(eTELROZOLevelNames._1_WorldMap.ToString());
		async.allowSceneActivation = false;
		// While allowSceneActivation is false, Unity holds progress at 0.9, so the loop exits
		// there rather than waiting for isDone.
		while (!async.isDone && !(async.progress >= 0.9f))
		{
			UnityEngine.Debug.Log(async.progress);
			yield return null;
		}
		levelLoaded = true;
		UnityEngine.Debug.LogWarning("LEVEL LOADED ");
	}

	public void ReturnToMainMenu()
	{
		UnregisterBackButton();
		Inventory.SaveInventory();
		fader.FadeOut();
		// ShowLevel runs by name one second after the fade begins; its coroutine still waits for
		// levelLoaded.
		Invoke("ShowLevel", 1f);
		TELROZOGoogleAnalithics.CreateSettingsEvent(eGALabels.LanguageID, Inventory.Language, DTranslation.LanguageName((DTranslation.eLanguage)Inventory.Language).ToString());
	}

	public void ShowLevel()
	{
		UnityEngine.Debug.Log("Show Level Called " + Time.realtimeSinceStartup);
		StartCoroutine("ShowLevelCoroutine");
	}

	public void UpdateLanguage()
	{
		UnityEngine.Debug.Log("Updating Langiage to " + DTranslation.language);
		title.font = DTranslation.normalFont;
		title.fontMaterial = DTranslation.getStyle(DTranslation.language, DTranslation.TextStyle.TextGoldHeader);
		title.text = DB.COPY.options_button_language.copy;
	}

	private IEnumerator ShowLevelCoroutine()
	{
		while (!levelLoaded)
		{
			yield return null;
		}
		UnityEngine.Debug.Log("Show Level " + Time.realtimeSinceStartup);
		async.allowSceneActivation = true;
	}

	public void RegisterBackButton()
	{
		BackButtonScanner.current_focus = Focus;
		TELROZOEvents.Instance.onBackEvent += BackButtonResponse;
	}

	public void UnregisterBackButton()
	{
		// The events object may already be gone, for example during teardown.
		if (null != TELROZOEvents.Instance)
		{
			TELROZOEvents.Instance.onBackEvent -= BackButtonResponse;
		}
	}

	public void BackButtonResponse()
	{
		// Back presses are ignored while another screen holds focus.
		if (BackButtonScanner.current_focus == Focus)
		{
			ReturnToMainMenu();
		}
	}
}
