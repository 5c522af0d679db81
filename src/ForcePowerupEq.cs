/*
 * Tutorial overlay that makes the player equip a powerup. Start finds the first slot under
 * ItemArea, reparents its own root under the HPowerup object and waits for the mystery-gift window
 * to close, which spawns the Shamus dialogue. A click equips that first powerup, has Shamus speak
 * the removal event, and tears down both the dialogue and the overlay.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

public class ForcePowerupEq : MonoBehaviour, IPointerClickHandler {


	SSPowerupSelect first_powerup;

	TELROZOShamusDialogue shamus;

	public static GameObject SpawnInstance(  )
	{
		return Instantiate( Resources.Load("Prefabs/ForcePowerupEq")) as GameObject;
	}
	
	// Use this for initialization
	void Start () {

		GameObject ItemArea = GameObject.Find("ItemArea");

		HPowerup powerup = FindObjectOfType<HPowerup>();

		first_powerup	= ItemArea.transform.GetChild(0).GetComponent<SSPowerupSelect>();
			
		transform.root.SetParent(powerup.transform);

		TELROZOEvents.Instance.onMysteryGiftClosed += ContinueTutorial;

	}

	void ContinueTutorial()
	{
		// Unsubscribes at once so the dialogue is spawned only once.
		TELROZOEvents.Instance.onMysteryGiftClosed -= ContinueTutorial;

		shamus = TELROZOShamusDialogue.SpawnInstance( DB.SHAMUSDATA[0].EqMagicTraining, 0f, true  );
	}

	public void OnPointerClick(PointerEventData data)
	{
		first_powerup.Equip();
		shamus.Speak(SNIPE_EVENTS.REMOVE_EQ_POWERUPS_TUTORIAL);
		StartCoroutine( DestroyThis());
	}

	IEnumerator DestroyThis()
	{
		shamus.Speak(SNIPE_EVENTS.REMOVE_EQ_POWERUPS_TUTORIAL);
		// Waits for the character's scale-out to finish before destroying the dialogue and the
		// overlay's parent.
		yield return StartCoroutine( TELROZOCharacterPool.ReturnAfterScale( shamus.shamus.transform ));
		Destroy(shamus.gameObject);
		Destroy(transform.parent.gameObject);	
	}
}
