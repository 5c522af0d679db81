/*
 * Debug panel that edits the saved player inventory directly. Sliders and toggles write level,
 * stats, stage progress, weapons, powerups and coins into Inventory and save it, while
 * UpdateSliders reads Inventory back into the controls. A fetch path downloads a stored inventory
 * from the debug server and overwrites both the saved file and the live inventory. can_save_from
 * is a one-second window in which UpdateStats ignores calls, set wherever the code itself moves
 * the sliders, and contacting_server keeps both fetch buttons disabled while a request is in
 * flight.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DBTypes;

public class DebugDBAccess : MonoBehaviour
{
	public InputField did_input;

	public InputField username_input;

	public Text status_message;

	public Text stat_level_text;
	public Text stat_att_text;
	public Text stat_def_text;
	public Text stat_hp_text;
	public Text stages_text;


	public Button fetch_button;
	public Button backup_fetch_button;

	public Slider stages_slider;

	public Slider level_slider;
	public Slider att_slider;
	public Slider def_slider;
	public Slider hp_slider;
	
	public Toggle weapons_toggle;
	public Toggle powerups_toggle;

	/// <summary>
	/// Time before which UpdateStats returns without writing; Start, CompleteReset and GodMode set
	/// it one second ahead before they move the sliders.
	/// </summary>
	float can_save_from = 0f;

	string id_string { get { return did_input.text; } }

	WWW w;

	/// <summary>
	/// Enables both fetch buttons only when the id field parses as an int and no request is
	/// running, so "12a" or an empty field disables them.
	/// </summary>
	public void ValidateDID()
	{
		int id = 0;
		bool valid = int.TryParse(id_string, out id)  && !contacting_server;

		fetch_button.interactable = backup_fetch_button.interactable = valid;
	}


	bool contacting_server = false;
	/// <summary>
	/// Sends the entered id with a token made of the MD5 of the security string followed by the MD5
	/// of the fixed params, waits for the reply, parses it as CML and hands it to FetchedResults;
	/// the flag is raised before ValidateDID so the buttons stay disabled for the whole request.
	/// </summary>
	IEnumerator ContactServer()
	{

		string server_params = "action=Fetch";
		string data = MBS.Encoder.MD5(server_params);
		string token = MBS.Encoder.MD5(StoreDebugInfo.security_string) + data;
		contacting_server = true;
		ValidateDID();

	
		int id = 0;
		// An unparsable field sends id 0.
		int.TryParse(id_string, out id);

		w = new WWW(DB.GAMEDATA[0].DebugURL +
			"?action=Fetch" + "&id=" + id +
				"&data=" + data+ 
				"&token=" + token);


		yield return w;

		MBS.CML res = new MBS.CML(string.Empty);

		res.ParseFile( w.text );

		FetchedResults(res);

		contacting_server = false;
		ValidateDID();
	}

	public void FetchFromOnline()
	{
		StartCoroutine( ContactServer() );
	}

	/// <summary>
	/// Copies the current saved inventory to the StoredInventory save before fetching; the fetch
	/// runs even when there is nothing to back up.
	/// </summary>
	public void BackupCurrentAndFetch()
	{
		if( PlayerPrefs.HasKey(Inventory.inventory_filename) == false ){
			status_message.text = "No inventory found to backup";
			Invoke("ClearStatusMessage", 5f);
		}else{
			MBS.CML backup = new MBS.CML(string.Empty);
			backup.Load(Inventory.inventory_filename);
			backup.Save("StoredInventory", true);
		}

		FetchFromOnline();
	}

	public void SetWeapon(string which  = "FISTS"){
		HEquipment.equipped_weapon = DB.WEAPONS[which];
	}

	public void ReturnToGame()
	{
		WMap.auto_open_map = -1;
		TELROZOLevel.load_main_menu = true;
		UnityEngine.SceneManagement.SceneManager.LoadScene(eTELROZOLevelNames._1_WorldMap.ToString());
	}

	public void CompleteReset()
	{
		Inventory.inventory.Clear(false);
		Inventory.SaveInventory();
		
		PrintSuccess(string.Empty);
		
		// UpdateStats ignores calls for the next second while UpdateSliders moves the controls to
		// the cleared values.
		can_save_from = Time.time + 1f;
		UpdateSliders();
		UpdateSlidersText();
		UpdateStagesSliderText();

		SetWeapon("FISTS");
	}

	public void UlockAllWeapons()
	{
		// Toggle on unlocks every weapon; toggle off clears the list and falls back to FISTS as
		// both the saved selection and the equipped weapon.
		if( weapons_toggle.isOn ){
			foreach(DBTypes.WEAPONS w in DB.WEAPONS)
				w.Unlock();
		}else{
			Inventory.Weapons.Clear();
			Inventory.SelectedWeapon = DB.WEAPONS.FISTS.ID;
			SetWeapon("FISTS");
		}

		Inventory.SaveInventory();

		PrintSuccess( Inventory.Weapons.ToString(true));
	}

	public void UnlockAllPowerups()
	{
		if( powerups_toggle.isOn )
		{
			foreach(DBTypes.POWERUPS p in DB.POWERUPS)
				p.Unlock();
		}
		else
		{
			Inventory.Powerups.Clear();
		}
		
		Inventory.SaveInventory();
		
		PrintSuccess( Inventory.Powerups.ToString(true));
	}

	public void UnlockStages()
	{
		Inventory.StagesUnlocked = (int)stages_slider.value;

		// Stage entries sit under the XPPL node keyed by stage number, and every stage at or above
		// the slider value is zeroed: with the slider at 5 and keys id, 3, 5, 7, stages 5 and 7
		// lose stars, score and XP while 3 keeps them.
		MBS.cmlData stats = Inventory.inventory.GetFirstNodeOfType("XPPL");

		if( stats != null)
		{
			string[] keys = stats.Keys;
			if( keys != null && keys.Length > 0)
			{
				foreach(string key in keys)
				{ 
					if( key == "id")
						continue;
					int stage = int.Parse( key);
					if( stage >= stages_slider.value)
					{
						Inventory.SetLevelStars( stage,0);
						Inventory.SetLevelScore( stage, 0);
						Inventory.SetLevelXP( stage, 0);
					}
				}
			}
		}

		Inventory.SaveInventory();
		
		PrintSuccess( Inventory.inventory.GetFirstNodeOfType("Stats").ToString(true));

	}

	public void GetManyCoins()
	{
		Inventory.Coins = 500000;
		Inventory.SaveInventory();
		
		PrintSuccess( Inventory.inventory.Valuei("Coins","value") + " Coins");
	}

	public void UpdateStats(bool save)
	{
		if( Time.time < can_save_from )
			return;

		Inventory.LevelAtt = (int)att_slider.value;
		Inventory.LevelDef = (int)def_slider.value;
		Inventory.LevelHP = (int)hp_slider.value;
		Inventory.Level = (int)level_slider.value;

		// XP is read at index level-1, so level 3 uses HERO_LEVELS[2], and level 0 gives 0 XP.
		Inventory.XP =(level_slider.value > 0f ? (int)DB.HERO_LEVELS[(int)(level_slider.value-1f)].XP: 0 );

		UpdateSlidersText();

		if( save )
		{
			Inventory.SaveInventory();
			PrintSuccess();
		}
	}

	public void GodMode()
	{
		// Set first because UpdateSliders below changes the slider values.
		can_save_from = Time.time + 1f;


		foreach(DBTypes.WEAPONS w in DB.WEAPONS)
		{
			w.Unlock();
		}
		foreach(DBTypes.POWERUPS p in DB.POWERUPS)
		{
			p.Unlock();
		}

		Inventory.Coins = 500000;
		
		Inventory.Level = 15;
		Inventory.LevelAtt = 25;
		Inventory.LevelDef = 25;
		Inventory.LevelHP = 25;

		// Stages unlock up to the last index of LEVEL_DATA, and XP matches level 15 through
		// HERO_LEVELS[14].
		Inventory.StagesUnlocked = DB.LEVEL_DATA.Length-1;
		Inventory.XP = (int) DB.HERO_LEVELS[Inventory.Level-1].XP;
		
		UpdateSliders();
		UpdateStagesSliderText();
		
		Inventory.SaveInventory();
		
		PrintSuccess(string.Empty);
	}

	void PrintSuccess( string message = "")
	{
		// Cancels any pending ClearStatusMessage so the new text stays for the full five seconds;
		// an empty message shows the whole inventory instead.
		CancelInvoke();
		status_message.text = "Success: " + ( message == string.Empty ?  Inventory.inventory.ToString(true): message);
		Invoke("ClearStatusMessage", 5f);
	}

	/// <summary>
	/// Tries Base64 decoding, appending one '=' after each failure and retrying; value counts the
	/// padding added and stops at 8, so a caller seeing 8 knows decoding never succeeded, while two
	/// failures and then a success leave value at 2 with data decoded.
	/// </summary>
	void ParseResultsFromServer(ref string data, ref int value)
	{
		if( value >= 8)
			return;
			
		try{   data = MBS.Encoder.Base64Decode(data); }catch{
			data = data+"=";
			value++;
			ParseResultsFromServer(ref data,  ref value );
		}
	}

	void FetchedResults(MBS.CML data)
	{
		string val = string.Empty;

		if( data[0].Bool("success") )
		{
			MBS.CML inv = new MBS.CML(string.Empty);
			val = data[0].String("inv");
			int a = 0;
			ParseResultsFromServer(ref val,  ref a);

			if( a >= 8)
			{
				status_message.text = "Fetching Stored Inventoy failed: " + data.ToString(true);
				Invoke("ClearStatusMessage", 5f);
				return;
			}
			
			// The decoded text is saved to the inventory file through a separate CML and also
			// parsed into the cleared live inventory, so storage and memory hold the same data
			// before the saved weapon is equipped.
			inv.ParseFile(val);
			inv.Save( Inventory.inventory_filename, true);
			
			Inventory.inventory.Clear(false);
			Inventory.inventory.ParseFile( val );
			SetWeapon(Inventory.SelectedWeapon);
		}
		
		// On failure val is still empty and the server's message is shown instead.
		status_message.text = data[0].Bool("success") ? "Operation successful:\n" + val : "Error:" + data[0].String("message");

		status_message.text ="fetchresults -> " + status_message.text;
		
		Invoke("ClearStatusMessage", 5f);
	}

	void ClearStatusMessage()
	{
		status_message.text = string.Empty;
	}

	void Start()
	{
		// The tester name is kept in PlayerPrefs under "tester" and defaults to the OS user name.
		username_input.text = USERNAME;
		can_save_from = Time.time + 1f;
		UpdateSliders();
	}

	string USERNAME { get { return PlayerPrefs.GetString("tester", System.Environment.UserName); } }

	public void SaveUserName()
	{
		// Blank input falls back to the OS user name before the trimmed text is stored.
		if( username_input.text.Trim() == string.Empty ){
			username_input.text = System.Environment.UserName;
		}
		PlayerPrefs.SetString("tester", username_input.text.Trim());
	}

	public void UpdateSliders()
	{
		stages_slider.value = Inventory.StagesUnlocked;

		// Each toggle shows on only when the defined count equals the DB entry count plus one.
		weapons_toggle.isOn = Inventory.Weapons.defined.Count == DB.WEAPONS.Length+1;
		powerups_toggle.isOn = Inventory.Powerups.defined.Count == DB.POWERUPS.Length+1;

		stages_slider.value = Inventory.StagesUnlocked;
		level_slider.value = Inventory.Level;
		hp_slider.value = Inventory.LevelHP;
		att_slider.value = Inventory.LevelAtt;
		def_slider.value = Inventory.LevelDef;

		UpdateSlidersText();
	}

	void UpdateSlidersText()
	{
		stat_level_text.text = level_slider.value.ToString();
		stat_att_text.text = att_slider.value.ToString();
		stat_def_text.text = def_slider.value.ToString();
		stat_hp_text.text = hp_slider.value.ToString();
	}

	public void UpdateStagesSliderText()
	{
		stages_text.text = stages_slider.value.ToString();
	}
}
