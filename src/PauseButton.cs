/*
 * Opens the pause window when the app is suspended or OnPause is called, and disables the button
 * once the game is over; Start stores this as Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseButton : MonoBehaviour
{
	public static PauseButton Instance;

	public Button button;

	public eBackButtonFocus Focus;

	public static bool force_visible;

	/// <summary>
	/// Called on both suspend and resume; the isPaused guard stops a second window.
	/// </summary>
	private void OnApplicationPause(bool pause)
	{
		OnPause();
	}

	public void OnPause()
	{
		// Skipped when the game is over, already paused, or a mystery gift popup has back-button
		// focus.
		if (!TELROZOLevel.isGameOver && !TELROZOLevel.isPaused && BackButtonScanner.current_focus != eBackButtonFocus.MysteryGiftPopup)
		{
			TELROZOLevel.isPaused = true;
			TELROZOPauseWindow.SpawnInstance(false);
			TELROZOAudioLoader.Instance.Play("PAUSE", 0);
			BOARD.GKSBOARDSTATE.Instance.HideClue();
			AdUtils.pauseGame();
		}
	}

	private void Start()
	{
		Instance = this;
		force_visible = false;
	}

	private void Update()
	{
		button.interactable = !TELROZOLevel.isGameOver;
	}
}
