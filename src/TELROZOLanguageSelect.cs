/*
 * On click, saves the language of the child LanguageButton into Inventory, applies it through
 * DTranslation and refreshes the language screen; Start must find that button before any click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Xml.Serialization;
using DBTypes;
using TMPro;

public class TELROZOLanguageSelect : MonoBehaviour, IPointerClickHandler
{
    private LanguageButton this_language;
    public void OnPointerClick(PointerEventData data)
    {
        Inventory.Language = (int)this_language.language;
        DTranslation.SetLanguage(true, this_language.language);
        TELROZOLanguageScreen.instance.UpdateLanguage();
    }

    void Start()
    {
        this_language = GetComponentInChildren<LanguageButton>();
    }
}
