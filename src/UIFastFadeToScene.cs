using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Quick black fade on the world map: opens the armoury and the magic shop when their scenes are
/// selected, and leaves them either back to the map panel or through the loading scene, which
/// then loads TELROZOLevelLoader.level_to_load (the battle once a stage was chosen).
/// </summary>
public class UIFastFadeToScene : MonoBehaviour
{
    public static UIFastFadeToScene Instance = null;

    public Image fader;
    public float fade_time = 0.2f;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        fader.enabled = false;
        TELROZOEvents.Instance.onSelectScene += OnSelectScene;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
        if (null != TELROZOEvents.Instance)
        {
            TELROZOEvents.Instance.onSelectScene -= OnSelectScene;
        }
    }

    void OnSelectScene(eTELROZOLevelNames level)
    {
        if (level == eTELROZOLevelNames.Config_0_WeaponEquip)
        {
            StartCoroutine(FadeThrough(HEquipment.ShowArmory));
        }
        else if (level == eTELROZOLevelNames.Config_1_MagicSelect)
        {
            StartCoroutine(FadeThrough(HPowerup.ShowStock));
        }
    }

    /// <summary>
    /// back_to_map hides the stores and shows the map panel; otherwise the loading scene is loaded.
    /// </summary>
    public void LeaveStore(bool back_to_map)
    {
        StartCoroutine(FadeThrough(() =>
        {
            if (null != HEquipment.Instance) HEquipment.Instance.gameObject.SetActive(false);
            if (null != HPowerup._instance) HPowerup._instance.gameObject.SetActive(false);

            if (back_to_map)
            {
                TELROZOEvents.OnSelectScene(eTELROZOLevelNames._1_WorldMap);
            }
            else
            {
                SceneManager.LoadScene(eTELROZOLevelNames._2_LoadScene.ToString());
            }
        }));
    }

    // Fades to black, runs the switch, then fades back.
    IEnumerator FadeThrough(System.Action on_black)
    {
        fader.enabled = true;
        transform.SetAsLastSibling();
        yield return StartCoroutine(Fade(0f, 1f));
        on_black();
        yield return StartCoroutine(Fade(1f, 0f));
        fader.enabled = false;
    }

    IEnumerator Fade(float from, float to)
    {
        Color color = Color.black;
        for (float t = 0f; t < fade_time; t += Time.deltaTime)
        {
            color.a = Mathf.Lerp(from, to, t / fade_time);
            fader.color = color;
            yield return null;
        }
        color.a = to;
        fader.color = color;
    }
}
