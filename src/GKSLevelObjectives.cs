/*
 * Tracks a single level goal and its UI icon and counter. Init parses the goal type and its
 * parameters and picks an icon. UpdateCounter accumulates progress and shows how much is left, and
 * Completed evaluates the goal. CLEAR goals are evaluated differently: each read of Completed
 * recounts matching infected tiles on the jewel grid and refreshes the counter, so reading the
 * property changes state.
 */
using UnityEngine;
using UnityEngine.UI;

public class GKSLevelObjectives : MonoBehaviour {

    public Sprite killcount;
    public Sprite gems_tiles;
    public Sprite meat_tiles;
    public Sprite veggies_tiles;
    public Sprite drink_tiles;
    public Sprite key_tiles;
    public Sprite fancygem_tiles;

    public Sprite fire_tiles;
    public Sprite ice_tiles;
    public Sprite poison_tiles;
    public Sprite lightning_tiles;

    public Sprite clear_poison_tile;
    public Sprite clear_stone_tile;
    public Sprite clear_fire_tile;
    public Sprite clear_ice_tile;

    [System.NonSerialized]
    public LevelObjectiveTypes objective;	//parsed ation type
    [System.NonSerialized]
    public string s_param;						// string paramator
    [System.NonSerialized]
    public int i_param;							// int paramator
    [System.NonSerialized]
    public int achieved;							// how every mutch has been done

    // UI ELEMENTS
    public Text counter;
    public Image icon;
    public Image completed;

    public Animator icon_pulse_animator;

    public bool Completed
    {
        get
        {
            switch (objective)
            {
                // MAXKILLS counts as complete while achieved stays at or under the limit.
                // UpdateCounter never raises achieved for this type.
                case LevelObjectiveTypes.MAXKILLS: return achieved <= i_param;
                case LevelObjectiveTypes.COLLECT:
                case LevelObjectiveTypes.MINKILLS:
                case LevelObjectiveTypes.MINTILES:
                    return achieved >= i_param;
                case LevelObjectiveTypes.CLEAR:
                    // The remaining tile count overwrites i_param on every read. For example, 3
                    // fire tiles left shows "3" and is not complete; 0 tiles shows the completed
                    // mark.
                    i_param = CountTiles(s_param);
                    counter.text = i_param.ToString();
                    bool c = (i_param == 0);
                    completed.gameObject.SetActive(c);
                    counter.gameObject.SetActive(!c);
                    return c;
                default:
                    // Unknown objective types never complete.
                    return false;
            }
        }
    }

    public void OnRemainingMovesChange()
    {
        if(false == this.Completed)
        {
            // Restarts the pulse from its beginning on layer 0. Reading Completed here also
            // refreshes the display for CLEAR goals.
            icon_pulse_animator.Play("PulseGoal", 0, 0);
        }
    }

