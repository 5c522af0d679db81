using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

//Uber hack to programatically chain off a class that orginaly probably wasn't written with that in mind.

[RequireComponent(typeof(mbsScreenFader))]
public class GKSModalBackground : MonoBehaviour {

	/// <summary>
	/// One fader shared by every popup, with a count of open popups. The screen dims when the first
	/// popup opens and clears when the last one closes.
	/// </summary>
	public static GKSModalBackground Instance = null;


	private mbsScreenFader fader;
	public static int popups_active=0;

	// Use this for initialization
	void Start () {
	
		Instance = this;
		GKSModalBackground.popups_active = 0;
		fader = this.GetComponent<mbsScreenFader>();
		
	}
	#region Event Subscription
	void OnEnable()
	{
		SceneManager.sceneLoaded += OnLevelWasLoad;
	}
	
	void OnDisable()
	{
		SceneManager.sceneLoaded -= OnLevelWasLoad;
	}

	// cleaning anytihng that might have been left incorrect from last level
	void OnLevelWasLoad(Scene sceneLoaded, LoadSceneMode mode)
	{
		// Clears counts left over when popups were open during a scene change; an additive load
		// keeps the popups that are open.
		if (LoadSceneMode.Single == mode)
			GKSModalBackground.popups_active = 0;
	}
	#endregion Event Subscription

	void OnDestroy()
	{
		Instance = null;
	}



	public static bool ModalAvailble
	{
		get
		{
			return (null != GKSModalBackground.Instance);
		}
	}

	public static void EnableModal()
	{
		if(null == Instance)
		{
			return;
		}

		// Fades only when going from no popups to one, so nested popups don't restart the fade.
		if(GKSModalBackground.popups_active <= 0)
		{
			Instance.fader.FadeOut();
		}
		
		if (++GKSModalBackground.popups_active < 1)
		{
			GKSModalBackground.popups_active = 1;
		}
		
	}
	
	public static void DisableModal()
	{
		// Clamps at 0 so that extra Disable calls can't stop the next Enable from fading.
		if (--GKSModalBackground.popups_active < 0)
		{
			GKSModalBackground.popups_active = 0;
		}
		
		if(GKSModalBackground.popups_active == 0 && null != GKSModalBackground.Instance)
		{
			Instance.fader.FadeIn();
		}
		
	}
}
