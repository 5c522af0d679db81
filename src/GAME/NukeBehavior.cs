/*
 * Runs one nuke strike against either the hero or the currently targeted enemy, chosen by
 * target_hero. Start places the nuke image above the target and subscribes to the screen fader's
 * fade-in event. The public methods play the falling and exploding sounds, spawn the explosion
 * effect and start the white flash. Once the fader reports it has faded in, a coroutine waits one
 * second, raises the nuke-exploded event and destroys this object, whose OnDestroy removes the
 * fader subscription.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DBTypes;

namespace GAME
{
    public class NukeBehavior : MonoBehaviour
    {
        public AudioClip nuke_falling;
        public AudioClip nuke_exploding;
        public Transform nuke_image;
        public mbsScreenFader nuke_screen_fader;
        /// <summary>
        /// Not serialized, so the inspector never sets it; it defaults to true, and spawning code
        /// must change it before Start reads it.
        /// </summary>
        [NonSerialized]
        public bool target_hero = true;

        public void DoWhiteFlash()
        {
            nuke_screen_fader.FadeIn();
        }

        public void PlayFallingAudioClip()
        {
            if(null != nuke_falling)
            {
                TELROZOAudioManager.PlayAudio(eTELROZOAudioChannels.Hits, nuke_falling, Inventory.SFXVolume * .7f);
            }
        }

        public void PlayExplodingAudioClip()
        {
            if(null != nuke_exploding)
            {
                TELROZOAudioManager.PlayAudio(eTELROZOAudioChannels.Hits, nuke_exploding, Inventory.SFXVolume * .7f);
            }

            // A fresh effects prefab is loaded and instantiated for each explosion.
            TELROZOSpecialEffects explosion = Instantiate(Resources.Load<TELROZOSpecialEffects>("Effects/Effects"));
            // The two flags are always opposite, so exactly one of hero or enemy receives the
            // effect.
            explosion.PositionNukeEffect(target_hero, !target_hero);
        }

        /// <summary>
        /// Nukes deal a certain amount of damage based on if it hit the "Hero" or the "Enemy". Damage is precanned.
        /// </summary>
        public static int CalculateNukeDamage(bool hero)
        {
            int damage = 0;

            if(hero)
            {
                // Hero damage scales with total health, for example 1000 total health gives
                // (int)(1000 * .7) = 700.
                damage = (int)(TELROZOCharacterHero.TotalHealth * .7f);
            }
            else
            {
                // Enemy damage steps by stages unlocked: at 50 the first test fails and the second
                // passes, giving 10000; at 150 or more no branch matches and damage stays 0.
                if(Inventory.StagesUnlocked < 40) { damage = 1500; }
                else if(Inventory.StagesUnlocked < 80) { damage = 10000; }
                else if(Inventory.StagesUnlocked < 150) { damage = 20000; }
            }

            return damage;       
        }

        void __afterNukeFadedIn()
        {
            StartCoroutine(PostNuke());
        }

        IEnumerator PostNuke()
        {
            yield return new WaitForSeconds(1.0f);
            // The event is raised before Destroy, so listeners run while this object still exists.
            TELROZOEvents.OnNukeExploded();
            Destroy(this.gameObject);
        }

		// Use this for initialization
		void Start ()
        {
            // Paired with the removal in OnDestroy so the fader does not keep calling into a
            // destroyed object.
            nuke_screen_fader.onFadedIn += __afterNukeFadedIn;

            if(false == target_hero)
            {
                Vector3 v = this.transform.position;
                v.Set(0, 0, TELROZOLevel.currentlyTargetedEnemy.transform.position.z - 100.0f);
                // The image uses the target's x with a fixed height of 800 and z of 0.
                nuke_image.position = new Vector3(TELROZOLevel.currentlyTargetedEnemy.transform.position.x, 800f, 0);
            }
            else
            {
                Vector3 v = this.transform.position;
                v.Set(0, 0, TELROZOCharacterHero.Instance.transform.position.z - 100.0f);
                nuke_image.position = new Vector3(TELROZOCharacterHero.Instance.transform.position.x, 800f, 0);
            }
        }

        void OnDestroy()
        {
            nuke_screen_fader.onFadedIn -= __afterNukeFadedIn;
        }
	}
}
