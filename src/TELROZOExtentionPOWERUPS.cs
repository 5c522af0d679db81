/*
 * Extension methods giving a powerup its price, its owned level and its level-dependent values,
 * plus conversions between powerup and enemy elements. Level is the hub. It is 0 when the powerup
 * is not in Inventory.Powerups and is otherwise derived from the player's level. Unlock,
 * DurationAtLevel, DamageValue and AttackFramesIndex all read it.
 */
using System;
using DBTypes;
using UnityEngine;
using MBS;
using UnityEngine.UI;
using GAF.Core;

//--placing extention functions here for dealing with powerups
public static class TELROZOExtentionPOWERUPS {
    
    public static bool MatchesElement (this POWERUPS.eElement powerup_element, ENEMIES.eElement enemy_element) {
        switch (powerup_element) {
        case POWERUPS.eElement.FIRE:
            return enemy_element == ENEMIES.eElement.FIRE;
        case POWERUPS.eElement.ICE:
            return enemy_element == ENEMIES.eElement.ICE;
        case POWERUPS.eElement.LIGHTNING:
            return enemy_element == ENEMIES.eElement.LIGHTNING;
        case POWERUPS.eElement.POISON:
            return enemy_element == ENEMIES.eElement.POISON;
        default:
            return false;
        }
    }
    
    /// <summary>
    /// The source value is ignored and only the enemy element counts; NONE or any unlisted element
    /// becomes FIRE.
    /// </summary>
    public static POWERUPS.eElement FromEnemyElement (this POWERUPS.eElement source, ENEMIES.eElement element) {
        switch (element) {
        case ENEMIES.eElement.FIRE:
            return POWERUPS.eElement.FIRE;
        case ENEMIES.eElement.ICE:
            return POWERUPS.eElement.ICE;
        case ENEMIES.eElement.LIGHTNING:
            return POWERUPS.eElement.LIGHTNING;
        case ENEMIES.eElement.POISON:
            return POWERUPS.eElement.POISON;
        default:
            return POWERUPS.eElement.FIRE;
        }
    }
    
    public static int Cost (this POWERUPS source) {
        // Scales the base cost by the player's level and rounds to the nearest 500: cost 1200,
        // modifier 0.05 and level 3 give 1380, then 2.76 rounds to 3, so the price is 1500.
        return (int)Mathf.Round(source.cost * (1.0f + Inventory.Level*DB.GAMEDATA[0].powerupLevelCostModifier) / 500.0f) * 500;
    }
    
    public static int Level (this POWERUPS source) {
        if (Inventory.Powerups.Int(source.ID) == 0) {
            return 0;
        }
        
        // An owned powerup gets the player's level over 10, kept between 1 and 5: player level 5
        // gives 1 and player level 60 gives 5.
        int result = Mathf.Max(1, Mathf.Min(5, (int)Mathf.Round (Inventory.Level / 10)));
        
        return (result);
    }
    
    public static void Unlock (this POWERUPS source) {
        int lvl = source.Level();
        if (lvl == 0) {
            Inventory.Add("Powerups", 1, source.ID);
            Inventory.Add ("Stock", 1, source.ID);

            Inventory.NewlyUnlockedPowerup = true;
        }
    }
    
    public static int DurationAtLevel (this POWERUPS source, int level = -1) {
        if (level < 0)
            level = source.Level ();

        // Level is 1-based, so it is decremented into an index and clamped to the array: level 4
        // with three durations reads index 2, and level 0 reads index 0.
        if (--level >= source.Duration.Length)
            level = source.Duration.Length-1;
        if (level < 0)
            level = 0;
        
        return (source.Duration[level]);
    }
    
    public static float DamageValue (this POWERUPS source) {
        int level = source.Level();
        if (level < 1 || source.AttackDamage.Length == 0) {
            return 0f;
        }

        level--;
        // Levels past the table reuse its last entry; the earlier length check keeps the index at
        // 0 or above.
        while (level >= source.AttackDamage.Length) {
        	level--;
        };

		// The four storm powerups scale with the hero's attack: damage times (Attack + 1) from the
		// HERO_LEVELS row for Inventory.LevelAtt.
		if (source.ID == DB.POWERUPS.FIREBALLSTORM.ID || 
			source.ID == DB.POWERUPS.BLIZZARD.ID ||
			source.ID == DB.POWERUPS.LIGHTSTORM.ID ||
			source.ID == DB.POWERUPS.ACIDRAIN.ID) {
			float dmg = (source.AttackDamage[level] * (DB.HERO_LEVELS[Inventory.LevelAtt].Attack+1));
			return (dmg);
		}	

        return (source.AttackDamage[level]);
    }
    
    //--gets the uint dealing with Frames based on current level, as a parsed array of uints indexed into GAF
    public static uint[] AttackFramesIndex (this POWERUPS source) {
        if (string.Empty == source.AttackFrames) {
            return null;
        }
       
        int level = source.Level();
        if (level == 0 || source.AttackDamage.Length == 0) {
            return null;
        }

        // AttackFrames holds one comma list of frame numbers per level, split by '|'. For example,
        // "3,7|5,9" at level 2 gives {5, 9}; a non-numeric tag makes uint.Parse throw.
        string[] frames = source.AttackFrames.Split('|');
        if (--level >= frames.Length)
            level = frames.Length-1;

        string[] tags = frames[level].Split(',');
        uint[] result = new uint[tags.Length];
        for (int i = 0; i < tags.Length; i++) {
            result[i] = uint.Parse (tags[i]);
        }
        return result;
    }
    
    public static bool InstantAttack (this POWERUPS source) {
        return source.Duration.Length == 1 && source.Duration[0] == 1;
    }
}
