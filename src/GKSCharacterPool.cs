/*
 * Keeps one persistent pool object that pre-builds two reusable characters and a lazily created
 * tavern, hands them out to callers and parks them off-screen when they are returned. The first
 * instance survives scene loads, stores itself in the static Instance and starts coroutines that
 * load the shamus and the knight; later instances destroy their own objects. Requisition reparents
 * and scales a pooled character, ReturnCharacter moves it back under the pool at x = -1500, and
 * ReturnAfterScale shrinks it before returning it. Every static method dereferences Instance, so
 * it needs Start to have run first.
 */
using System.Collections;
using UnityEngine;

public class GKSCharacterPool : MonoBehaviour
{
    public  float shamus_appear_speed = 5f;
    private GKSCharacterBase shamus;
    private GKSCharacterBase knight;
    private GKSTavern tavern;
    public static GKSCharacterPool Instance;

    private void Start()
    {
        if (null == Instance)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            StartCoroutine(LoadShamus());
            StartCoroutine(LoadKnight());
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        
        // Any other pool component still found loses only that component, not its game object.
        var        objs = FindObjectsOfType<GKSCharacterPool>();
        if (objs != null && objs.Length > 0)
        {
            for (var i = 0; i < objs.Length; i++)
            {
                if (objs[i] != Instance)
                {
                    Destroy(objs[i]);
                }
            }
        }
        // Two seconds is well past the 0.07 s waits in both load coroutines, so they have finished
        // before the object is deactivated.
        Invoke(nameof(Disable), 2);
    }

    void Disable() { this.gameObject.SetActive(false); }


    public static GKSTavern RequisitionTavern()
    {
        if (null == Instance.tavern)
        {
            // The tavern is built on the first request only; later requests reuse it and call
            // OnRequisitioned instead.
            Instance.tavern = Instantiate(Resources.Load<GKSTavern>("Prefabs/TavernPrefab"));
            if (UIUtilities.CheckIphoneX())
            {
                Instance.tavern.transform.localScale *= 0.9f;
            }
        }
        else
        {
            Instance.tavern.OnRequisitioned();
        }
        return Instance.tavern;
    }

    public static GKSCharacterBase Requisition(ePooledCharacters which, Transform parent,float starting_scale=1)
    {
        GKSCharacterBase character = null;
        switch (which)
        {
            case ePooledCharacters.Shamus:
                character = Instance.shamus;
                break;
            case ePooledCharacters.Knight:
                character = Instance.knight;
                // Only the knight has its tint restored on each hand-out.
                character.RestoreTint(false);
                break;
             

        }
        character.transform.localScale = new Vector3(starting_scale, starting_scale, 1);
        character.transform.parent     = parent;
        // A starting scale below 1, e.g. 0.5, is followed by a Scale(1, 2, true) call; at 1 or
        // above, the set scale stays.
        if (starting_scale < 1)
        {
            character.Scale(1, 2, true);
        }
        return character;
    }

    public void ReturnCharacter(Transform which, bool scale_down = false)
    {
        if (scale_down)
        {
            // The coroutine runs on the character rather than on the pool, because the pool object
            // is inactive after its first two seconds.
            which.GetComponent<GKSCharacterBase>().StartCoroutine(ReturnAfterScale(which));
            return;
        }
        which.SetParent(Instance.transform);
        which.localPosition = new Vector3(-1500, 0, 0);
        if (null != which.GetComponent<GKSCharacterHero>())
        {
            // For a hero, the tint of GKSCharacterHero.Instance is reapplied with duration 0.
            GKSCharacterHero.Instance.char_base.TintToColor(GKSCharacterHero.Instance.char_base.tint_color,0);
        }
    }

    public static IEnumerator ReturnAfterScale(Transform which)
    {
        var character = which.GetComponent<GKSCharacterBase>();
        yield return character.StartCoroutine(character.Scale(0, Instance.shamus_appear_speed, false));
        Instance.ReturnCharacter(which);
    }


    private IEnumerator LoadKnight()
    {
        knight = Instantiate(Resources.Load<GKSCharacterBase>("Heroes/" + DB.HEROES[0].Prefab));
        // With the hero component removed, ReturnCharacter never takes its hero-tint branch for
        // the pooled knight.
        Destroy(knight.GetComponent<GKSCharacterHero>());
        ReturnCharacter(knight.transform);
        // Body parts are looked up after a short wait rather than in the frame the object is
        // instantiated.
        yield return new WaitForSeconds(.07f);
        knight.FindBodyParts();
        knight.call_GC = true;
        knight.gameObject.SetSortingLayer("PreGameGafCharacters");

        // Clip 0 means no equipped weapon and hides the weapon.
        var weapon = (uint) (HEquipment.equipped_weapon == null ? 0 : HEquipment.equipped_weapon.WeaponClipId);
        
        knight.InitCharacter(weapon);
        knight.PlayAnimation("Idle");
        knight.weaponClip.gotoAndStop(weapon);
        knight.HideWeapon(weapon == 0);
        knight.RestoreTint(true);
    }

    private IEnumerator LoadShamus()
    {
        shamus = Instantiate(Resources.Load<GKSCharacterBase>(DB.ACTORS.SHAMUS.avatar));
        ReturnCharacter(shamus.transform);
        yield return new WaitForSeconds(.07f);
        shamus.FindBodyParts();
        shamus.call_GC = true;
        shamus.gameObject.SetSortingLayer("PreGameGafCharacters");
    }
}
