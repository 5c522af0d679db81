/*
 * Keeps the player's saved game state in one cached CMLGameKeys document stored under
 * inventory_filename, and exposes its parts through static accessors. The inventory property loads
 * that document on first use, and LoadInventory writes a default file through GenerateDefaultFile
 * when the load yields fewer than two nodes. Each accessor reads or writes one field inside a
 * named node: Data, Stats, Settings, Coins, Powerups, Stock and the per-level Played, Won, Scores
 * and Stars tables. Changes stay in memory until SaveInventory or UnlockLevel writes the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MBS;

public class Inventory
{
	public static readonly string inventory_filename = "inventory_db";
	/// <summary>
	/// Cached document behind the inventory property; stays null until the first load.
	/// </summary>
	private static CMLGameKeys _inventory;

	private const string VALUE = "value";
	private const string SHAMUS = "Shamus";
	private const string POWERUPS = "Powerups";
	private const string STOCK = "Stock";
	private const string WEAPONS = "Weapons";
	private const string PLAYED = "Played";
	private const string WON = "Won";
	private const string CONTINUES = "Continued";
	private const string DATA = "Data";
	private const string COINS = "Coins";
	private const string STATS = "Stats";
	private const string SETTINGS = "Settings";
	private const string STARSDBKEY = "Stars";
	private const string ACHIEVED = "Achievements";
	private const string SCORES = "Scores";
	private const string XPPL = "XPPL";
	private const string LIVES = "Lives";
	private const string SARM = "SARM";
	private const string FI = "FI";
	private const string NUW = "NUW";
	private const string NUP = "NUP";
	private const string NN = "Nude";
	private const string FVT = "FVT";
	private const string FW = "FW";
	private const string FLU = "FLU";
	private const string FWU = "FWU";
	private const string AD = "AD";
	private const string SM = "SM";
	private const string LT = "LT";
	private const string MT = "MT";
	private const string EQW = "EQW";
	private const string LSTR = "Lang";
	private const string NP = "NotP";
	private const string Died = "Died";
	private const string Born = "Born";
	private const string EM = "EM";
	private const string HAD = "HAD";
	private const string PUU = "PUU";
	private const string BGFX = "BGVol";
	private const string SFX = "SFXVol";
	private const string AE = "AutoEquip";
	private const string STAG = "Stages";
	private const string LA = "LvAtt";
	private const string LD = "LvDef";
	private const string LHP = "LvHP";
	private const string GIFTS = "Gifts";
	private const string GL = "GameLv";
	private const string EXP = "XP";

	/// <summary>
	/// A null cache, or one with fewer than two nodes, is treated as unloaded and forces a full
	/// reload, so callers never see an empty document.
	/// </summary>
	public static CMLGameKeys inventory
	{
		get
		{
            if (_inventory == null || _inventory.Count < 2) LoadInventory(true);
			return _inventory;
		}
	}

	/// <summary>
	/// Without force, an existing cache is kept. With force, the old cache is cleared and dropped
	/// first so the file is read again. A load that gives fewer than two nodes is treated as a
	/// missing or blank save: a default file is written and then loaded.
	/// </summary>
	public static void LoadInventory(bool force = false)
	{
		if (force == true)
		{
			if (_inventory != null) _inventory.Clear(false);
			_inventory = null;
		}

		if (_inventory != null) return;
		_inventory = new CMLGameKeys();
		_inventory.Load(inventory_filename);
        if(_inventory.Count < 2)
        {
            GenerateDefaultFile();
            _inventory.Load(inventory_filename);
        }
	}

	/// <summary>
	/// Builds the starting save and writes it over inventory_filename. The player starts with FISTS
	/// at level 1, the starting coins from DB.GAMEDATA[0], Stats Level=1, and the system language
	/// stored as a number. Settings get the two starting volumes from InitialAudioBGFX, and Notify,
	/// AutoEquip and autoLoginGooglePlay are set to 1.
	/// </summary>
	public static void GenerateDefaultFile()
	{
		CML cml = new CML(string.Empty);
		cml.ImbedCMLData();
		cml.AddNode(SHAMUS, string.Empty);
		cml.AddNode(POWERUPS, string.Empty);
		cml.AddNode(STOCK, string.Empty);
		cml.AddNode(WEAPONS, "FISTS=1");
		cml.AddNode("WOW", string.Empty);
		cml.AddNode(PLAYED, string.Empty);
		cml.AddNode(WON, string.Empty);
		cml.AddNode(CONTINUES, string.Empty);
        cml.AddNode(DATA, "Lang=" + (int)DTranslation.FromSystemLanguage(Application.systemLanguage));
		cml.AddNode(COINS, "value=" + DB.GAMEDATA[0].InitialCoins);
		cml.AddNode(STATS, "Level=1");
		cml.AddNode(SETTINGS,string.Format("BGVol={0};SFXVol={1};Notify={2};AutoEquip={3};autoLoginGooglePlay={4}",
		                                   DB.GAMEDATA[0].InitialAudioBGFX[0],
		                                   DB.GAMEDATA[0].InitialAudioBGFX[1],1,1, 1));
		cml.AddNode(STARSDBKEY, string.Empty);
		cml.AddNode(ACHIEVED, string.Empty);
        cml.Save(inventory_filename, true);
	}

	/// <summary>
	/// Writes _inventory directly rather than going through the property, so the inventory must
	/// already have been loaded.
	/// </summary>
	public static void SaveInventory()
	{
		_inventory.Save(inventory_filename, true);
	}

	/// <summary>
	/// Each section getter returns the first node of that type in the loaded inventory.
	/// </summary>
	public static cmlData WOW
	{
		get { return inventory.GetFirstNodeOfType("WOW"); }
	}

	public static cmlData Weapons
	{
		get { return inventory.GetFirstNodeOfType(WEAPONS); }
	}

	public static cmlData Powerups
	{
		get { return inventory.GetFirstNodeOfType(POWERUPS); }
	}

	public static cmlData Stock
	{
		get { return inventory.GetFirstNodeOfType(STOCK); }
	}

	public static cmlData Stars
	{
		get { return inventory.GetFirstNodeOfType(STARSDBKEY); }
	}

	public static cmlData Data
	{
		get { return inventory.GetFirstNodeOfType(DATA); }
	}

	public static cmlData Achieved
	{
		get { return inventory.GetFirstNodeOfType(ACHIEVED); }
	}

	public static int FetchPowerupLevelFromInventory(string item_id)
	{
		return Powerups.Int(item_id);
	}

	public static int FetchWeaponLevelFromInventory(string item_id)
	{
		return Weapons.Int(item_id);
	}

	/// <summary>
	/// Adds amt to the stored level, for example from 2 to 3 with the default amt of 1, and writes
	/// the result into the Powerups node under item_id.
	/// </summary>
	public static void UpdatePowerupLevel(string item_id, int amt = 1)
	{
		int level = FetchPowerupLevelFromInventory(item_id);
		inventory.Seti(POWERUPS, level + amt, item_id);
	}

	/// <summary>
	/// Syncs the powerup's own node, named by its ID, with the stats for its current DB level. The
	/// node is created the first time with level fields, AttackAll and, for the timed IDs,
	/// TimerOnHero. Level-dependent fields are rewritten on every call.
	/// </summary>
	public static void UpdatePowerup(string id)
	{
		DBTypes.POWERUPS pwup = DB.POWERUPS[id];
		// Multiplier powerups store damage as a whole-number percentage, so 1.5 becomes 150.
		bool multi = false;
		switch(pwup.ID)
		{
		case "ICEDAMMULTIPLY":
		case "FIREDAMMULTIPLY":
		case "POISONMULTIPLY":
		case "LIGHTDAMMULTIPLY":
		case "LIGHTSHIELD":
			multi = true;
			break;
		}
		// Both branches leave inventory.Node on this powerup's node: either because it was found,
		// or because the new node is positioned on again after AddNode. The node variable below
		// depends on this.
		if (inventory.PositionAtFirstNodeOfType(id) == false)
		{
			inventory.AddNode(pwup.ID, string.Format("Level={0}; LevelRequired={1}; LoopBeforeDestroy={2}",pwup.Level(),pwup.LevelRequired,pwup.LoopBeforeDestroy));
			inventory.PositionAtFirstNodeOfType(id);
			inventory.Node.Set("AttackAll", pwup.AttackAll ? "true" : "false");
			switch(pwup.ID)
			{
				case "ICEDAMMULTIPLY":
				case "FIREDAMMULTIPLY":
				case "POISONMULTIPLY":
				case "LIGHTDAMMULTIPLY":
				case "BERSERKER":
				case "HEALTHBOOST":
					inventory.Node.Set("TimerOnHero", "true");
					break;
			}
		}
		// Level() is 1-based, so it is turned into an array index; a level of 0 leaves the node
		// without damage, duration or cost fields.
		int level = pwup.Level() - 1;
		if (level < 0) return;
		cmlData node = inventory.Node;

		// A single-entry damage array is used for every level and is never scaled by 100, even for
		// multipliers.
		if (pwup.AttackDamage.Length > 1)
		{
			node.Seti("AttackDamage", multi ? (int)(pwup.AttackDamage[level] * 100.0f) : (int)pwup.AttackDamage[level]);
		}
		else node.Seti("AttackDamage", (int)pwup.AttackDamage[0]);

		if (pwup.Duration.Length > 0)
		{
			// Levels past the end of Duration reuse its last entry; for example, index 4 with
			// three durations gives Duration[2].
			node.Seti("Duration", level >= pwup.Duration.Length ? pwup.Duration[pwup.Duration.Length-1] : pwup.Duration[level]);
		}
		node.Seti("EquipCost", pwup.cost);
	}

	/// <summary>
	/// Pays and returns true only when the balance covers the amount. Otherwise coins stay
	/// untouched, the purchase dialog opens and false is returned.
	/// </summary>
	public static bool PayOrDoIAP(int amount)
	{
		//if not enough show in app purchase
		if (Coins >= amount)
		{
			Pay(amount);
			return true;
		}
		ShowInAppPurchaseDialog();
		return false;
	}

	public static void ShowInAppPurchaseDialog()
	{
		// Only one shop may exist, so an open one means nothing is done.
		GKSIAP shop = GameObject.FindObjectOfType<GKSIAP>();
		if(null != shop)
		{
			return;
		}
		
		shop = GameObject.Instantiate(Resources.Load<GKSIAP>("Prefabs/GKSIAP"));
		
		// On iPhone X, outside the game scene, the shop is shrunk to 80%.
		if (UIUtilities.CheckIphoneX())
		{
			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "_3_GameScene")
			{
				shop.transform.localScale *= 0.8f;
			}
		}
	}

	/// <summary>
	/// Nothing here stops the balance from going below zero; callers check first, as PayOrDoIAP
	/// does. Listeners get the new balance through OnGoldUpdated.
	/// </summary>
	public static int Pay(int amount)
	{
		Inventory.Coins -= amount;
		GKSEvents.OnGoldUpdated(Inventory.Coins);
		return Coins;
	}

	/// <summary>
	/// Play, win and continue counts live in one node each, keyed by the level number as a string;
	/// the Set methods add 1 to that count.
	/// </summary>
	public static bool LevelWon(int level)
	{
		return inventory.DoesHave(WON, 1, level.ToString());
	}

	public static int LevelWonCount(int level)
	{
		return inventory.Valuei(WON, level.ToString());
	}

	public static bool LevelPlayed(int level)
	{
		return inventory.DoesHave(PLAYED, 1, level.ToString());
	}

	public static int LevelPlayCount(int level)
	{
		return inventory.Valuei(PLAYED, level.ToString());
	}

	public static void SetLevelPlayed(int level)
	{
		inventory.Add(PLAYED, 1, level.ToString());
	}

	public static void SetLevelWon(int level)
	{
		inventory.Add(WON, 1, level.ToString());
	}

	public static int LevelContinueCount(int level)
	{
		return inventory.Valuei(CONTINUES, level.ToString());
	}

	public static void SetLevelContinue(int level)
	{
		inventory.Add(CONTINUES, 1, level.ToString());
	}

	public static void SetLevelScore(int level, int score)
	{
		inventory.Seti(SCORES, score, level.ToString());
	}

	public static void SetLevelStars(int level, int score)
	{
		inventory.Seti(STARSDBKEY, score, level.ToString());
	}

	public static void SetLevelXP(int level, int score)
	{
		inventory.Seti(XPPL, score, level.ToString());
	}

	public static int LevelScore(int level)
	{
		return inventory.Valuei(SCORES, level.ToString());
	}

	public static int LevelStars(int level)
	{
		return inventory.Valuei(STARSDBKEY, level.ToString());
	}

	public static int LevelXP(int level)
	{
		return inventory.Valuei(XPPL, level.ToString());
	}

	/// <summary>
	/// Grants coins by paying a negative amount: 50 becomes Coins -= -50, so the balance rises by
	/// 50 and the gold event still fires.
	/// </summary>
	public static int GetVirtualCurrency(int amount)
	{
		return Pay(-amount);
	}

	public static bool HasNode(string node)
	{
		return inventory.PositionAtFirstNodeOfType(node);
	}

	public static bool HasAchievement(DBTypes.ACHIEVEMENTS.eID id)
	{
		return Inventory.Achieved.Int(id.ToString()) > 0;
	}

	/// <summary>
	/// Records the unlock locally, raises the local event and analytics, and submits to Google Play
	/// only when AchievementManager reports it is ready.
	/// </summary>
	public static void AwardAchievement(DBTypes.ACHIEVEMENTS.eID id)
	{

		Inventory.Achieved.Seti(id.ToString(), 1);
		
		GKSEvents.OnAchievementUnlocked(id);
		
		GKSGoogleAnalithics.CreateAchievementEvent(id, 1);
		if(AchievementManager.isReady)
		{
			//get id
			DBTypes.ACHIEVEMENTS a = GKSAchievements.AchievementByID(id);
			AchievementManager.SubmitAchievementAndroid(a.GoogleID);
		}
		
	}

	/// <summary>
	/// Equipped powerups are stored as EQ0 to EQ3 in the Data node. Clearing a slot deletes its
	/// Stock entry and its key, then moves the higher slots down to close the gap. For example,
	/// clearing slot 1 with all four filled moves EQ2 to EQ1 and EQ3 to EQ2, leaving EQ3 unset.
	/// </summary>
	public static void ClearPowerupSlot(int index)
	{
		cmlData data = Inventory.Data;
		if (data.defined.ContainsKey("EQ" + index))
		{
			Inventory.Stock.Remove(data.String("EQ" + index));
			data.Remove("EQ" + index);
		}
		
		//start at index and move one down
		for (int i = index + 1; i < 4; i++) ShiftPowerupASlotDown(i);
	}

	/// <summary>
	/// Finds the slot by item name; an item that is not equipped only logs an error.
	/// </summary>
	public static void ClearPowerupSlot(string name)
	{
		int pos = PowerupSlotNumber(name);
		if (pos < 0)
		{
			Debug.LogError(name + " was not an equipped powerup");
			return;
		}
		ClearPowerupSlot(pos);
	}

	/// <summary>
	/// An empty name clears the slot, which also shifts the later slots down, rather than storing a
	/// blank entry.
	/// </summary>
	public static void SetPowerup(int position, string name)
	{
		if (name == string.Empty) ClearPowerupSlot(position);
		else Data.Set("EQ" + position, name);
	}

	public static string GetPowerup(int position)
	{
		return Data.String("EQ" + position);
	}

	/// <summary>
	/// A stock of zero unequips the item, and unequipping also deletes its Stock entry. If the item
	/// is in no slot, the error is logged and Stock keeps its old value.
	/// </summary>
	public static void SetPowerupStock(string name, int value)
	{
		if (value == 0) ClearPowerupSlot(name);
		else Stock.Seti(name, value);
	}

	public static int GetPowerupStock(string name)
	{
		return Stock.Int(name);
	}

	public static int GetPowerupStock(int index)
	{
		return Stock.Int(Data.String("EQ" + index));
	}

	/// <summary>
	/// Moves slot index to index-1 and removes the old key. Only slots 1 to 3 that hold a value are
	/// moved, so a call past the last filled slot changes nothing.
	/// </summary>
	private static void ShiftPowerupASlotDown(int index)
	{
		string key = "EQ" + index;
		if (index <= 0 || index > 3 || Data.defined.ContainsKey(key) == false)
		{
			return;
		}
		SetPowerup(index - 1, Data.String(key));
		Data.Remove(key);
	}

	/// <summary>
	/// Returns the first of slots 0 to 3 holding this name, or -1 if none does.
	/// </summary>
	private static int PowerupSlotNumber(string name)
	{
		cmlData data = Inventory.Data;
		for (int i = 0; i < 4; i++) if (data.String("EQ" + i) == name) return i;
		return -1;
	}

	/// <summary>
	/// Only raises the unlocked stage count, never lowers it, and saves at once when it changes.
	/// </summary>
	public static void UnlockLevel(int level)
	{
		if (StagesUnlocked < level)
		{
			StagesUnlocked = level;
			SaveInventory();
		}
	}

	/// <summary>
	/// These pass-throughs read the field "value" unless another field is named.
	/// </summary>
	public static string Value(string name, string field = VALUE)
	{
		return inventory.Value(name, field);
	}

	public static int Valuei(string name, string field = VALUE)
	{
		return inventory.Valuei(name, field);
	}

	public static long Valuel(string name, string field = VALUE)
	{
		return inventory.Valuel(name, field);
	}

	public static float Valuef(string name, string field = VALUE)
	{
		return inventory.Valuef(name, field);
	}

	public static void Remove(string name)
	{
		inventory.Remove(name);
	}

	public static bool Add(string name, float amount, string field = VALUE)
	{
		return inventory.Add(name, amount, field);
	}

	//------------------------Data
	public static bool ShowArmoury
	{
		set { inventory.Seti(DATA, value ? 1 : 0, SARM); }
		get { return inventory.Valuei(DATA, SARM) > 0; }
	}

	public static bool MysteryBoxShown
	{
		set { inventory.Seti(DATA, value ? 1 : 0, "MBS"); }
		// The setter writes 0 or 1 but the getter asks DoesHave with 1, unlike the Valuei checks
		// used by its neighbours.
		get { return inventory.DoesHave(DATA, 1, "MBS"); }
	}

	/// <summary>
	/// This flag and the Shamus flags below are stored inverted: true writes 0 and false writes 1,
	/// and a stored 0 reads back as true.
	/// </summary>
	public static bool FirstIntroMessage
	{
		set { inventory.Seti(DATA, value ? 0 : 1, FI); }
		get { return inventory.Valuei(DATA, FI) == 0; }
	}

	public static bool NewlyUnlockedWeapon
	{
		set { inventory.Seti(DATA, value ? 1 : 0, NUW); }
		get { return inventory.Valuei(DATA, NUW) > 0; }
	}

	public static bool NewlyUnlockedPowerup
	{
		set { inventory.Seti(DATA, value ? 1 : 0, NUP); }
		get { return inventory.Valuei(DATA, NUP) > 0; }
	}

	public static int NoNudity
	{
		set { inventory.Seti(DATA, value, NN); }
		get { return inventory.Valuei(DATA, NN); }
	}

	public static bool ShamusFirstVideoTut
	{
		set { inventory.Seti(SHAMUS, value ? 0 : 1, FVT); }
		get { return inventory.Valuei(SHAMUS, FVT) == 0; }
	}

	public static bool ShamusFirstWeapon
	{
		set { inventory.Seti(SHAMUS, value ? 0 : 1, FW); }
		get { return inventory.Valuei(SHAMUS, FW) == 0; }
	}

	public static bool ShamusFirstLvlUp
	{
		set { inventory.Seti(SHAMUS, value ? 0 : 1, FLU); }
		get { return inventory.Valuei(SHAMUS, FLU) == 0; }
	}

	public static bool ShamusFirstWUpgrade
	{
		set { inventory.Seti(SHAMUS, value ? 0 : 1, FWU); }
		get { return inventory.Valuei(SHAMUS, FWU) == 0; }
	}

	public static bool ShamusFirstAllDead
	{
		set { inventory.Seti(SHAMUS, value ? 0 : 1, AD); }
		get { return inventory.Valuei(SHAMUS, AD) == 0; }
	}

	public static int ShamusPowerupGuidance
	{
		set { inventory.Seti(SHAMUS, value, SM); }
		get { return inventory.Valuei(SHAMUS, SM); }
	}

	/// <summary>
	/// Timers are stored as longs in the Data node through Setl and Valuel.
	/// </summary>
	public static long LivesTimer
	{
		set { inventory.Setl(DATA, value, LT); }
		get { return inventory.Valuel(DATA, LT); }
	}

	public static long MysteryTimer
	{
		set { inventory.Setl(DATA, value, MT); }
		get { return inventory.Valuel(DATA, MT); }
	}

	public static float MapPos
	{
		set { inventory.Setf(DATA, value, "mappos"); }
		get { return inventory.Valuef(DATA, "mappos"); }
	}

	public static string SelectedWeapon
	{
		set { inventory.Set(DATA, value, EQW); }
		// An empty or missing stored weapon falls back to the ID of the first entry in DB.WEAPONS.
		get
		{
			string value = inventory.Value(DATA, EQW);
			return string.IsNullOrEmpty(value) ? DB.WEAPONS[0].ID : value;
		}
	}
	
	public static int Language
	{
		set { inventory.Seti(DATA, value, LSTR); }
		get { return inventory.Valuei(DATA, LSTR); }
	}

	public static int NotificationPrompt
	{
		set { inventory.Seti(DATA, value, NP); }
		get { return inventory.Valuei(DATA, NP); }
	}

	public static int Kills
	{
		set { inventory.Seti(DATA, value, "Kills"); }
		get { return inventory.Valuei(DATA, "Kills"); }
	}

	public static int Deaths
	{
		set { inventory.Seti(DATA, value, Died); }
		get { return inventory.Valuei(DATA, Died); }
	}

	public static int Rebirths
	{
		set { inventory.Seti(DATA, value, Born); }
		get { return inventory.Valuei(DATA, Born); }
	}

	public static int Doubler
	{
		set { inventory.Seti(DATA, value, "Doubler"); }
		get { return inventory.Valuei(DATA, "Doubler"); }
	}

	public static int EatenMeat
	{
		set { inventory.Seti(DATA, value, EM); }
		get { return inventory.Valuei(DATA, EM); }
	}

	public static int HadADrink
	{
		set { inventory.Seti(DATA, value, HAD); }
		get { return inventory.Valuei(DATA, HAD); }
	}

	public static int PowerupsUsed
	{
		set { inventory.Seti(DATA, value, PUU); }
		get { return inventory.Valuei(DATA, PUU); }
	}

	//------------------------Data
	public static int Coins
	{
		set { inventory.Seti(COINS, value); }
		get { return inventory.Valuei(COINS); }
	}

	public static float BGVolume
	{
		set { inventory.Setf(SETTINGS, value, BGFX); }
		get { return inventory.Valuef(SETTINGS, BGFX); }
	}

	public static float SFXVolume
	{
		set { inventory.Setf(SETTINGS, value, SFX); }
		get { return inventory.Valuef(SETTINGS, SFX); }
	}

	/// <summary>
	/// These Settings flags are written as 1 or 0 but read as floats, where any value above zero
	/// means on.
	/// </summary>
	public static bool Notifications
	{
		set { inventory.Seti(SETTINGS, value ? 1 : 0, "Notify"); }
		get { return inventory.Valuef(SETTINGS, "Notify") > 0; }
	}

	public static bool AutoEquipScreen
	{
		set { inventory.Seti(SETTINGS, value ? 1 : 0, AE); }
		get { return inventory.Valuef(SETTINGS, AE) > 0; }
	}

	/// <summary>
	/// StagesUnlocked is stored as Stages in the Stats node; UnlockLevel is the path that raises it
	/// and saves.
	/// </summary>
	public static int StagesUnlocked
	{
		set { inventory.Seti(STATS, value, STAG); }
		get { return inventory.Valuei(STATS, STAG); }
	}

	public static int Lives
	{
		set { inventory.Seti(LIVES, value); }
		// A save that has never stored a count has full lives.
		get { return null == inventory.GetFirstNodeOfType(LIVES) ? DB.GAMEDATA[0].MaxLives : inventory.Valuei(LIVES); }
	}

	public static int LevelAtt
	{
		set { inventory.Seti(STATS, value, LA); }
		get { return inventory.Valuei(STATS, LA); }
	}

	public static int LevelDef
	{
		set { inventory.Seti(STATS, value, LD); }
		get { return inventory.Valuei(STATS, LD); }
	}

	public static int LevelHP
	{
		set { inventory.Seti(STATS, value, LHP); }
		get { return inventory.Valuei(STATS, LHP); }
	}

	public static int GiftCount
	{
		set { inventory.Seti(STATS, value, GIFTS); }
		get { return inventory.Valuei(STATS, GIFTS); }
	}

	/// <summary>
	/// This is the same Stats Level field that the default file sets to 1.
	/// </summary>
	public static int Level
	{
		set { inventory.Seti(STATS, value, "Level"); }
		get { return inventory.Valuei(STATS, "Level"); }
	}

	public static int Building
	{
		set { inventory.Seti(STATS, value, "Building"); }
		get { return inventory.Valuei(STATS, "Building"); }
	}

	public static int GameLevel
	{
		set { inventory.Seti(STATS, value, GL); }
		get { return inventory.Valuei(STATS, GL); }
	}

	public static int XP
	{
		set { inventory.Seti(STATS, value, EXP); }
		get { return inventory.Valuei(STATS, EXP); }
	}

	public static bool autoLoginGooglePlay
	{
		set { inventory.Seti(SETTINGS, value ? 1 : 0, "autoLoginGooglePlay"); }
		get { return inventory.Valuef(SETTINGS, "autoLoginGooglePlay") > 0; }
	}
	
	/// <summary>
	/// Inverted like FirstIntroMessage: setting true writes 0, and a stored 0 reads as true.
	/// </summary>
	public static bool firstTimeOpened
	{
		set { inventory.Seti(SETTINGS, value ? 0 : 1, "firstTimeOpened"); }
		get { return inventory.Valuef(SETTINGS, "firstTimeOpened") == 0; }
	}
}
