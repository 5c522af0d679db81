/*
 * Runs a level's turn flow. Instance finds the scene's SOLDEZATATE and caches it. Start subscribes
 * handlers to GKSEvents, and those handlers move a GameState machine; each change is deferred one
 * frame by a coroutine. Other handlers spawn overlay screens, collectibles, death chunks and
 * damage text, and they record kills in GKSLevel. A run to the next wave starts when the wave
 * number changes. Tile animation, board shake and a skid coroutine are helpers for subclasses; the
 * skid slides the movement character left and then fires a stored trigger. SetState, CurrentState
 * and the kill handlers use State with no null check, while IsIdle allows State to be null.
 */
using MBS;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GAME
{
    /// <summary>
    /// Base for the level controller; the singleton lookup returns the derived SOLDEZATATE found
    /// in the scene.
    /// </summary>
    public class SOLDEZATATEBASE : MonoBehaviour
    {
        /// <summary>
        /// Cached result of the scene search, typed as the derived class so Instance can return it
        /// directly.
        /// </summary>
        static SOLDEZATATE _instance;
        /// <summary>
        /// Static, so it outlives this component; LevelStatus fills it from GKSLevel only while it
        /// is NONE.
        /// </summary>
        public static LevelStatusTypes level_status;

        public bool show_speed_lines_for_shields = false,
        show_speed_lines_for_hearts = false;
        /// <summary>
        /// Used by _skid as units per second and total distance; 90 and 30 give a slide of about a
        /// third of a second (30 / 90).
        /// </summary>
        public float skid_speed = 90, skid_distance = 30;
        /// <summary>
        /// When false, Start right-aligns the objectives grid.
        /// </summary>
        public bool use_level_turns_system = true;

        /// <summary>
        /// NonSerialized keeps these public runtime values out of Unity's serialized scene data, so
        /// each run starts from the initialisers shown here.
        /// </summary>
        [NonSerialized]
        public int[] currentAttackCount = new int[6];

        [NonSerialized]
        public Transform movement_character;
        [NonSerialized]
        public Action movement_trigger;
        [NonSerialized]
        public List<GKSCharacterEnemy> enemies_attacking_ths_turn;
        [NonSerialized]
        public HPowerup shop;
        [NonSerialized]
        public int[] currentAttackValues = new int[1];
        [NonSerialized]
        public int exploding_nukes_hero = 0,
         exploding_nukes_enemy = 0;
        /// <summary>
        /// Collectibles kept in ascending order of x position; OnSpawnCollectable inserts each new
        /// one at its sorted place.
        /// </summary>
        [NonSerialized]
        public List<GKSCollectible> to_collect;

        public Canvas background_canvas, gaf_canvas;
        public NukeBehavior nuke_prefab;
        public Text damage_to_enemy_text;
        public mbsScreenFader screen_fade_in;
        public GKSDamageTextDisplay damage_text;
        public Sprite[] speed_line_gradients;
        public Image anim_speed_line_gradient_image;
        public GameObject anime_speed_lines;
        public GameObject itemsPanel;
        public RectTransform weaknesses;
        public GridLayoutGroup objectives_obj;

        protected float attack_speed, attack_progress;
        /// <summary>
        /// animating_tile indexes DB.GAMEDATA[0].AnimationOrder and wraps to 0; shakeSign flips
        /// between 1 and -1 on each shake; waiting_to_attack starts at -1, OnTileDestructionStarts
        /// sets it to 0, and AttackIndex reports it.
        /// </summary>
        protected int animating_tile, shakeSign = 1, waiting_to_attack = -1;
        protected eEnemyDistance travel_distance;
        protected mbsStateMachine<GameState> State;
        protected mbsStateMachineLeech<GameState> StateTest;
        protected bool powerups_tutorial_test_done, game_has_started, can_go_to_next_wave, done_opening_dialogue, running;
        public eBackButtonFocus Focus;

        #region Shamus
        /// <summary>
        /// Maps a remaining-moves count to a turn value; ScheduleShamus creates it on first use.
        /// </summary>
        protected Dictionary<int, int> ShamusShedule;
        #endregion

        /// <summary>
        /// Searches the scene only while the cache compares equal to null. Unity's equality treats
        /// a destroyed object as null, so a destroyed or missing instance triggers a new search on
        /// the next access, and null comes back if none exists.
        /// </summary>
        public static SOLDEZATATE Instance
        {
            get
            {
                if (null == _instance)
                {
                    _instance = FindObjectOfType<SOLDEZATATE>();
                }
                return (_instance);
            }
        }

        public int AttackIndex
        {
            get
            {
                return (waiting_to_attack);
            }
        }
        protected GKSCharacterEnemy enemy
        {
            get
            {
                return (GKSLevel.currentlyTargetedEnemy);
            }
        }
        public bool IsIdle
        {
            get
            {
                // True only when State exists and is in Idle.
                return (null != State && State.CompareState(GameState.Idle));
            }
        }
        public bool GameIsUnderway
        {
            get
            {
                return game_has_started;
            }
            set
            {
                game_has_started = value;
            }
        }
        public GameState CurrentState
        {
            get
            {
                return (State.CurrentState);
            }
        }

        /// <summary>
        /// Reads GKSLevel.LevelStatus only while the cached value is NONE. Once it holds another
        /// value, that value is returned without asking GKSLevel again, and because it is static it
        /// survives this object being destroyed.
        /// </summary>
        public LevelStatusTypes LevelStatus
        {
            get
            {
                if (level_status == LevelStatusTypes.NONE)
                {
                    LevelStatusTypes type = GKSLevel.LevelStatus;
                    if (level_status != type)
                    {
                        level_status = type;
                    }
                }
                return (level_status);
            }
        }

        #region states

        public void SetState(GameState new_state)
        {
            SetState(new_state, false);
        }

        /// <summary>
        /// A request for the state already current is ignored unless force is set. The check sees
        /// the state at call time, so two different requests in the same frame both start
        /// coroutines and both perform their actions.
        /// </summary>
        public void SetState(GameState new_state, bool force)
        {
            if (State.CompareState(new_state) && !force)
            {
                return;
            }

            StartCoroutine(_ChangeState(new_state));
        }

        IEnumerator _ChangeState(GameState new_state)
        {
            // Waits one frame, so the change happens outside the event handler that asked for it;
            // the new state is then set and its action performed.
            yield return null;

            State.SetState(new_state);
            State.PerformAction();
        }
        #endregion

        /// <summary>
        /// Start resets per-level values, then wires the event handlers that drive the state
        /// machine.
        /// </summary>
        public virtual void Start()
        {
            // Focus is set before the back button is registered, so BackButtonResponse sees a
            // matching focus.
            BackButtonScanner.current_focus = this.Focus;

            RegisterBackButton();

            GKSLevel.coin_revives = 0;
            GKSLevel.level_starting_time = Time.time;
            running = false;
            attack_progress = 0;

            GKSEvents.Instance.onNukeExploded += OnNukeExploded;
            // Method groups on GKSLevel.CurrentLevelInfo bind to whatever object it holds at this
            // moment.
            GKSEvents.Instance.onCheckTriggers += GKSLevel.CurrentLevelInfo.OnCheckTriggers;
            GKSEvents.Instance.onRunToWaveCommense += GKSLevel.SpawnEnemyWave;
            GKSEvents.Instance.onRunToWaveComplete += GKSLevel.CurrentLevelInfo.OnCheckTriggers;
            GKSEvents.Instance.onSetDamageToEnemyText += OnSetDamageToEnemyText;
            GKSEvents.Instance.onDialogueEnded += OnDialogueEnded;
            GKSEvents.Instance.onTileDestructionStarts += OnTileDestructionStarts;
            GKSEvents.Instance.onSpawnCollectable += OnSpawnCollectable;
            GKSEvents.Instance.onGameStart += OnGameStart;
            GKSEvents.Instance.onHeroRunOnComplete += OnHeroRunOnComplete;
            GKSEvents.Instance.onEnemyKilled += OnEnemyKilled;
            GKSEvents.Instance.onShowResults += OnShowResults;
            GKSEvents.Instance.onVictory += OnVictory;
            GKSEvents.Instance.onShowLevelUp += OnShowLevelUpScreen;
            GKSEvents.Instance.onFleeComplete += OnFled;
            GKSEvents.Instance.onScreenshotTaken += OnScreenshotTaken;
            GKSEvents.Instance.onTileCleared += onTileCleared;

            // When the fade-in finishes it raises game start, which OnGameStart turns into
            // HeroRun. OnHeroRunOn later removes this link so that further fades do not restart
            // the game.
            screen_fade_in.onFadedIn += GKSEvents.OnGameStart;
            GKSEvents.Instance.onHeroRunOn += OnHeroRunOn;

            to_collect = new List<GKSCollectible>();

            if (!use_level_turns_system)
            {
                objectives_obj.childAlignment = TextAnchor.UpperRight;
            }
        }

        /// <summary>
        /// Each call adds one more subscription, so repeated calls make BackButtonResponse run once
        /// per registration; UnregisterBackButton removes one.
        /// </summary>
        public void RegisterBackButton()
        {
            GKSEvents.Instance.onBackEvent += BackButtonResponse;
        }

        public void UnregisterBackButton()
        {
            // Removal is skipped when GKSEvents.Instance is null.
            if (null != GKSEvents.Instance)
            {
                GKSEvents.Instance.onBackEvent -= BackButtonResponse;
            }
        }

        public void BackButtonResponse()
        {
            // Pauses only when the back-button focus matches this object, UDEA.State is 0 and no
            // GKSShamusDialogue exists in the scene.
            if (BackButtonScanner.current_focus == Focus && UDEA.State == 0 && null == FindObjectOfType<GKSShamusDialogue>())
            {
                OnPause();
            }
        }

        #region event functions
        protected void OnGameStart()
        {
            SetState(GameState.HeroRun);
        }

        protected void OnHeroRunOnComplete()
        {
            can_go_to_next_wave = false;

            SetState(GameState.EnemyAttack);
        }

        /// <summary>
        /// Forced, so a nuke that explodes while NukeExplode is already current runs that state's
        /// action again.
        /// </summary>
        protected void OnNukeExploded()
        {
            SetState(GameState.NukeExplode, true);
        }

        protected void OnDialogueEnded()
        {
            SetState(GameState.HeroRunOn);
        }

        protected void OnTileDestructionStarts()
        {
            waiting_to_attack = 0;
        }

        /// <summary>
        /// Tiles other than COLLECTABLE are first collected through GKSLevel. Every tile then gets
        /// a visual collectible at a random x in [-50, 50], which is kept in to_collect in x order.
        /// </summary>
        protected void OnSpawnCollectable(GKSTile a_type)
        {
            if (a_type.tile_type.TileType != DBTypes.TILES.eTileType.COLLECTABLE)
            {
                GKSLevel.CollectTile(a_type);
            }

            if (null == to_collect)
            {
                to_collect = new List<GKSCollectible>();
            }

            float rand = UnityEngine.Random.Range(-50f, 50f);
            GKSCollectible collectible = Instantiate(Resources.Load<GKSCollectible>("Prefabs/CollectablePrefab"));
            collectible.SpecifyCollectible(a_type.tile_type);
            collectible.transform.SetX(rand);
            // SetParent with one argument keeps the world position, and SetAsLastSibling places
            // the object after its siblings in UI draw order.
            collectible.transform.SetParent(transform.parent);
            collectible.transform.SetAsLastSibling();

            // Appends when the list is empty or the new x lies past the last item; otherwise it
            // inserts before the first larger x. With x values -30, 10, 40 and rand 20, the item
            // goes in at index 2, giving -30, 10, 20, 40.
            if (to_collect.Count == 0 || to_collect[to_collect.Count - 1].transform.position.x < rand)
            {
                to_collect.Add(collectible);
            }
            else
            {
                for (int j = 0; j < to_collect.Count; j++)
                {
                    if (to_collect[j].transform.position.x > rand)
                    {
                        to_collect.Insert(j, collectible);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// A HEALTH tile heals by TotalHealth / HPDivideM1 using integer division; for example 250
        /// / 4 heals 62.
        /// </summary>
        protected void onTileCleared(DBTypes.TILES tileType)
        {
            switch (tileType.ID)
            {
                case "HEALTH":
                    int amt = (GKSCharacterHero.TotalHealth / DB.GAMEDATA[0].HPDivideM1);
                    GKSCharacterHero.Instance.ModifyHealth(amt);
                    PlayerStatsView.Instance.updateHealthDisplay();
                    break;
            }
        }

        /// <summary>
        /// Passing false to SetParent keeps the values as local ones, so the screen sits at local
        /// (0, 0, -800) under OverlayCanvas; the victory and level-up screens are placed the same
        /// way.
        /// </summary>
        protected void OnShowResults()
        {
            GKSLevelVictory obj = GKSLevelVictory.SpawnInstance();
            obj.transform.position = new Vector3(0, 0, -800);
            obj.transform.SetParent(GameObject.Find("OverlayCanvas").transform, false);
        }

        /// <summary>
        /// Unity defers Destroy until the end of the frame, so the scene load below still runs; the
        /// loading scene is told to go to the world map.
        /// </summary>
        protected void OnFled()
        {
            Destroy(gameObject);

            GKSLevelLoader.level_to_load = eGKSLevelNames._1_WorldMap;
            SceneManager.LoadScene(eGKSLevelNames._2_LoadScene.ToString());
        }

        protected void OnVictory()
        {
            // isGameOver is set only after the screen spawns, so a second victory event returns
            // early and no duplicate screen appears.
            if (GKSLevel.isGameOver)
            {
                Debug.Log("game is already over");
                return;
            }

            VictoryScreen obj = Instantiate(Resources.Load<VictoryScreen>("Screens/VictoryScreen"));
            obj.transform.position = new Vector3(0, 0, -800);
            obj.transform.SetParent(GameObject.Find("OverlayCanvas").transform, false);

            GKSLevel.isGameOver = true;
        }

        /// <summary>
        /// Removes both itself and the fade-to-start link, so it takes effect only on the first
        /// hero run-on.
        /// </summary>
        protected void OnHeroRunOn()
        {
            screen_fade_in.onFadedIn -= GKSEvents.OnGameStart;
            GKSEvents.Instance.onHeroRunOn -= OnHeroRunOn;
        }

        protected void OnShowLevelUpScreen()
        {
            PopupLevelup lvlup = PopupLevelup.SpawnInstance();
            lvlup.transform.position = new Vector3(0, 0, -800);
            lvlup.transform.SetParent(GameObject.Find("OverlayCanvas").transform, false);
        }

        /// <summary>
        /// Clears the text when there is no target, the target is dead, or the damage is negative.
        /// Otherwise it shows, for example, "- 12" offset by (0, 120, -440) from the target.
        /// </summary>
        protected void OnSetDamageToEnemyText(int damage)
        {
            if ((null != GKSLevel.currentlyTargetedEnemy && GKSLevel.currentlyTargetedEnemy.isDead) 
                || null == GKSLevel.currentlyTargetedEnemy)
            {
                damage_to_enemy_text.text = string.Empty;
                return;
            }

            if (damage >= 0)
            {
                damage_to_enemy_text.text = "- " + damage.ToString();
            }
            else
            {
                damage_to_enemy_text.text = string.Empty;
            }

            if (null != GKSLevel.currentlyTargetedEnemy)
            {
                damage_to_enemy_text.transform.position = GKSLevel.currentlyTargetedEnemy.Position + new Vector3(0, 120f, -440f);
            }
        }

        /// <summary>
        /// Requests NukeExplode only when the machine is Idle or the hero is walking or running.
        /// Death chunks attach to the enemy and keep their world position.
        /// </summary>
        protected void OnEnemyKilled(GKSCharacterEnemy enemy)
        {
            if (State.CompareState(GameState.Idle)
               || GKSCharacterHero.Instance.char_base.state.CompareState(eAnimationState.Walk)
               || GKSCharacterHero.Instance.char_base.state.CompareState(eAnimationState.Run))
            {
                SetState(GameState.NukeExplode);
            }
         

            GKSDeathChunks chunks = Instantiate(Resources.Load<GKSDeathChunks>("Prefabs/Deathchunks")
                 , enemy.transform.position, Quaternion.identity);
            chunks.transform.SetParent(enemy.transform, true);
            chunks.death_chunks_to_use = enemy.enemyType.DeathChunks;

            // Guards against the same enemy being recorded twice, as the wave's house cleaning records
            // the dead too.
            if (!GKSLevel.deadEnemies.Contains(enemy))
            {
                GKSLevel.deadEnemies.Add(enemy);
            }

            // The wave is read before GKSLevel.EnemyKilled so that a change made by that call can
            // be detected.
            int wave = GKSLevel.currentWave;
            GKSLevel.EnemyKilled(enemy);

            if (GKSLevel.currentWave != wave)
            {
                RunToNextWave();
            }
        }

        /// <summary>
        /// Uses the same condition as the nuke request in OnEnemyKilled. When the last kill of a
        /// wave happens while idle, both NukeExplode and RunToNextWave are queued in that order,
        /// and both are applied on the next frame.
        /// </summary>
        private void RunToNextWave()
        {
            if (State.CompareState(GameState.Idle)
              || GKSCharacterHero.Instance.char_base.state.CompareState(eAnimationState.Walk)
              || GKSCharacterHero.Instance.char_base.state.CompareState(eAnimationState.Run))
            {
                SetState(GameState.RunToNextWave);
            }
        }

        private void OnScreenshotTaken(int screenshot_index)
        {
            StartCoroutine(_OnScreenshotTaken(screenshot_index));
        }

        /// <summary>
        /// Waiting for the end of the frame lets ReadPixels copy the finished frame. A negative
        /// index does nothing. An older texture in the slot is destroyed before a new full-screen
        /// RGB24 texture without mipmaps replaces it, and Apply uploads the pixels.
        /// </summary>
        private IEnumerator _OnScreenshotTaken(int screenshot_index)
        {
            yield return new WaitForEndOfFrame();

            if (screenshot_index >= 0)
            {
                if (null != GKSScreenshots.screenshots[screenshot_index])
                    Destroy(GKSScreenshots.screenshots[screenshot_index]);
                GKSScreenshots.screenshots[screenshot_index] = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
                GKSScreenshots.screenshots[screenshot_index].ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
                GKSScreenshots.screenshots[screenshot_index].Apply();
            }
        }
        #endregion

        /// <summary>
        /// Plays one animation from AnimationOrder on every non-null grid tile, then advances the
        /// index; with three entries the sequence runs 0, 1, 2, 0.
        /// </summary>
        protected void AnimateTiles()
        {
            GKSTile tile;
            GKSTile[,] grid = GKSJewelsPanel.grid;

            int x = grid.GetLength(0), y = grid.GetLength(1);
            for (int a = 0; a < x; a++)
            {
                for (int b = 0; b < y; b++)
                {
                    tile = grid[a, b];
                    if (null != tile)
                    {
                        tile.PlayTileAnimation(DB.GAMEDATA[0].AnimationOrder[animating_tile]);
                    }
                }
            }

            animating_tile++;
            if (animating_tile >= DB.GAMEDATA[0].AnimationOrder.Length)
            {
                animating_tile = 0;
            }
        }

        /// <summary>
        /// Moves both panels by (2, -2) and then (-2, 2) on alternate calls, so each pair of calls
        /// cancels out; each call also lowers the board's shake by 0.5.
        /// </summary>
        protected void ScreenShake()
        {
            itemsPanel.transform.localPosition += new Vector3(2 * shakeSign, -2 * shakeSign, 0);
            GKSJewelsPanel.Instance.transform.localPosition += new Vector3(2 * shakeSign, -2 * shakeSign, 0);
            BOARD.GKSBOARDSTATE.Instance.shake -= 0.5f;
            shakeSign *= -1;
        }

        /// <summary>
        /// Creates a new attack list, restores the hero to full health before refreshing the
        /// display, clears the game-over flag and reinitialises the level settings.
        /// </summary>
        protected void Reset()
        {
            enemies_attacking_ths_turn = new List<GKSCharacterEnemy>();

            int j;
            for (j = 0; j < 4; j++)
            {
                string powerup = Inventory.Data.String("EQ" + j);
                if (powerup == string.Empty)
                {
                    break;
                }
            }

            GKSCharacterHero.currentHeroHealth = GKSCharacterHero.TotalHealth;
            PlayerStatsView.Instance.updateHealthDisplay();
            GKSLevel.isGameOver = false;

            GKSLevel.initLevelSettings();
        }

        public void OnPause()
        {
            PauseButton.Instance.OnPause();
        }

        /// <summary>
        /// Sets the state directly: there is no one-frame delay, no same-state check and no
        /// PerformAction call.
        /// </summary>
        public void OnRunOnComplete()
        {

            State.SetState(GameState.RunOnShop);
        }

        #region Shamus
        /// <summary>
        /// Keys by the move count at which the entry applies; with 20 moves remaining and count 5,
        /// turn is stored under 15. A second call with the same key overwrites the first.
        /// </summary>
        public void ScheduleShamus(int count, int turn)
        {
            if (null == ShamusShedule)
            {
                ShamusShedule = new Dictionary<int, int>();
            }

            int moves = GKSLevel.RemainingMoves - count;
            ShamusShedule[moves] = turn;
        }
        #endregion
        #region BOSS RESPONSE
        protected void SetMovementTrigger(Action response, string from_function)
        {
            movement_trigger = response;
        }
        protected void SetMovementTarget(Transform character)
        {
            movement_character = character;
        }
        /// <summary>
        /// Fires the stored trigger once, then clears the target, the trigger and running. A
        /// trigger that calls SetMovementTrigger itself is therefore wiped right after it returns.
        /// </summary>
        private void EndRunup()
        {
            if (null != movement_trigger)
            {
                movement_trigger();
            }

            SetMovementTarget(null);
            movement_trigger = null;
            running = false;
        }
        #endregion

        #region skid

        protected void Skid()
        {
            StartCoroutine(_skid());
        }

        /// <summary>
        /// Switches the character to Idle, then moves it left by deltaTime * skid_speed each frame
        /// until skid_distance is reached. At 90 speed and 60 fps that is 1.5 units per frame for
        /// 20 frames; the last step can overshoot.
        /// </summary>
        IEnumerator _skid()
        {
            float current_skid = 0, distance = 0;
            movement_character.SendMessage("ChangeState", eAnimationState.Idle);

            while (current_skid < skid_distance)
            {
                yield return new WaitForEndOfFrame();
                distance = Time.deltaTime * skid_speed;
                current_skid += distance;

                // The null check lets the slide still finish and call EndRunup if the target is
                // cleared partway through.
                if (null != movement_character)
                {
                    movement_character.SetX(movement_character.position.x - distance);
                }
            }

            EndRunup();
        }
        #endregion
    }
}
