/*
 * Grants one-time achievements by reading and updating player state held in Inventory, with every
 * award guarded by Inventory.HasAchievement so an achievement is only awarded while not yet held.
 * Gameplay code calls the small event hooks when something happens, such as a death, a purchase or
 * a chain. AwardAchievements instead sweeps the achievement IDs and compares stored counters
 * against fixed thresholds. The start-of-level and end-of-level hooks check the language setting
 * and how often the current level has been played.
 */
using System;
using UnityEngine;

public static class TELROZOAchievements
{
	/// <summary>
	/// Linear scan of DB.ACHIEVEMENTS that returns the first entry whose ID matches, or null when
	/// no entry has that ID.
	/// </summary>
	public static DBTypes.ACHIEVEMENTS AchievementByID(DBTypes.ACHIEVEMENTS.eID id)
	{
		for (int i = 0; i < DB.ACHIEVEMENTS.Length; i++)
		{
			if (DB.ACHIEVEMENTS[i].ID == id)
			{
				return DB.ACHIEVEMENTS[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The three checks are independent, so an enemy matching none of the listed DB.ENEMIES entries
	/// awards nothing.
	/// </summary>
	public static void DeathByEnemy(DBTypes.ENEMIES enemy)
	{
		if (enemy == DB.ENEMIES.OGRE && !Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.Ogre_before_you_know_it))
		{
			Inventory.AwardAchievement(DBTypes.ACHIEVEMENTS.eID.Ogre_before_you_know_it);
		}
		if (enemy == DB.ENEMIES.DRAGON && !Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.Crisy_Skin))
		{
			Inventory.AwardAchievement(DBTypes.ACHIEVEMENTS.eID.Crisy_Skin);
		}
		if (enemy == DB.ENEMIES.ALIENQUEEN && !Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.Game_Over_Man))
		{
			Inventory.AwardAchievement(DBTypes.ACHIEVEMENTS.eID.Game_Over_Man);
		}
	}

	public static void AttackByEnemy(DBTypes.ENEMIES enemy)
	{
		if (enemy == DB.ENEMIES.MUMMY && !Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.Mummies_Kiss))
		{
			Inventory.AwardAchievement(DBTypes.ACHIEVEMENTS.eID.Mummies_Kiss);
		}
	}

