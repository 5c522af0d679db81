/*
 * Runs the startup splash. Start initialises in-app purchases, forces English, starts the logo
 * coroutine and initialises achievements. ShowLogo fades three logo images in together. Only while
 * Inventory.FirstIntroMessage is set does it fade them out again, clear and save that flag, show
 * the loading text and darken the panel. Every launch then ends by loading the world map scene
 * asynchronously.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GKSBootstrap : MonoBehaviour
{
    public  GameObject loadingText;
    public  Image      panel;
    public  Image      company_logo;

    public  Image      gaf_logo;
    public  Image      pesto_logo;
    private AsyncOperation async;

    private void Start()
    {
        GKSIAPAndroid.init();
        DTranslation.SetLanguage(false, DTranslation.eLanguage.en);
        StartCoroutine(ShowLogo());
        AchievementManager.Initialize();
    }

    private IEnumerator ShowLogo()
    {
        var c = company_logo.color;
        // Alpha rises by Time.deltaTime per frame, so the fade-in takes about one second; clamping
        // at 1 lets the loop condition end.
        while(company_logo.color.a < 1)
        {
            c.a += Time.deltaTime;
            if(c.a > 1)
            {
                c.a = 1;
            }
            company_logo.color = c;
            gaf_logo.color     = c;
            pesto_logo.color   = c;
            yield return new WaitForEndOfFrame();
        }

        if(Inventory.FirstIntroMessage)
        {
            yield return new WaitForSeconds(2);
            while(company_logo.color.a > 0)
            {
                // Half the fade-in rate, so the fade-out takes about two seconds; the clamp to 0
                // ends the loop.
                c.a -= Time.deltaTime * 0.5f;
                if(c.a < 0)
                {
                    c.a = 0;
                }
                company_logo.color = c;
                gaf_logo.color     = c;
                pesto_logo.color   = c;
                yield return new WaitForEndOfFrame();
            }

            // Cleared and saved before the scene change, so later launches go straight from the
            // fade-in to the world map.
            Inventory.FirstIntroMessage = false;
            Inventory.SaveInventory();

            yield return new WaitForSeconds(0.5f);
            loadingText.SetActive(true);
            var progress = 0f;
            // The loop ends only on exact black, which Lerp reaches once progress hits 1; at 0.5
            // per second that is about two seconds.
            while(panel.color != Color.black)
            {
                panel.color =  Color.Lerp(Color.white, Color.black, progress);
                progress    += Time.deltaTime * 0.5f;
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(2);
        }


        async = SceneManager.LoadSceneAsync(eGKSLevelNames._1_WorldMap.ToString());
        yield return async;
    }
}
