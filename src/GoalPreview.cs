/*
 * Builds one goal line for the level-start screen from an objective type, a count and an optional
 * kind string. SpawnInstance instantiates the prefab from Resources, and SetIcon then picks the
 * icon and text for the objective. It finishes by resizing the text, the root rect and the icon
 * position to fit. Kinds that match no case leave the icon, and for COLLECT also the text, as they
 * were.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GoalPreview : MonoBehaviour
{
    public TextMeshProUGUI goal_text;
    public Image goal_icon;
    /// <summary>
    /// Indexed by the objective enum's numeric value, so MINTILES, MAXKILLS and CLEAR each need a
    /// label at their own index.
    /// </summary>
    public string[] goal_labels = { "Defeat {0}", "Find {0}", "Collect {0}", "Defeat max {0}" };
    public Sprite moves;
    public Sprite minkills;
    public Sprite gems;
    public Sprite fancygems;
    public Sprite key;
    public Sprite meat;
    public Sprite veggies;
    public Sprite drink;
    public Sprite fire;
    public Sprite ice;
    public Sprite lightning;
    public Sprite poison;
    public Sprite maxkills;

    public Sprite stone_clear;
    public Sprite fire_clear;
    public Sprite ice_clear;
    public Sprite poison_clear;

    private static Dictionary<string, int> bem;

    /// <summary>
    /// Loads the prefab from Resources on each call and returns a new copy.
    /// </summary>
    public static GoalPreview SpawnInstance()
    {
        return (Instantiate(Resources.Load<GoalPreview>("Prefabs/LevelStartGoalPrefab")));
    }

    public void SetIcon(LevelObjectiveTypes objective, int value, string specify, int goal_index)
    {
        goal_text.characterSpacing = DTranslation.characterSpacing;

        switch (objective)
        {
            // Sets only the icon; the text keeps whatever it held before.
            case LevelObjectiveTypes.MINMOVES:
                goal_icon.sprite = moves;
                break;
            case LevelObjectiveTypes.MINKILLS:
                goal_icon.sprite = minkills;

                goal_text.text = string.Format(DB.COPY.level_start_defeatmonsters.copy, value);
                break;
            case LevelObjectiveTypes.MINTILES:
                // specify must be non-null here, since it is lowercased for matching. The label
                // then gets the value and the upper-cased kind, e.g. 5 and "meat" give
                // Format(label, 5, "MEAT").
                switch (specify.ToLower())
                {
                    case "gem":
                        goal_icon.sprite = gems;
                        break;
                    case "meat":
                        goal_icon.sprite = meat;
                        break;
                    case "veggies":
                        goal_icon.sprite = veggies;
                        break;
                    case "drink":
                        goal_icon.sprite = drink;
                        break;
                    case "key":
                        goal_icon.sprite = key;
                        break;
                    case "fire":
                        goal_icon.sprite = fire;
                        break;
                    case "ice":
                        goal_icon.sprite = ice;
                        break;
                    case "lightning":
                        goal_icon.sprite = lightning;
                        break;
                    case "poison":
                        goal_icon.sprite = poison;
                        break;
                }
                goal_text.text = string.Format(goal_labels[(int)objective], value, specify.ToUpper());
                break;
            case LevelObjectiveTypes.MAXKILLS:
                goal_icon.sprite = maxkills;
                goal_text.text = string.Format(goal_labels[(int)objective], value);
                break;
            case LevelObjectiveTypes.COLLECT:
                // Text comes from per-kind copy entries rather than goal_labels; both gem kinds
                // share the same copy.
                switch (specify.ToLower())
                {
                    case "fancygem":
                        goal_icon.sprite = fancygems;
                        goal_text.text = string.Format(DB.COPY.level_start_collectgems.copy, value);
                        break;
                    case "gem":
                        goal_icon.sprite = gems;
                        goal_text.text = string.Format(DB.COPY.level_start_collectgems.copy, value);
                        break;
                    case "meat":
                        goal_icon.sprite = meat;
                        goal_text.text = string.Format(DB.COPY.level_start_collectmeat.copy, value);
                        break;
                    case "veggies":
                        goal_icon.sprite = veggies;
                        goal_text.text = string.Format(DB.COPY.level_start_collectveggies.copy, value);
                        break;
                    case "drink":
                        goal_icon.sprite = drink;
                        goal_text.text = string.Format(DB.COPY.level_start_collectales.copy, value);
                        break;
                    case "key":
                        goal_icon.sprite = key;
                        goal_text.text = string.Format(DB.COPY.level_start_collectkeys.copy, value);
                        break;
                }
                break;
            case LevelObjectiveTypes.CLEAR:
                // Matching here is case-sensitive on upper-case names, and a null specify skips
                // the icon but is still formatted into the text.
                if (specify != null)
                    switch (specify)
                    {
                        case "STONE":
                            goal_icon.sprite = stone_clear;
                            break;
                        case "FIRE":
                            goal_icon.sprite = fire_clear;
                            break;
                        case "ICE":
                            goal_icon.sprite = ice_clear;
                            break;
                        case "POISON":
                            goal_icon.sprite = poison_clear;
                            break;
                    }

                goal_text.text = string.Format(goal_labels[(int)objective], specify);
                break;
        }

        // Forces a mesh rebuild so preferredWidth reflects the new text before it is used for
        // layout.
        goal_text.ForceMeshUpdate();
        goal_text.rectTransform.sizeDelta = new Vector2(goal_text.preferredWidth, goal_text.preferredHeight);
        // The x offset grows with the text width, e.g. width 200 gives 200/5 + 155 = 195.
        goal_text.transform.localPosition = new Vector2(goal_text.preferredWidth/5 + 155, 0);

        // The root is 60 units wider than the text and a fixed 60 high; the icon is pinned at x =
        // -20 with its y and z kept.
        GetComponent<RectTransform>().sizeDelta = new Vector2(goal_text.rectTransform.sizeDelta.x + 60, 60);

        RectTransform goal_pos = goal_icon.GetComponent<RectTransform>();
        Vector3 pos = goal_pos.anchoredPosition;
        goal_pos.anchoredPosition = new Vector3(-20, pos.y, pos.z);
    }
}
