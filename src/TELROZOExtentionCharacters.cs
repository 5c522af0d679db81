/*
 * Extension methods that query and change the status effects attached to a character, plus element
 * rules for enemies. Every effect query starts from CurrentEffects. The other methods scan its
 * array for a powerup, an element, a PauseIdle flag or a tint. DecrementTimerOnEffects advances
 * timers for the listed powerups and makes frozen enemies skip a turn. The element helpers share
 * one cycle: fire to ice to lightning to poison and back to fire.
 */
using System;
using System.Collections.Generic;
using DBTypes;
using UnityEngine;
using MBS;
using UnityEngine.UI;
using GAF.Core;

public static class TELROZOExtentionCharacters {
    //--extending the character class with general attributres
    
    public static TELROZOSpecialEffects[] CurrentEffects (this TELROZOCharacterBase enemy) {
        // Inactive children are included, so effects on inactive objects are found by every method
        // here.
        return enemy.gameObject.GetComponentsInChildren<TELROZOSpecialEffects>(true);
    }

    public static void DisableEffect (this TELROZOCharacterBase enemy, POWERUPS powerup) {
        TELROZOSpecialEffects[] effects = enemy.CurrentEffects();
        if (null != effects) {
            for (int i = 0; i < effects.Length; i++) {
                // Stops at the first match; further effects of the same powerup stay enabled.
                if (effects[i].powerup == powerup) {
                    effects[i].DisableEffect();
                    break;
                }
            }
        }
    }

    public static TELROZOSpecialEffects FetchEffect (this TELROZOCharacterBase enemy, POWERUPS.eElement element) {
        TELROZOSpecialEffects[] effects = enemy.CurrentEffects();
        if (null != effects) {
            for (int i = 0; i < effects.Length; i++) {
                // Returns the first effect whose powerup has the element, or null when none does.
                if (effects[i].powerup.Element == element) {
                    return effects[i];
                }
            }
        }
        return (null);
    }

    public static bool IsInflictedWith (this TELROZOCharacterBase enemy, POWERUPS powerup) {
        TELROZOSpecialEffects[] effects = enemy.CurrentEffects();
        if (null != effects) {
            for (int i = 0; i < effects.Length; i++) {
                if (effects[i].powerup == powerup)
                    return true;
            }
        }

        //--return FALSE if everything else gets this far
        return false;
    }

    public static void DisablePreExistingEffect (this TELROZOCharacterBase enemy) {
        TELROZOSpecialEffects[] effects = enemy.CurrentEffects();
        if (null != effects) {
            for (int i = 0; i < effects.Length; i++) {
                // Every effect except the LIGHTSHIELD powerup is disabled; the shield is left
                // running.
                if (effects[i].powerup != DB.POWERUPS.LIGHTSHIELD)
                    effects[i].DisableEffect();
            }
        }
    }
    
    public static void DecrementTimerOnEffects (this TELROZOCharacterBase enemy) {
        TELROZOSpecialEffects[] effects = enemy.CurrentEffects();
        if (null != effects) {
            for (int i = 0; i < effects.Length; i++) {
                // Nuke effects never tick here. Of the rest, only the six listed IDs and FREEZE
                // have their timer decremented, and any other powerup is left as is.
                if (effects[i].IsNuke) continue;
                switch (effects[i].powerup.ID) {
                    case "ICEDAMMULTIPLY":
                    case "POISONMULTIPLY":
                    case "FIREDAMMULTIPLY":
                    case "LIGHTDAMMULTIPLY":
                    case "BERSERKER":
                    case "LIGHTSHIELD":
                        effects[i].DecrementActiveForTimer();
                        break;
                    case "FREEZE":
                        effects[i].DecrementActiveForTimer();
                        (enemy as TELROZOCharacterEnemy).SkipTurnWhenFrozen();
                        break;
                    default:
                        break;
                }
            }
        }
    }
    
    public static bool ShouldBeFrozen (this TELROZOCharacterBase enemy) {
        TELROZOSpecialEffects[] effects = enemy.CurrentEffects();
        if (null != effects) {
            for (int i = 0; i < effects.Length; i++) {
                // True when any effect's powerup has PauseIdle set, whatever its element.
                if (effects[i].powerup.PauseIdle)
                    return true;
            }
        }
        
        return (false);
    }
    
    public static float[] EffectTintColor (this TELROZOCharacterBase enemy) {
        // Defaults to four zeros, which are returned when no effect has a non-zero tint.
        float[] result = new float[4];
        
        TELROZOSpecialEffects[] effects = enemy.CurrentEffects();
        if (null != effects) {
            for (int i = 0; i < effects.Length; i++) {
                // The first effect with a real tint (a colour array not all zeros) is returned.
                if (null != effects[i].powerup.TintColor && Array.Exists(effects[i].powerup.TintColor, c => c != 0)) {
                    return (effects[i].powerup.TintColor);
                }
            }
        }
        
        return (result);
    }
    
    /// <summary>
    /// True when tile_type is the element after source in the cycle, e.g. FIRE with ICE. NONE or
    /// any other pair gives false, matching OppositeElement.
    /// </summary>
    public static bool ElementalOpposite (this ENEMIES.eElement source, ENEMIES.eElement tile_type) {
        switch (source) {
        case ENEMIES.eElement.FIRE:
            return tile_type == ENEMIES.eElement.ICE;
        case ENEMIES.eElement.ICE:
            return tile_type == ENEMIES.eElement.LIGHTNING;
        case ENEMIES.eElement.LIGHTNING:
            return tile_type == ENEMIES.eElement.POISON;
        case ENEMIES.eElement.POISON:
            return tile_type == ENEMIES.eElement.FIRE;
        }
        return (false);
    }
    
    public static ENEMIES.eElement OppositeElement (this ENEMIES.eElement source) {
        switch (source) {
        case ENEMIES.eElement.FIRE:
            return ENEMIES.eElement.ICE;
        case ENEMIES.eElement.ICE:
            return ENEMIES.eElement.LIGHTNING;
        case ENEMIES.eElement.LIGHTNING:
            return ENEMIES.eElement.POISON;
        case ENEMIES.eElement.POISON:
            return ENEMIES.eElement.FIRE;
        }
        return (ENEMIES.eElement.NONE);
    }
    
    public static bool IsChest (this ENEMIES source) {
        // Matches only IDs that begin with CHEST, not ones that contain it later.
        return source.ID.IndexOf("CHEST") == 0;
    }
    
    public static ENEMIES PickRandomEnemy (this ENEMIES enemies, string[] fromList) {
        // The receiver is not used; a null or empty list falls back to TELROZOLevel.RandomEnemy.
        if (null == fromList || fromList.Length == 0)
            return TELROZOLevel.RandomEnemy;
        
        List<string> list = new List<string>();
        foreach (string enemy in fromList) {
            // The placeholder entries NONE, RANDOM and DUMMY are skipped; if only these were
            // given, the fallback is used too.
            if (enemy == "NONE" || enemy == "RANDOM" || enemy == "DUMMY")
                continue;
            
            list.Add(enemy);
        }

        if (list.Count == 0)
            return TELROZOLevel.RandomEnemy;
        
        // The integer Range excludes its upper bound, so every index from 0 to Count-1 can be
        // drawn; the chosen ID must exist in DB.ENEMIES.
        string id = list[UnityEngine.Random.Range(0, list.Count)];
            
        return (DB.ENEMIES[id]);
    }
}
