using UnityEngine;
using TMPro;

/// <summary>
/// Battle banners: the critical hit banner stays up until the attack ends, the overkill banner
/// shows for a moment.
/// </summary>
public class GKSDamageTextDisplay : MonoBehaviour
{
    public GameObject critical_obj;
    public TextMeshProUGUI critical_text;
    public GameObject overkill_obj;
    public TextMeshProUGUI overkill_text;
    public string overkill_format = "Overkill +{0}";
    public float overkill_show_time = 1.5f;

    void Start()
    {
        critical_obj.SetActive(false);
        overkill_obj.SetActive(false);
    }

    public void ShowCritical(int damage)
    {
        critical_text.text = DB.COPY.critical_hit.copy + "\n" + damage;
        critical_obj.SetActive(true);
    }

    public void CloseCritical()
    {
        critical_obj.SetActive(false);
    }

    public void ShowOverkill(int amount)
    {
        overkill_text.text = string.Format(overkill_format, amount);
        overkill_obj.SetActive(true);
        CancelInvoke("HideOverkill");
        Invoke("HideOverkill", overkill_show_time);
    }

    void HideOverkill()
    {
        overkill_obj.SetActive(false);
    }
}
