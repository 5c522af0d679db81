/*
 * Shows one active powerup as an icon with a remaining count. ShowIcon stores the effect, picks
 * the sprite field whose name matches the powerup's ID, and writes effect.active_for to both
 * counter labels through SetCounterText. Start moves every child renderer, inactive ones included,
 * to the GafPowerups sorting layer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;


public class TELROZOPowerupView : MonoBehaviour
{
    public Sprite ICEDAMMULTIPLY;
    public Sprite BLIZZARD;
    public Sprite FREEZE;
    public Sprite POISONMULTIPLY;
    public Sprite ACIDRAIN;
    public Sprite BERSERKER;
    public Sprite FIREDAMMULTIPLY;
    public Sprite FIREBALLSTORM;
    public Sprite HEALTHBOOST;
    public Sprite LIGHTDAMMULTIPLY;
    public Sprite LIGHTSTORM;
    public Sprite LIGHTSHIELD;

	public Text counter_text;
    public Text counter_text_alt;
	public Image icon;

    /// <summary>
    /// ShowIcon sets this even when the effect has no powerup; in that case the icon and counter
    /// are left as they were.
    /// </summary>
    public TELROZOSpecialEffects effect {get;set;}

    static Dictionary<string, int> bds;

    void Start()
    {
        Renderer[] _children = this.GetComponentsInChildren<Renderer>(true);
        for(int i = 0; i < _children.Length; i++)
        {
            // The true argument to GetComponentsInChildren includes inactive children, so
            // renderers that are enabled later are already on this layer.
            _children[i].sortingLayerName = "GafPowerups";
        }
    }

	public void SetCounterText( int value )
	{
		// Both labels always receive the same text; for example, 3 becomes "3" in each.
		counter_text_alt.text = counter_text.text = value.ToString();
	}

	public void ShowIcon( TELROZOSpecialEffects _effect )
	{
        effect = _effect;
        if (effect.powerup != null)
        {
            // An ID outside these twelve cases leaves the previous sprite in place, but the
            // counter is still updated.
            switch (effect.powerup.ID)
            {
                case "ICEDAMMULTIPLY":
                    icon.sprite = ICEDAMMULTIPLY;
                    break;
                case "BLIZZARD":
                    icon.sprite = BLIZZARD;
                    break;
                case "FREEZE":
                    icon.sprite = FREEZE;
                    break;
                case "POISONMULTIPLY":
                    icon.sprite = POISONMULTIPLY;
                    break;
                case "ACIDRAIN":
                    icon.sprite = ACIDRAIN;
                    break;
                case "BERSERKER":
                    icon.sprite = BERSERKER;
                    break;
                case "FIREDAMMULTIPLY":
                    icon.sprite = FIREDAMMULTIPLY;
                    break;
                case "FIREBALLSTORM":
                    icon.sprite = FIREBALLSTORM;
                    break;
                case "HEALTHBOOST":
                    icon.sprite = HEALTHBOOST;
                    break;
                case "LIGHTDAMMULTIPLY":
                    icon.sprite = LIGHTDAMMULTIPLY;
                    break;
                case "LIGHTSTORM":
                    icon.sprite = LIGHTSTORM;
                    break;
                case "LIGHTSHIELD":
                    icon.sprite = LIGHTSHIELD;
                    break;
            }

            SetCounterText(effect.active_for);
        }
	}
}
