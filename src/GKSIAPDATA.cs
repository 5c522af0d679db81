/*
 * Serializable bundle of label, reward and price texts plus button objects, assigned in the
 * inspector.
 */
using UnityEngine;
using TMPro;

[System.Serializable]
public class GKSIAPDATA
{
	public TextMeshProUGUI label_text;
	public TextMeshProUGUI reward_text;
	public TextMeshProUGUI price;
	public TextMeshProUGUI price_locked;
    public GameObject disabled_button;
    public GameObject ribbon;
}
