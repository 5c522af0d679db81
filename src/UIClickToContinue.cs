using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// The "tap to continue" prompt of the guide. One prompt is kept and reused; ShowText shows it at
/// a position after a delay, or hides it.
/// </summary>
public class UIClickToContinue : MonoBehaviour
{
    private static UIClickToContinue _instance;

    public TextMeshProUGUI text;

    public static UIClickToContinue SpawnInstance
    {
        get
        {
            if (null == _instance)
            {
                _instance = Instantiate(Resources.Load<UIClickToContinue>("Prefabs/ClickToContinue"));
                _instance.gameObject.SetActive(false);
            }
            return _instance;
        }
    }

    public void ShowText(Vector3 location, bool show, float delay)
    {
        gameObject.SetActive(show);
        if (show)
        {
            StopAllCoroutines();
            StartCoroutine(_showText(location, delay));
        }
    }

    IEnumerator _showText(Vector3 location, float delay)
    {
        text.enabled = false;
        yield return new WaitForSeconds(delay);
        transform.localPosition = location;
        text.text = DB.COPY.tap_to_continue.copy;
        text.characterSpacing = DTranslation.characterSpacing;
        text.enabled = true;
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
    }
}
