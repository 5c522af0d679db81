/*
 * Closes a credits overlay on a pointer click, or on a back event while the credits hold
 * back-button focus: it plays a clip, hands focus to the main menu, unsubscribes, and destroys its
 * parent object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GSKCreditsScreen : MonoBehaviour, IPointerClickHandler, IBackButton
{
	public string clip_id = "QUIT";

	public eBackButtonFocus Focus = eBackButtonFocus.Credits;



	private void Start()
	{
		Debug.Log("GKSCreditsScreen Start");
		RegisterBackButton();
    }

	public void OnPointerClick(PointerEventData data)
	{
		CloseScreen();
    }

	private void CloseScreen()
	{
		GKSAudioLoader.Instance.Play(clip_id);
		UnregisterBackButton();
		Destroy(transform.parent.gameObject);
	}

	public void RegisterBackButton()
	{
		BackButtonScanner.current_focus = Focus;
		GKSEvents.Instance.onBackEvent += BackButtonResponse;
	}

	public void UnregisterBackButton()
	{
		// Focus goes to the main menu, not to whatever held focus before the credits opened.
		BackButtonScanner.current_focus = eBackButtonFocus.MainMenu;
		
		if (null != GKSEvents.Instance)
		{
			GKSEvents.Instance.onBackEvent -= BackButtonResponse;
		}
	}

	public void BackButtonResponse()
	{
		if (BackButtonScanner.current_focus == Focus)
		{
			CloseScreen();
		}
	}
}