	/// <summary>
	/// Like the other single-award hooks below, repeated calls are harmless because the
	/// HasAchievement check turns later calls into no-ops.
	/// </summary>
	public static void MeetTheKing()
	{
		if (!Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.Your_Highness))
		{
			Inventory.AwardAchievement(DBTypes.ACHIEVEMENTS.eID.Your_Highness);
		}
	}

	public static void DrinkOrcJuice()
	{
		if (!Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.Freshly_Squeezed_Orc_Juice))
		{
			Inventory.AwardAchievement(DBTypes.ACHIEVEMENTS.eID.Freshly_Squeezed_Orc_Juice);
		}
	}

	public static void ReviveByVideo()
	{
		if (!Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.The_Game_Developer_Thanks))
		{
			Inventory.AwardAchievement(DBTypes.ACHIEVEMENTS.eID.The_Game_Developer_Thanks);
		}
	}

	public static void DragonSlayer()
	{
		if (!Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.Dragon_Slayer))
		{
			Inventory.AwardAchievement(DBTypes.ACHIEVEMENTS.eID.Dragon_Slayer);
		}
	}

	public static void SellAWeapon()
	{
		if (!Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.The_Merchant))
		{
			Inventory.AwardAchievement(DBTypes.ACHIEVEMENTS.eID.The_Merchant);
		}
	}

	public static void BuyAWeapon()
	{
		if (!Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.I_like_new_toys))
		{
			Inventory.AwardAchievement(DBTypes.ACHIEVEMENTS.eID.I_like_new_toys);
		}
	}

	public static void CompleteTheGame()
	{
		if (!Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.To_the_Victor))
		{
			Inventory.AwardAchievement(DBTypes.ACHIEVEMENTS.eID.To_the_Victor);
		}
	}

	public static void GoBezerk()
	{
		if (!Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.Bezerke))
		{
			Inventory.AwardAchievement(DBTypes.ACHIEVEMENTS.eID.Bezerke);
		}
	}

	/// <summary>
	/// Only one tier is tried per call: 10–14 tries GREAT, 15–19 tries AWESOME, and 20 or more
	/// tries EPIC. For example, a first chain of 25 awards EPIC but not GREAT or AWESOME, and a
	/// count of 9 or less awards nothing.
	/// </summary>
	public static void ChainReaction(int count)
	{
		if (count > 9)
		{
			if (count > 14)
			{
				if (count > 19)
				{
					if (!Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.You_are_EPIC))
					{
						Inventory.AwardAchievement(DBTypes.ACHIEVEMENTS.eID.You_are_EPIC);
					}
				}
				else if (!Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.You_are_AWESOME))
				{
					Inventory.AwardAchievement(DBTypes.ACHIEVEMENTS.eID.You_are_AWESOME);
				}
			}
			else if (!Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.You_are_GREAT))
			{
				Inventory.AwardAchievement(DBTypes.ACHIEVEMENTS.eID.You_are_GREAT);
			}
		}
	}

	public static void AwardAchievements()
	{
		// The count of defined enum values is cast to an eID and used as the exclusive upper
		// bound. The loop therefore visits the numeric values from First_Blood up to that count
		// minus one.
		int length = Enum.GetValues(typeof(DBTypes.ACHIEVEMENTS.eID)).Length;
		for (DBTypes.ACHIEVEMENTS.eID eID = DBTypes.ACHIEVEMENTS.eID.First_Blood; eID < (DBTypes.ACHIEVEMENTS.eID)length; eID++)
		{
			// Held achievements are skipped before the switch, so the cases below only decide
			// whether a missing one is now earned.
			if (Inventory.HasAchievement(eID))
			{
				continue;
			}
			// IDs without a case, such as those granted by the event hooks above, fall through the
			// switch and are left alone.
			switch (eID)
			{
			case DBTypes.ACHIEVEMENTS.eID.First_Blood:
				// All the counter checks are strict, so "> 0" means at least 1 and "> 9" means at
				// least 10.
				if (Inventory.Kills > 0)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			case DBTypes.ACHIEVEMENTS.eID.Fists_Of_Fury:
				if (Inventory.Kills > 9)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			case DBTypes.ACHIEVEMENTS.eID.The_Veteran:
				if (Inventory.Kills > 99)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			case DBTypes.ACHIEVEMENTS.eID.The_Conqueror:
				if (Inventory.Kills > 249)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			case DBTypes.ACHIEVEMENTS.eID.Live_Fast_Die_Young:
				if (Inventory.Deaths > 0)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			case DBTypes.ACHIEVEMENTS.eID.Live_Die_Repeat:
				if (Inventory.Deaths > 9)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			case DBTypes.ACHIEVEMENTS.eID.Never_Give_Up:
				if (Inventory.Deaths > 999)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			case DBTypes.ACHIEVEMENTS.eID.Lets_make_some_money:
				if (Inventory.Doubler > 0)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			case DBTypes.ACHIEVEMENTS.eID.I_love_to_make_money:
				if (Inventory.Doubler > 9)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			case DBTypes.ACHIEVEMENTS.eID.Money_Bags:
				if (Inventory.Doubler > 99)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			case DBTypes.ACHIEVEMENTS.eID.You_got_some_skills:
			case DBTypes.ACHIEVEMENTS.eID.You_got_the_Mad_Skills:
			case DBTypes.ACHIEVEMENTS.eID.Legend:
			case DBTypes.ACHIEVEMENTS.eID.You_are_just_Showing_Off:
			{
				// Counts the star entries whose value is 3 or more. This count is rebuilt
				// separately for each of these four IDs the loop reaches.
				int num = 0;
				MBS.cmlData stars = Inventory.Stars;
				string[] allKeys = stars.Keys;
				if (allKeys.Length > 1)
				{
					// The loop starts at index 1, so the first key is never counted. With zero or
					// one keys, num stays 0.
					for (int i = 1; i < allKeys.Length; i++)
					{
						if (stars.Int(allKeys[i]) > 2)
						{
							num++;
						}
					}
				}
				// Each ID has its own threshold of more than 9, 19, 49 or 99 qualifying entries.
				// Because the outer loop visits each ID separately, a count of 25 awards both
				// You_got_some_skills and You_got_the_Mad_Skills in the same sweep.
				if ((num > 9 && eID == DBTypes.ACHIEVEMENTS.eID.You_got_some_skills) || (num > 19 && eID == DBTypes.ACHIEVEMENTS.eID.You_got_the_Mad_Skills) || (num > 49 && eID == DBTypes.ACHIEVEMENTS.eID.Legend) || (num > 99 && eID == DBTypes.ACHIEVEMENTS.eID.You_are_just_Showing_Off))
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			}
			case DBTypes.ACHIEVEMENTS.eID.Magicians_Apprentice:
				if (Inventory.PowerupsUsed > 4)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			case DBTypes.ACHIEVEMENTS.eID.Feel_the_Power:
				if (Inventory.PowerupsUsed > 9)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			case DBTypes.ACHIEVEMENTS.eID.Tremble_before_me:
				if (Inventory.PowerupsUsed > 99)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			case DBTypes.ACHIEVEMENTS.eID.Life_Savings:
				// A coin total of 100000 or more qualifies here; Who_wants_to_be_a_Millionaire
				// needs 1000000 or more.
				if (Inventory.Coins > 99999)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			case DBTypes.ACHIEVEMENTS.eID.Who_wants_to_be_a_Millionaire:
				if (Inventory.Coins > 999999)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			case DBTypes.ACHIEVEMENTS.eID.Thirst_Quench:
				if (Inventory.HadADrink > 0)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			case DBTypes.ACHIEVEMENTS.eID.Thirst_Quench_and_Stagger:
				if (Inventory.HadADrink > 9)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			case DBTypes.ACHIEVEMENTS.eID.Meaty_Treat:
				if (Inventory.EatenMeat > 0)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			case DBTypes.ACHIEVEMENTS.eID.You_dont_make_friend_with_Salad:
				if (Inventory.EatenMeat > 9)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			case DBTypes.ACHIEVEMENTS.eID.Carnivore:
				if (Inventory.EatenMeat > 19)
				{
					Inventory.AwardAchievement(eID);
				}
				break;
			}
		}
	}

	public static void AwardStartOfLevelAchievements()
	{
		// Each award needs Inventory.Language to equal one specific stored code, and both checks
		// run on every call.
		if (!Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.Yes_Comrade) && Inventory.Language == 10)
		{
			Inventory.AwardAchievement(DBTypes.ACHIEVEMENTS.eID.Yes_Comrade);
		}
		if (!Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.The_Conquistador) && Inventory.Language == 1)
		{
			Inventory.AwardAchievement(DBTypes.ACHIEVEMENTS.eID.The_Conquistador);
		}
	}

	public static void AwardEndOfLevelAchievements()
	{
		// Grinder is only considered once Flash_Back is already held, so a single call never
		// awards both. For example, a play count of 5 with Flash_Back missing awards only
		// Flash_Back, and Grinder waits for a later call.
		if (!Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.Flash_Back))
		{
			// A play count above 1 means the current level has been played at least twice.
			if (Inventory.LevelPlayCount(TELROZOLevel.CurrentLevelInfo.ID) > 1)
			{
				Inventory.AwardAchievement(DBTypes.ACHIEVEMENTS.eID.Flash_Back);
			}
		}
		else if (!Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.Grinder) && Inventory.LevelPlayCount(TELROZOLevel.CurrentLevelInfo.ID) > 4)
		{
			Inventory.AwardAchievement(DBTypes.ACHIEVEMENTS.eID.Grinder);
		}
	}
}
