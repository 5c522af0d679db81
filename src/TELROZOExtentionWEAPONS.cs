/*
 * Weapon ownership and stats, all based on the level stored under the weapon's ID in
 * Inventory.Weapons, where 0 means not owned. Unlock, Upgrade and Sell change that level, and the
 * other methods turn it into an array index.
 */
using System.Collections.Generic;
using DBTypes;
using UnityEngine;
using MBS;
using UnityEngine.UI;
using GAF.Core;

public static class TELROZOExtentionWEAPONS {
    
    public static void Unlock (this WEAPONS w) {
        cmlData getter = Inventory.Weapons;
        if (getter.Int(w.ID) == 0) {
            getter.Seti(w.ID, 1);
            // The armoury flags are set only when the weapon data holds more than two keys after
            // this unlock.
            if (getter.Keys.Length > 2) {
                Inventory.ShowArmoury = true;
                Inventory.NewlyUnlockedWeapon = true;
                WMap.auto_open_equipment = true;
            }
        }
    }

    public static int Level(this WEAPONS source, bool next = false) {
        int level = Inventory.Weapons.Int(source.ID);
        if (next) {
            return (level < source.MaxLevel ? level + 1: level);
        }
        return (level);
    }

    public static int SellValue(this WEAPONS source) {
        // The price is the base plus half of upgradeCostAmount[level - 2]. For example, sell 100
        // with {200, 400} at level 3 gives 300; at level 2 or below only the base is paid.
        int lvl = source.Level() - 1;
        int result = source.sell;
        if (lvl > 0) {
            result += (int)(source.upgradeCostAmount[lvl-1] * 0.5f);
        }
        
        return (result);
    }
    
    public static void Sell (this WEAPONS source) {
        // The value is taken before Remove, because SellValue reads the level that Remove clears.
        int val = source.SellValue();
        Inventory.Pay(-val);
        Inventory.Weapons.Remove(source.ID);
        
        TELROZOEvents.OnWeaponSold(source);
    }

    public static void Upgrade (this WEAPONS source) {
        int lvl = source.Level();
        if (lvl < source.MaxLevel && lvl > 0)
            Inventory.Weapons.Seti(source.ID, ++lvl);
    }

    public static int AttackBonus (this WEAPONS source, bool next = false) {
        // With next, the level one ahead is read. The 1-based level becomes an index clamped to
        // the array, so level 0 reads index 0 and levels past the end reuse the last entry.
        int level = source.Level(next) - 1;
        if (level >= source.Attack.Length)
            level = source.Attack.Length - 1;
        if (level < 0)
            level = 0;
            
        return (source.Attack[level]);
    }
	
	public static int DefenseBonus (this WEAPONS source, bool next = false) {
        int level = source.Level(next) -1;
        if (level >= source.Defense.Length)
            level = source.Defense.Length - 1;
        if (level < 0)
            level = 0;

        return (source.Defense[level]);
    }
	
	public static int HealthBonus (this WEAPONS source, bool next = false) {
        int level = source.Level(next) - 1;
        if (level >= source.Health.Length)
            level = source.Health.Length - 1;
        if (level < 0)
            level = 0;

		if (level < 0)
            level = 0;
            
        return (source.Health[level]);
    }
}
