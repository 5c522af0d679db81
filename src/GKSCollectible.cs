/*
 * A collectible tile that waits until its drop has finished and then collects itself once the hero
 * comes within max_distance. Collecting it increments the level counter, plays the sound and
 * credits the tile to the level. It also removes the tile from the to_collect list, destroys its
 * object and re-checks achievements.
 */
using UnityEngine;

public class GKSCollectible : MonoBehaviour
{
    public                          DBTypes.TILES collectible;
    public                          Animator      tile_animator;
    public                          float         max_distance = 30;
    public                          AudioClip     collect_clip;
    private                         bool          Collecible_dropped;
    private                         GKSCharacterHero hero;


    private void Start()
    {
        // The drink and meat counters go up when the item spawns, not when it is collected.
        if (collectible == DB.TILES.DRINK)
        {
            Inventory.HadADrink++;
        }
        else if (collectible == DB.TILES.MEAT)
        {
            Inventory.EatenMeat++;
        }

        hero = GKSCharacterHero.Instance;
    }


    public void SpecifyCollectible(DBTypes.TILES type)
    {
        collectible = type;
        tile_animator.Play(collectible.ID);
    }

    public void OnFinishedDropping()
    {
        Collecible_dropped = true;
    }


    public void OnCollected()
    {
        GKSLevel.collected_items++;
        GKSAudioManager.PlayAudio(eGKSAudioChannels.Explosions, collect_clip, Inventory.SFXVolume,-1,true);
        GKSLevel.CollectTile(collectible);
        GAME.SOLDEZATATEBASE.Instance.to_collect.Remove(this);
        Destroy(gameObject);

        GKSAchievements.AwardAchievements();
    }


    private void Update()
    {
        // No distance check runs until OnFinishedDropping is called, so a falling item cannot be
        // picked up.
        if (!Collecible_dropped)
        {
            return;
        }

        // Only x and y count; for example, 20 units apart with max_distance 30 collects the item.
        float distance = Vector2.Distance(new Vector2(transform.position.x, transform.position.y),
            new Vector2(hero.transform.position.x, hero.transform.position.y));
        if (distance < max_distance)
        {
            OnCollected();
        }
    }
}
