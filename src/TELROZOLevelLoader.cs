/*
 * Runs in the loading scene: shows the next rotating loading text, saves the inventory, decides
 * whether level dialogue replays, then loads the scene named by level_to_load asynchronously.
 * Static fields carry the target in and keep the text rotation between loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;
using DBTypes;

public class TELROZOLevelLoader : MonoBehaviour
{
	// can be set to fasly when know to be non red worth showing - like loading
	public static bool show_text = true;
	public static int loadingTextCounter = 1;
	private int loadingTextsCount = 0;
	public GameObject loadingText;
	public static eTELROZOLevelNames level_to_load = eTELROZOLevelNames._1_WorldMap;

	private AsyncOperation async;
	
	IEnumerator Start()
	{
		for(int i = 0;i < DB.COPY.Length;i++)
		{
			if(DB.COPY[i].did.IndexOf("loading_") != -1)
			{
				loadingTextsCount = loadingTextsCount + 1;
			}
		}

		GKSIAPAndroid.init();

		Resources.UnloadUnusedAssets();
		HPowerup.opened_by_slot = null;
		Inventory.SaveInventory();
		PlayerPrefs.Save();
		// The counter cycles through loading_1 to loading_N; with three texts, counter 3 shows
		// loading_3, becomes 4, exceeds 3 and wraps back to 1.
		loadingText.GetComponent<TMPro.TextMeshProUGUI>().text = DB.COPY["loading_" + loadingTextCounter.ToString()].copy;
		loadingText.SetActive(show_text);
		show_text = true;
		loadingTextCounter = loadingTextCounter + 1;
		
		if(loadingTextCounter > loadingTextsCount)
		{
			loadingTextCounter = 1;
		}
		
		#region Continue or New dialgue eval	
		// This must run before level_to_load is reset below, because it reads it.
		DetermineReplayStatus();
		#endregion
		
		// The target is reset so the next load goes to the world map unless something sets it
		// again.
		eTELROZOLevelNames lTemp = level_to_load;
		level_to_load = eTELROZOLevelNames._1_WorldMap;
		WMap.auto_open_map = -1;

		TELROZOModalBackground.popups_active = 0;

		Resources.UnloadUnusedAssets();

		async = SceneManager.LoadSceneAsync(lTemp.ToString());
		yield return async;
	}

	private void DetermineReplayStatus()
	{
		if(level_to_load == eTELROZOLevelNames._1_WorldMap)
		{
			return;
		}

		TimeSpan ts = DateTime.Now - TELROZOLevel.LastTimePlayed;
		
		// Dialogue replays for a different level or once the timeout has passed; only then is the
		// timestamp refreshed, so quick replays keep measuring from the older time.
		if (TELROZOLevel.CurrentLevelInfo.ID != TELROZOLevel.last_level_played || ts.TotalSeconds >= DB.GAMEDATA[0].ReplayDialogueTimeout)
		{
			TELROZOLevel.show_dialogue = true;
			TELROZOLevel.LastTimePlayed = DateTime.Now;			
			TELROZOLevel.last_level_played = TELROZOLevel.CurrentLevelInfo.ID;
		}
		else
		{
			TELROZOLevel.show_dialogue = false;
		}
	}
}