    /// <summary>
    /// o must be the exact name of a LevelObjectiveTypes value, or Enum.Parse throws. A non-numeric
    /// i leaves i_param at 0, because TryParse writes 0 on failure.
    /// </summary>
    public void Init(string o, string i, string s)
    {
        int iparam = 0;
        int.TryParse(i, out iparam);

        i_param = iparam;
        s_param = s;

        objective = (LevelObjectiveTypes)System.Enum.Parse(typeof(LevelObjectiveTypes), o);
        achieved = 0;

        switch (objective)
        {
            case LevelObjectiveTypes.MINTILES:
                // An s_param with no matching case leaves the icon's current sprite in place.
                switch (s_param)
                {
                    case "GEM":
                        icon.sprite = gems_tiles;
                        break;
                    case "MEAT":
                        icon.sprite = meat_tiles;
                        break;
                    case "VEGGIES":
                        icon.sprite = veggies_tiles;
                        break;
                    case "DRINK":
                        icon.sprite = drink_tiles;
                        break;
                    case "KEY":
                        icon.sprite = key_tiles;
                        break;
                    case "FIRE":
                        icon.sprite = fire_tiles;
                        break;
                    case "ICE":
                        icon.sprite = ice_tiles;
                        break;
                    case "LIGHTNING":
                        icon.sprite = lightning_tiles;
                        break;
                    case "POISON":
                        icon.sprite = poison_tiles;
                        break;
                   case "FANCYGEM":
                        icon.sprite = fancygem_tiles;
                        break;
                }
                break;
            case LevelObjectiveTypes.CLEAR:
                switch(s_param)
                    {
                    case "STONE":
                        icon.sprite = clear_stone_tile;
                        break;
                    case "POISON":
                        icon.sprite = clear_poison_tile;
                        break;
                    case "FIRE":
                        icon.sprite = clear_fire_tile;
                        break;
                    case "ICE":
                        icon.sprite = clear_ice_tile;
                        break;
                }
                break;
            case LevelObjectiveTypes.COLLECT:
                switch (s_param)
                {
                    case "FANCYGEM":
                        icon.sprite = fancygem_tiles;
                        break;
                    case "GEM":
                        icon.sprite = gems_tiles;
                        break;
                    case "MEAT":
                        icon.sprite = meat_tiles;
                        break;
                    case "VEGGIES":
                        icon.sprite = veggies_tiles;
                        break;
                    case "DRINK":
                        icon.sprite = drink_tiles;
                        break;
                    case "KEY":
                        icon.sprite = key_tiles;
                        break;
                }
                break;
            // Kill-based objectives all use the kill count icon.
            default:
                icon.sprite = killcount;

                break;
        }

        // Shows the full amount still needed. For CLEAR this is the parsed number until Completed
        // first recounts the tiles.
        UpdateCounter(0);
    }

    int CountTiles(string type)
    {
        int c = 0;

        // With no jewel panel instance the count is 0, which Completed reads as a cleared goal.
        if (!GKSJewelsPanel.Instance) { return 0; }


        GKSTile[,] grid = GKSJewelsPanel.grid;

       
        int w = grid.GetLength(0);
        int h = grid.GetLength(1);

        GKSTile tmp;

        for (int x = 0; x < w; x++)
        {
            for (int y = 0; y < h; y++)
            {
                tmp = grid[x, y];
                // Only infected tiles are counted; POISON matches the SLIME infection type, and an
                // unlisted type counts nothing.
                if (tmp.isInfected)
                {
                    switch (type)
                    {
                        case "STONE":
                            if(tmp.InfectionType == DBTypes.ENEMIES.eSpecialAttacks.STONE)
                            {
                                c++;
                            }
                            break;
                        case "FIRE":
                            if (tmp.InfectionType == DBTypes.ENEMIES.eSpecialAttacks.FIRE)
                            {
                                c++;
                            }
                            break;
                        case "ICE":
                            if (tmp.InfectionType == DBTypes.ENEMIES.eSpecialAttacks.ICE)
                            {
                                c++;
                            }
                            break;
                        case "POISON":
                            if (tmp.InfectionType == DBTypes.ENEMIES.eSpecialAttacks.SLIME)
                            {
                                c++;
                            }
                            break;

                    }
                }
            }
        }
        return c;
    }

    public void UpdateCounter(int amt)
    {
        // MAXKILLS never adds to achieved through this method. Other types stop adding once they
        // reach i_param, and a single large amount stops at it.
        if (objective != LevelObjectiveTypes.MAXKILLS)
        {
            if (achieved < i_param)
            {
                achieved = Mathf.Min(achieved + amt, i_param);
            }
        }

        // Shows what is left: a target of 10 with 7 achieved shows "3".
        counter.text = (i_param - achieved).ToString();

        // Completion display is driven by the counter text, so only a remaining amount of exactly
        // 0 shows the completed mark.
        completed.gameObject.SetActive((counter.text == "0"));
        counter.gameObject.SetActive((counter.text != "0"));
    }

    public void ResetAchievement()
    {
        // The counter text keeps its old value until UpdateCounter runs again.
        achieved = 0;
    }

	

}
