/*
 * Runs one battle level as a chain of game states: Awake and Start build the background, hero,
 * music, powerup scrolls and two state machines, and each OnSetState_ handler then decides the
 * next state by calling SetState. The turn loop runs as follows. A wave runs in. The hero works
 * through six attack slots in currentAttackCount, indexed by waiting_to_attack: slots 0–3 are
 * melee attacks, slot 4 is skipped and slot 5 defends. Enemies whose countdown has reached zero
 * then attack one by one from a queue, and TURN_ENDS hands control back to IDLE or CHECK_TRIGGERS.
 * Pending collectibles (to_collect) and nuke counters are checked at several points and interrupt
 * the flow. Coroutines delay a transition and re-check the current state first, so an event raised
 * meanwhile can redirect the machine. Unity calls Awake and Start before the first Update, which
 * matters because Update drives StateTest, and StateTest is only created in Start.
 */
using MBS;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BOARD;

namespace GAME
{
    public class SOLDEZATATE : SOLDEZATATEBASE
    {
        public Camera gameCamera;

        /// <summary>
        /// Time.time of the last switch from RUN_TO_WAVE_END into CHECK_POWERUP_TUTORIAL. An entry
        /// into RUN_TO_WAVE_END less than 0.05 seconds after it returns without any transition.
        /// </summary>
        private float last_powerup_check;

        /// <summary>
        /// Compared with TELROZOLevel.RemainingMoves in TURN_ENDS. When the two are equal, effect
        /// timers are not decremented and the turn goes to IDLE instead of CHECK_TRIGGERS.
        /// NonSerialized keeps Unity from saving this public field with the scene.
        /// </summary>
        [NonSerialized]
        public long last_turn_dealt_turn_based_damage;

        /// <summary>
        /// Holds the RemainingMoves value for which PRE_ENEMY_TURN was last entered, so the enemy
        /// turn starts at most once per move count even if the hero's attack slots are run through
        /// again.
        /// </summary>
        [NonSerialized]
        public long last_turn_checked_enemy_attack;

        /// <summary>
        /// collected_shields is set when the shield slot (index 5) is processed, and it picks the
        /// Shield idle pose after collecting. start_skid makes OnStopMoving fire only once per run
        /// to a wave.
        /// </summary>
        private bool collected_shields, start_skid;

        /// <summary>
        /// Zero means no collect is scheduled. Otherwise it is the Time.time deadline set by
        /// DoState_IDLE, and OnSetState_COLLECT_COLLECTIBLES_DONE resets it to zero so a later
        /// collect can be scheduled.
        /// </summary>
        private float collect_delay;

        /// <summary>
        /// Method awake.
        /// </summary>
        private void Awake() {
            // Loads the parallax background prefab named by the current level's Background field
            // from Resources "Backgrounds/". It is parented with worldPositionStays false so it
            // keeps its local layout, and SetAsFirstSibling draws it behind the canvas's other
            // children.
            Application.targetFrameRate = 60;
            level_status = LevelStatusTypes.IN_PROGRESS;

            TELROZOParalaxController clone = Instantiate(Resources.Load<TELROZOParalaxController>("Backgrounds/" + TELROZOLevel.CurrentLevelInfo.Background));
            clone.transform.SetParent(background_canvas.transform, false);
            clone.transform.SetAsFirstSibling();

            TELROZOCharacterHero.SpawnHeroOnBG(gaf_canvas);
        }

        public override void Start() {
            base.Start();
            Reset();

            // Needs an active scene object named "OverlayCanvas": GameObject.Find returns null
            // when there is none, and reading .transform then throws. The shop and the dialogue
            // nukes below depend on the same object.
            PopupMysteryGiftReceive gift = PopupMysteryGiftReceive.SpawnInstance(null, true, true);
            gift.transform.SetParent(GameObject.Find("OverlayCanvas").transform);

            // Registers the entry handler for each game state. GAME_OVER and SHOW_GIFT have no
            // handler, so entering them does nothing here; SHOW_GIFT is left through
            // OnAfterShowingGift. The machine starts in IDLE.
            State = new mbsStateMachine<GameState>();
            State.AddState(GameState.RUNON, OnSetState_RUNON);
            State.AddState(GameState.CHECK_POWERUP_TUTORIAL, OnSetState_CHECK_POWERUP_TUTORIAL);
            State.AddState(GameState.SHOW_POWERUP_TUTORIAL, OnSetState_SHOW_POWERUP_TUTORIAL);
            State.AddState(GameState.DO_NUKES, OnSetState_DO_NUKES);
            State.AddState(GameState.DO_NUKES_MID_GAME, OnSetState_DO_NUKES_MID_GAME);
            State.AddState(GameState.COLLECT_COLLECTIBLES, OnSetState_COLLECT_COLLECTIBLES);
            State.AddState(GameState.COLLECT_COLLECTIBLES_DONE, OnSetState_COLLECT_COLLECTIBLES_DONE);
            State.AddState(GameState.TEST_FOR_GAME_OVER, OnSetState_TEST_FOR_GAME_OVER);
            State.AddState(GameState.GAME_OVER, null);
            State.AddState(GameState.CHECK_TRIGGERS, OnSetState_CHECK_TRIGGERS);
            State.AddState(GameState.SHOW_DIALOGUE, OnSetState_SHOW_DIALOGUE);
            State.AddState(GameState.SHOW_DIALOGUE_END, OnSetState_SHOW_DIALOGUE_END);
            State.AddState(GameState.TEST_FOR_END_OF_WAVE, OnSetState_TEST_FOR_END_OF_WAVE);
            State.AddState(GameState.SHOW_GIFT, null);
            State.AddState(GameState.RUN_TO_WAVE, OnSetState_RUN_TO_WAVE);
            State.AddState(GameState.RUN_TO_WAVE_END, OnSetState_RUN_TO_WAVE_END);
            State.AddState(GameState.IDLE, OnSetState_IDLE);
            State.AddState(GameState.TEST_IF_CAN_ATTACK, OnSetState_TEST_IF_CAN_ATTACK);
            State.AddState(GameState.PRE_ENEMY_TURN, OnSetState_PRE_ENEMY_TURN);
            State.AddState(GameState.TEST_IF_ENEMY_CAN_ATTACK, OnSetState_TEST_IF_ENEMY_CAN_ATTACK);
            State.AddState(GameState.RUN_TO_TARGET, OnSetState_RUN_TO_TARGET);
            State.AddState(GameState.ATTACK_TARGET_DONE, OnSetState_ATTACK_TARGET_DONE);
            State.AddState(GameState.RETURN_TO_HOME, OnSetState_RETURN_TO_HOME);
            State.AddState(GameState.RETURNED_HOME, OnSetState_RETURNED_HOME);
            State.AddState(GameState.ENEMY_RUN_TO_TARGET, OnSetState_ENEMY_RUN_TO_TARGET);
            State.AddState(GameState.ENEMY_RETURNED_HOME, OnSetState_ENEMY_RETURNED_HOME);
            State.AddState(GameState.TURN_ENDS, OnSetState_TURN_ENDS);
            State.SetState(GameState.IDLE);

            // StateTest first gets a null action for every enum value from RUNON to TURN_ENDS in
            // declaration order, then handlers for CHECK_TRIGGERS, RUN_TO_WAVE and IDLE. Update
            // calls its PerformAction every frame, so these three are the actions that run frame
            // by frame.
            StateTest = new mbsStateMachineLeech<GameState>(State);
            for (GameState s = GameState.RUNON; s <= GameState.TURN_ENDS; s++)
                StateTest.AddState(s, null);
            StateTest.AddState(GameState.CHECK_TRIGGERS, OnSetState_CHECK_TRIGGERS);
            StateTest.AddState(GameState.RUN_TO_WAVE, DoState_RUN_TO_WAVE);
            StateTest.AddState(GameState.IDLE, DoState_IDLE);

            TELROZOAudioManager.PlayAudio(eTELROZOAudioChannels.Ambient, Resources.Load<AudioClip>(TELROZOLevel.CurrentLevelInfo.BackgroundMusic), Inventory.BGVolume, -1f, false);
            // "AnimateTiles" is looked up by name at run time, first after 3 seconds and then
            // every 2 seconds, so renaming that method stops the calls without a compile error.
            InvokeRepeating("AnimateTiles", 3.0f, 2.0f);

            // A shop is spawned only when none exists yet. It is put last under the overlay canvas
            // so it draws on top, and it stays hidden until something activates it.
            if (null == HPowerup._instance) {
                shop = HPowerup.SpawnInstance();
                shop.transform.SetParent(GameObject.Find("OverlayCanvas").transform);
                shop.transform.SetAsLastSibling();
                shop.gameObject.SetActive(false);
            }

            // Fills the four scroll slots from the saved loadout and sets each stock from
            // Inventory.Stock by powerup ID. For example, a saved array of length 2 fills slots 0
            // and 1 and clears slots 2 and 3. When nothing was saved (null), the scrolls are left
            // as they are.
            DBTypes.POWERUPS[] saved_powerups = HPowerup.LoadPowerupsFromInventory();
            if (saved_powerups != null) {
                for (int i = 0; i < 4; ++i) {
                    if (i < saved_powerups.Length && saved_powerups[i] != null) {
                        GPPowerupManager.scrolls[i].SetSpell(saved_powerups[i]);
                        GPPowerupManager.scrolls[i].UpdateStock(Inventory.Stock.Int(saved_powerups[i].ID));
                    }
                    else {
                        GPPowerupManager.scrolls[i].powerup = null;
                    }
                }
            }

            TELROZOAchievements.AwardStartOfLevelAchievements();
            TELROZOLevel.InitEnemies();
        }

        /// <summary>
        /// Awards the running and end-of-level achievements before anything else. It then removes
        /// every handler listed here from the events hub so the hub holds no delegates to this
        /// destroyed component; when the hub is already gone there is nothing to remove.
        /// </summary>
        private void OnDestroy() {
            TELROZOAchievements.AwardAchievements();
            TELROZOAchievements.AwardEndOfLevelAchievements();
            UnregisterBackButton();
            BackButtonScanner.current_focus = eBackButtonFocus.NONE;

            if (null == TELROZOEvents.Instance)
                return;

            TELROZOEvents.Instance.onNukeExploded -= OnNukeExploded;
            TELROZOEvents.Instance.onCheckTriggers -= TELROZOLevel.CurrentLevelInfo.OnCheckTriggers;
            TELROZOEvents.Instance.onRunToWaveCommense -= TELROZOLevel.SpawnEnemyWave;
            TELROZOEvents.Instance.onRunToWaveComplete -= TELROZOLevel.CurrentLevelInfo.OnCheckTriggers;
            TELROZOEvents.Instance.onSetDamageToEnemyText -= OnSetDamageToEnemyText;
            TELROZOEvents.Instance.onDialogueEnded -= OnDialogueEnded;
            TELROZOEvents.Instance.onTileDestructionStarts -= OnTileDestructionStarts;
            TELROZOEvents.Instance.onSpawnCollectable -= OnSpawnCollectable;
            TELROZOEvents.Instance.onTileCleared -= onTileCleared;
            TELROZOEvents.Instance.onGameStart -= OnGameStart;
            TELROZOEvents.Instance.onHeroRunOnComplete -= OnHeroRunOnComplete;
            TELROZOEvents.Instance.onEnemyKilled -= OnEnemyKilled;
            TELROZOEvents.Instance.onShowResults -= OnShowResults;
            TELROZOEvents.Instance.onVictory -= OnVictory;
            TELROZOEvents.Instance.onShowLevelUp -= OnShowLevelUpScreen;
            TELROZOEvents.Instance.onFleeComplete -= OnFled;
        }

        private void Update() {
            StateTest.PerformAction();
        }

        /// <summary>
        /// Method OnSetState_RUNON.
        /// </summary>
        private void OnSetState_RUNON() {
            // Marks the game as started and locks the tiles while the hero runs on. The wave-start
            // event is raised before the hero run-on event.
            game_has_started = true;
            TELROZOEvents.OnEnableTiles(false);

            TELROZOEvents.OnRunToWaveCommense();
            TELROZOEvents.OnHeroRunOn();
        }

        private void OnSetState_CHECK_POWERUP_TUTORIAL() {
            // A scroll holds a powerup the player hasn't seen when Inventory has no node for its
            // ID; the first such scroll sends the machine to the tutorial. Otherwise the check is
            // flagged done, so re-entering RUN_TO_WAVE_END goes on to the wave instead of coming
            // back here.
            for (int i = 0; i < 4; ++i)
                if (GPPowerupManager.scrolls[i].powerup != null && !Inventory.HasNode(GPPowerupManager.scrolls[i].powerup.ID)) {
                    SetState(GameState.SHOW_POWERUP_TUTORIAL);
                    return;
                }

            powerups_tutorial_test_done = true;
            SetState(GameState.RUN_TO_WAVE_END);
        }

        /*
         * Method OnSetState_SHOW_POWERUP_TUTORIAL.
         */
        private void OnSetState_SHOW_POWERUP_TUTORIAL() {
            DBTypes.POWERUPS p = null;
            // Repeats the scan from the tutorial check and takes the first unseen powerup. If none
            // is found, it only logs a warning and stays in this state.
            for (int i = 0; i < 4; ++i)
                if (GPPowerupManager.scrolls[i].powerup != null && !Inventory.HasNode(GPPowerupManager.scrolls[i].powerup.ID)) {
                    p = GPPowerupManager.scrolls[i].powerup;
                    break;
                }
            if (p == null) {
                Debug.LogWarning("Powerup not found");
                return;
            }
            Inventory.UpdatePowerup(p.ID);

            // A negative DialogueIntro marks a level without an intro dialogue, and that flag is
            // passed to the tutorial bubble. ContinueGameState lets the bubble resume the state
            // flow once it is dismissed.
            bool no_dialogue = TELROZOLevel.CurrentLevelInfo.DialogueIntro < 0;
            TELROZOShamusDialogue shamus = TELROZOShamusDialogue.SpawnInstance(p.DialogueText, 110.0f, no_dialogue);
            shamus.ContinueGameState();
            shamus.PointArrowAtPowerup(p.ID);

            // When the powerup sits in the fourth scroll slot, the bubble is mirrored by negating
            // its x scale; the arrow still points at the powerup by ID.
            if (null != GPPowerupManager.scrolls[3] && p == GPPowerupManager.scrolls[3].powerup) {
                Vector3 newscale = shamus.transform.localScale;
                newscale.x *= -1.0f;
                shamus.transform.localScale = newscale;
            }
        }

        /*
         * Method OnSetState_DO_NUKES_MID_GAME.
         */
        private void OnSetState_DO_NUKES_MID_GAME() {
            // Mid-turn nukes return to RETURNED_HOME, so the hero's remaining attack slots carry
            // on after the explosions.
            OnSetState_DO_NUKES_functionality(GameState.RETURNED_HOME, true);
        }

        /*
         * Method OnSetState_DO_NUKES.
         */
        private void OnSetState_DO_NUKES() {
            // Nukes outside a hero attack return to IDLE when nothing else applies.
            OnSetState_DO_NUKES_functionality(GameState.IDLE, false);
        }

        /// <summary>
        /// Waits 3 seconds so each nuke can play out. The mid-game path re-enters
        /// DO_NUKES_MID_GAME, dropping one nuke per pass until both counters are zero. The other
        /// path goes straight to TEST_FOR_END_OF_WAVE.
        /// </summary>
        IEnumerator ReturnFromNukesState(bool midgame) {
            yield return new WaitForSeconds(3.0f);
            if (midgame)
                SetState(GameState.DO_NUKES_MID_GAME);
            else
                SetState(GameState.TEST_FOR_END_OF_WAVE);
        }

        /*
         * Method OnSetState_DO_NUKES_functionality.
         */
        private void OnSetState_DO_NUKES_functionality(GameState return_to_state, bool midgame = false) {
            // Enemy-side nukes go first, then hero-side nukes, one per call. Example: two enemy
            // nukes in mid-game drop at 0 s and 3 s, and the third pass falls to the final branch
            // and returns to RETURNED_HOME. With no enemies in the wave, pending enemy nukes are
            // discarded only on the last wave; otherwise they stay counted for later.
            if (exploding_nukes_enemy > 0) {
                if (TELROZOLevel.currentWaveEnemies.Count == 0) {
                    if (TELROZOLevel.IsLastWave)
                        exploding_nukes_enemy = 0;
                    SetState(GameState.CHECK_TRIGGERS);
                    return;
                }
                NukeBehavior new_nuke = Instantiate(nuke_prefab);
                new_nuke.target_hero = false;
                exploding_nukes_enemy--;
                new_nuke.transform.SetParent(transform);
                new_nuke.transform.SetParent(GameObject.Find("OverlayCanvas").transform);
                StartCoroutine(ReturnFromNukesState(midgame));
            }
            else if (exploding_nukes_hero > 0 && TELROZOCharacterHero.currentHeroHealth > 0) {
                // Hero-side nukes drop only while the hero is still alive, and the hero is put
                // into its Idle pose first.
                Debug.LogWarning("Dropping a nuke");
                TELROZOCharacterHero.Instance.ChangeState(eAnimationState.Idle);
                NukeBehavior new_nuke = Instantiate(nuke_prefab);
                new_nuke.target_hero = true;
                exploding_nukes_hero--;
                new_nuke.transform.SetParent(transform);
                StartCoroutine(ReturnFromNukesState(midgame));
            }
            else {
                // With no nukes left, an empty living wave goes to the end-of-wave test. Otherwise
                // a living hero resumes return_to_state and a dead hero leads to the game-over
                // test.
                if (null != TELROZOLevel.currentWaveEnemies && TELROZOLevel.LivingEnemies == 0)
                    SetState(GameState.TEST_FOR_END_OF_WAVE);
                else {
                    if (TELROZOCharacterHero.currentHeroHealth > 0) {
                        SetState(return_to_state);
                    } else {
                        SetState(GameState.TEST_FOR_GAME_OVER);
                    }
                }
            }
        }

        private void OnSetState_COLLECT_COLLECTIBLES() {
            // An empty collect list sends the machine to CHECK_TRIGGERS. Otherwise the hero walks
            // (speed 6) toward the first collectible, at attack depth on the attack layer, and
            // ReturnToStart runs on arrival.
            if (to_collect.Count == 0) {
                SetState(GameState.CHECK_TRIGGERS);
                return;
            }

            Vector3 new_position = to_collect[0].transform.position;
            new_position.z = TELROZOCharacterBase.z_attack_depth;

            // Change the layer
            TELROZOCharacterHero.Instance.transform.SetParent(TELROZOCharacterHero.Instance.char_base.AttackLayer);
            TELROZOCharacterHero.Instance.char_base.ZDepth = TELROZOCharacterBase.z_attack_depth;
            TELROZOCharacterHero.Instance.ChangeState(eAnimationState.Walk);

            StartCoroutine(TELROZOTween.MoveToLocation(TELROZOCharacterHero.Instance.transform, new_position, 6.0f, false, ReturnToStart, true));
        }

        /// <summary>
        /// Collects everything at once after reaching the first item. Each OnCollected call has to
        /// remove its item from to_collect, or this loop never ends.
        /// </summary>
        void ReturnToStart() {
            while (to_collect.Count > 0)
                to_collect[0].OnCollected();
            SetState(GameState.COLLECT_COLLECTIBLES_DONE);
        }

        private void OnSetState_COLLECT_COLLECTIBLES_DONE() {
            // Turns the hero round and tweens it back to its start position plus skid_distance.
            // FinishedCollectingTiles is registered as the movement trigger for that return.
            collect_delay = 0.0f;
            TELROZOCharacterHero.Instance.char_base.FlipX();
            SetMovementTarget(TELROZOCharacterHero.Instance.transform);
            SetMovementTrigger(FinishedCollectingTiles, "collect collectibles DONE: FinishedCollectingTiles");
            StartCoroutine(TELROZOTween.MoveToLocation(TELROZOCharacterHero.Instance.transform, TELROZOCharacterHero.Instance.char_base.startPosition + new Vector3(skid_distance, 0.0f), 6.0f, false, Skid, true));
        }

        private void FinishedCollectingTiles() {
            // A negative x scale means the hero is still mirrored from the walk out, so it is
            // flipped back to face the enemies.
            if (TELROZOCharacterHero.Instance.transform.localScale.x < 1.0f) {
                TELROZOCharacterHero.Instance.char_base.FlipX();
            }
            // With objectives done and no chest or NPC left, the level heads to the game-over
            // test. Otherwise any pending nukes are handled next. The pose reflects shields gained
            // this turn, and the flag is then cleared.
            if (TELROZOLevel.LevelObjectivesDone && !TELROZOLevel.ThereIsAChest && !TELROZOLevel.ThereIsAnNPC)
                SetState(GameState.TEST_FOR_GAME_OVER);
            else
                SetState(GameState.DO_NUKES);
            TELROZOCharacterHero.Instance.ChangeState(collected_shields ? eAnimationState.Shield : eAnimationState.Idle);
            TELROZOCharacterHero.Instance.char_base.ZDepth = TELROZOCharacterBase.z_depth;
            collected_shields = false;
        }

        /*
         * Method OnSetState_TEST_FOR_GAME_OVER.
         */
        private void OnSetState_TEST_FOR_GAME_OVER() {
            // Triggers are checked first, and they may change the state or the level status. On
            // success the machine enters GAME_OVER before raising the victory event.
            TELROZOLevel.CurrentLevelInfo.OnCheckTriggers();

            switch (LevelStatus) {
                case LevelStatusTypes.SUCCESS:
                    SetState(GameState.GAME_OVER);
                    TELROZOEvents.OnVictory();
                    break;

                default:
                    // If a trigger already moved the machine to another state, that state wins and
                    // nothing more is done here.
                    if (!State.CompareState(GameState.TEST_FOR_GAME_OVER))
                        break;
                    if (TELROZOLevel.isGameOver) {
                        SetState(GameState.GAME_OVER);
                        break;
                    }
                    // A dead hero marks the level over, raises the hero-died event and ends the
                    // game; a living hero returns to IDLE.
                    if (TELROZOCharacterHero.Instance.char_base.isDead) {
                        TELROZOLevel.isGameOver = true;
                        TELROZOEvents.OnHeroDied();
                        SetState(GameState.GAME_OVER);
                    }
                    else {
                        SetState(GameState.IDLE);
                    }

                    break;
            }
        }

        /*
         * Method NPCTextIndex.
         */
        int NPCTextIndex {
            // Per-wave NPC dialogue id; -1, or a wave past the end of NPCText, means there is
            // none. Example: NPCText {-1, 4} gives -1 for wave 0, 4 for wave 1 and -1 for wave 2.
            // SHOW_DIALOGUE_END writes -1 back once the text has been used.
            get {
                if (TELROZOLevel.currentWave >= TELROZOLevel.CurrentLevelInfo.NPCText.Length)
                    return -1;
                return TELROZOLevel.CurrentLevelInfo.NPCText[TELROZOLevel.currentWave];
            }
        }

        /*
         * Method IsNPCTurn.
         */
        bool IsNPCTurn {
            get {
                return NPCTextIndex >= 0;
            }
        }

        /*
         * Method OnSetState_SHOW_DIALOGUE.
         */
        private void OnSetState_SHOW_DIALOGUE() {
            // it's ultimate attack time, do nothing
            if (UDEA.State == eUDEAState.Active) {
                // While the ultimate attack is active, no dialogue starts. With the tutorial
                // running the machine falls back to IDLE; otherwise it stays in SHOW_DIALOGUE.
                if (TELROZOShamusDialogue.tutorial_active)
                    SetState(GameState.IDLE);
                return;
            }
            // An NPC line for this wave overrides whatever dialogue turn was queued.
            if (IsNPCTurn)
                TELROZODialogueBubble.StartAtTurn = NPCTextIndex;
            // When the level doesn't show dialogue by default, a queued id survives only if it is
            // below 500, equals one of the two listed ids, or the wave holds an NPC enemy;
            // otherwise it is cleared to -1. Example: 3 is kept, 700 is kept, and 600 is kept only
            // with an NPC present.
            if ((false == TELROZOLevel.show_dialogue) && (TELROZODialogueBubble.StartAtTurn >= 0)) {
                int[] report_dialogues = {1000089, 700};
                bool dialogue_should_appear = (TELROZODialogueBubble.StartAtTurn < 500);
                /* special cases */
                if (false == dialogue_should_appear) {
                    foreach (int dlg_id in report_dialogues) {
                        if (TELROZODialogueBubble.StartAtTurn == dlg_id) {
                            dialogue_should_appear = true;
                        }
                    }
                }
                if (false == dialogue_should_appear) {
                    bool has_npc = false;
                    // Null entries in the wave list are skipped; any one NPC is enough.
                    foreach (TELROZOCharacterEnemy enm in TELROZOLevel.currentWaveEnemies) {
                        if (null != enm && enm.IsNPC)
                            has_npc = true;
                    }
                    dialogue_should_appear = has_npc;
                }
                if (false == dialogue_should_appear)
                    TELROZODialogueBubble.StartAtTurn = -1;
            }

            // Reuses a bubble already in the scene or instantiates one from
            // "Prefabs/DialogueBubble". In this branch no next state is set, so the machine waits
            // in SHOW_DIALOGUE.
            if (TELROZODialogueBubble.StartAtTurn >= 0) {
                TELROZODialogueBubble newbubble = FindObjectOfType<TELROZODialogueBubble>();
                if (null == newbubble) {
                    newbubble = Instantiate(Resources.Load<TELROZODialogueBubble>("Prefabs/DialogueBubble"));
                }
            }
            else {
                SetState(GameState.SHOW_DIALOGUE_END);
            }
        }

        /*
         * Method OnSetState_SHOW_DIALOGUE_END.
         */
        private void OnSetState_SHOW_DIALOGUE_END() {
            if (IsNPCTurn) {
                // Writing -1 uses up this wave's NPC line so it isn't shown again. If no enemy is
                // left alive, dead enemies are cleared, a new target is picked and the machine
                // runs to the next wave.
                TELROZOLevel.CurrentLevelInfo.NPCText[TELROZOLevel.currentWave] = -1;
                bool any_left_alive = false;
                foreach (TELROZOCharacterEnemy n in TELROZOLevel.currentWaveEnemies) {
                    if (n.currentHealth > 0) {
                        any_left_alive = true;
                    }
                }
                if (!any_left_alive) {
                    TELROZOLevel.DoEnemyHouseCleaning();
                    TELROZOLevel.SelectNextTarget();
                    SetState(GameState.RUN_TO_WAVE);
                    return;
                }
            }
            // A pending wave change wins. Otherwise, while a COLLECT objective is unfinished and
            // both enemies and hero are alive, play returns to IDLE. Remaining enemies lead to the
            // nuke check, and an empty wave is cleaned up and tested for end of wave.
            if (can_go_to_next_wave)
                SetState(GameState.RUN_TO_WAVE);
            else {
                bool collectible_left = false;
                LevelObjectiveTypes obj;
                if (!TELROZOLevel.LevelObjectivesDone && TELROZOLevel.TryGetCurrentLevelObjective(out obj) && (obj == LevelObjectiveTypes.COLLECT))
                    collectible_left = true;
                if (TELROZOLevel.LivingEnemies > 0 && collectible_left && TELROZOCharacterHero.currentHeroHealth > 0)
                    SetState(GameState.IDLE);
                else if (TELROZOLevel.LivingEnemies > 0)
                    SetState(GameState.DO_NUKES);
                else {
                    TELROZOLevel.DoEnemyHouseCleaning();
                    TELROZOLevel.SelectNextTarget();
                    SetState(GameState.TEST_FOR_END_OF_WAVE);
                }
            }
        }

        /// <summary>
        /// Leaves SHOW_GIFT, which has no entry handler of its own, by continuing with the
        /// end-of-wave test.
        /// </summary>
        public void OnAfterShowingGift() {
            SetState(GameState.TEST_FOR_END_OF_WAVE);
        }

        /*
         * Method OnSetState_TEST_FOR_END_OF_WAVE.
         */
        private void OnSetState_TEST_FOR_END_OF_WAVE() {
            // The wave flow continues only while the level is in progress, moves remain and no
            // enemy attack is queued; anything else goes to the game-over test. Raising
            // OnCheckTriggers can change the state, and in that case this handler stops.
            if (TELROZOLevel.LevelStatus == LevelStatusTypes.IN_PROGRESS && TELROZOLevel.RemainingMoves > 0 && enemies_attacking_ths_turn.Count == 0) {
                TELROZOEvents.OnCheckTriggers();
                if (!State.CompareState(GameState.TEST_FOR_END_OF_WAVE))
                    return;
                switch (TELROZOLevel.EnemySearchResult) {
                    case eTargetSearchResult.NextWave:
                        can_go_to_next_wave = true;
                        SetState(GameState.RUN_TO_WAVE);
                        break;

                    // Found with no living enemies raises the wave-start event without changing
                    // state.
                    case eTargetSearchResult.Found:
                        if (TELROZOLevel.LivingEnemies > 0)
                            SetState(GameState.SHOW_DIALOGUE);
                        else
                            TELROZOEvents.OnRunToWaveCommense();
                        break;

                    case eTargetSearchResult.None:
                        // Shows the all-enemies-dead remark only once per player, using the
                        // Inventory flag, before returning to IDLE.
                        if (Inventory.ShamusFirstAllDead) {
                            Inventory.ShamusFirstAllDead = false;
                            TELROZOShamusDialogue.SpawnInstance(DB.SHAMUSDATA[0].AllEnemiesDead, 0.0f, true);
                        }
                        SetState(GameState.IDLE);
                        break;
                }
            }
            else {
                SetState(GameState.TEST_FOR_GAME_OVER);
            }
        }

        /*
         * Method OnSetState_RUN_TO_WAVE.
         */
        private void OnSetState_RUN_TO_WAVE() {
            // Once the game is over, no new wave starts. Otherwise the six per-slot attack counts
            // and tile points are reset, the wave-start event is raised and the tiles are locked.
            // The actual movement runs every frame in DoState_RUN_TO_WAVE.
            if (TELROZOLevel.isGameOver) {
                SetState(GameState.TEST_FOR_GAME_OVER);
                return;
            }
            Instance.currentAttackCount = new int[6];
            TELROZOLevel.PointsFromTiles = new int[6];
            TELROZOEvents.OnHeroAttackCompleted();
            TELROZOEvents.OnRunToWaveCommense();
            TELROZOEvents.OnEnableTiles(false);
        }


        /*
         * Method OnSetState_RUN_TO_WAVE_END.
         */
        private void OnSetState_RUN_TO_WAVE_END() {
            // WaveChanged is cleared after the wave-complete event is raised. The powerup tutorial
            // check runs before the first wave fight, throttled to one switch per 0.05 seconds.
            TELROZOEvents.OnRunToWaveComplete();
            TELROZOLevel.WaveChanged = false;
            if (!powerups_tutorial_test_done) {
                if (Time.time - last_powerup_check < 0.05f)
                    return;
                last_powerup_check = Time.time;
                SetState(GameState.CHECK_POWERUP_TUTORIAL);
                return;
            }

            // On an NPC wave, health bars load only if the targeted enemy's health by level_index
            // is positive, and dialogue always follows. On other waves the opening dialogue plays
            // once per level, and later arrivals go to the nuke check.
            if (IsNPCTurn) {
                if (TELROZOLevel.CurrentLevelInfo.Health(TELROZOLevel.currentlyTargetedEnemy.level_index) > 0)
                    EnemyStatsView.Instance.LoadHealthBars();
                SetState(GameState.SHOW_DIALOGUE);
            }
            else {
                EnemyStatsView.Instance.LoadHealthBars();
                if (done_opening_dialogue)
                    SetState(GameState.DO_NUKES);
                else {
                    SetState(GameState.SHOW_DIALOGUE);
                    done_opening_dialogue = true;
                }
            }
        }

        /*
         * Method OnSetState_IDLE.
         */
        private void OnSetState_IDLE() {
            // Rolls this turn's critical hit: Random.Range(0, 1) for floats can return either
            // bound, and the turn is critical when the result is below CriticalChance. With 0.2
            // about one turn in five is critical. It is forced off during the tutorial.
            TELROZOCharacterHero.critical_this_turn = UnityEngine.Random.Range(0.0f, 1.0f) < DB.GAMEDATA[0].CriticalChance;
            if (TELROZOShamusDialogue.tutorial_active)
                TELROZOCharacterHero.critical_this_turn = false;

            // this dude tried to destruct us
            if (exploding_nukes_enemy > 0 && TELROZOLevel.currentWaveEnemies.Count > 0 && exploding_nukes_enemy > 0) {
                for (int i = 0; i < TELROZOLevel.currentWaveEnemies.Count; ++i)
                    if (!TELROZOLevel.currentWaveEnemies[i].isDead) {
                        SetState(GameState.DO_NUKES);
                        return;
                    }
            }
            if (exploding_nukes_hero > 0 && TELROZOCharacterHero.currentHeroHealth > 0) {
                SetState(GameState.DO_NUKES);
                return;
            }
        }

        /// <summary>
        /// Grants XP for each incomplete objective whose s_param equals the tile element name (for
        /// example "FIRE"): 10 times the smaller of the tiles matched in the current slot and the
        /// objective's remaining need. Example: i_param 20, achieved 15, 8 matched gives min(8, 5)
        /// × 10 = 50 XP. It reads currentAttackCount[waiting_to_attack], so it must run while that
        /// index is valid.
        /// </summary>
        void AddTileCollectionBonus(string tile_tipe) {
            foreach (TELROZOLevelObjectives obj in TELROZOLevel.CurrentLevelInfo.objectives) {
                if (obj.Completed || obj.s_param != tile_tipe)
                    continue;
                int points_left = obj.i_param - obj.achieved;
                int points_clicked = Instance.currentAttackCount[waiting_to_attack];
                float optimal_points_collected = points_clicked > points_left ? points_left : points_clicked;
                TELROZOLevel.level_xp += (int) (optimal_points_collected * 10.0f);
            }
        }

        /*
         * Method OnSetState_TEST_IF_CAN_ATTACK.
         */
        private void OnSetState_TEST_IF_CAN_ATTACK() {
            // The hero's attack sequence ends when the slot index leaves 0..length-1 or no enemy
            // is targeted. Effects are reset, the enemy turn starts at most once per
            // RemainingMoves value, and the index goes back to -1 (no slot queued).
            if (waiting_to_attack >= Instance.currentAttackCount.Length || null == TELROZOLevel.currentlyTargetedEnemy || waiting_to_attack < 0) {
                anime_speed_lines.SendMessage("Fade", SendMessageOptions.DontRequireReceiver);
                TELROZOCharacterHero.Instance.char_base.ZDepth = TELROZOCharacterBase.z_depth;
                TELROZOCharacterHero.Instance.char_base.PlayEffect("FIRE", -1);
                if (last_turn_checked_enemy_attack != TELROZOLevel.RemainingMoves) {
                    last_turn_checked_enemy_attack = TELROZOLevel.RemainingMoves;
                    SetState(GameState.PRE_ENEMY_TURN);
                }
                waiting_to_attack = -1;
                return;
            }
            // Maps the chained tile type's index to an element: 0–3 give FIRE, ICE, LIGHTNING and
            // POISON; 4, 5 and any out-of-range index give NONE. The element and the target's
            // element feed the damage calculation for the current slot.
            int tileindex = TELROZOExtensionFunctions.TileIndex(BOARD.GKSBOARDSTATE.Instance.ChainTileType);
            DBTypes.ENEMIES.eElement[] elements = {DBTypes.ENEMIES.eElement.FIRE, DBTypes.ENEMIES.eElement.ICE, DBTypes.ENEMIES.eElement.LIGHTNING, DBTypes.ENEMIES.eElement.POISON, DBTypes.ENEMIES.eElement.NONE, DBTypes.ENEMIES.eElement.NONE};
            DBTypes.ENEMIES.eElement element = (tileindex < elements.Length && tileindex >= 0) ? elements[tileindex] : DBTypes.ENEMIES.eElement.NONE;
            DBTypes.ENEMIES.eElement enemyType = (null == TELROZOLevel.currentlyTargetedEnemy) ? DBTypes.ENEMIES.eElement.FIRE : TELROZOLevel.currentlyTargetedEnemy.enemyType.Element;

            TELROZOLevel.CalculateDamageFromTiles(Instance.currentAttackCount[waiting_to_attack], element, enemyType, waiting_to_attack, false);
            TELROZOCharacterHero.DetermineTotalEnemyDamage(waiting_to_attack);

            TELROZOEvents.OnHeroSetWeaponEffect(waiting_to_attack, Instance.currentAttackCount[waiting_to_attack]);
            // Slots with fewer tiles than MinTiles are skipped. With MinTiles 3, a count of 2
            // advances to the next slot and re-enters this state, with true passed for the
            // re-entry.
            if (Instance.currentAttackCount[waiting_to_attack] < DB.GAMEDATA[0].MinTiles) {
                ++waiting_to_attack;
                SetState(GameState.TEST_IF_CAN_ATTACK, true);
                return;
            }
            if (waiting_to_attack >= 0 && waiting_to_attack < 6)
                TELROZOAchievements.ChainReaction(Instance.currentAttackCount[waiting_to_attack]);
            // Slots 0–3 send the hero to melee and add the tile-collection XP. Slot 4 is only
            // stepped over. Slot 5 raises the defend event with its tile count and marks shields
            // as collected. After slot 5 the index becomes 6, which ends the sequence on the next
            // pass.
            switch (waiting_to_attack) {
                case 0:
                case 1:
                case 2:
                case 3:
                    SetState(GameState.RUN_TO_TARGET);
                    AddTileCollectionBonus(element.ToString());
                    break;

                case 4:
                    anime_speed_lines.SendMessage("Fade", SendMessageOptions.DontRequireReceiver);
                    ++waiting_to_attack;
                    SetState(GameState.TEST_IF_CAN_ATTACK, true);
                    break;

                case 5:
                    anime_speed_lines.SendMessage("Fade", SendMessageOptions.DontRequireReceiver);
                    TELROZOEvents.OnHeroDefend(Instance.currentAttackCount[waiting_to_attack]);
                    ++waiting_to_attack;
                    SetState(GameState.TEST_IF_CAN_ATTACK, true);
                    collected_shields = true;
                    break;

                default:
                    Debug.LogWarning("This should never happen");
                    break;
            }
        }

        private void OnSetState_PRE_ENEMY_TURN() {
            // When no living enemy's countdown is at zero, the machine goes straight to the enemy
            // test, which then ends the turn. Otherwise pending collectibles or nukes are handled
            // first, and only then does the coroutine wait for the board.
            bool enemyIsReady = false;
            foreach (var thisEnemy in TELROZOLevel.currentWaveEnemies) {
                if (null != thisEnemy && !thisEnemy.isDead && thisEnemy.movesRemainingBeforeAttack == 0)
                    enemyIsReady = true;
            }
            // ok, at least one of the enemies among the alive ones is ready to attack
            if (!enemyIsReady) {
                SetState(GameState.TEST_IF_ENEMY_CAN_ATTACK);
                return;
            }
            if (!HasUnfinishedBusiness)
                StartCoroutine(_testBoardState_PRE_ENEMY_TURN());
        }

        /// <summary>
        /// Reading this property can change state: pending collectibles switch to
        /// COLLECT_COLLECTIBLES first, then pending nukes to DO_NUKES_MID_GAME, and it returns true
        /// when either happened.
        /// </summary>
        private bool HasUnfinishedBusiness {
            get {
                if (to_collect.Count > 0) {
                    SetState(GameState.COLLECT_COLLECTIBLES);
                    return true;
                }
                if (exploding_nukes_enemy > 0 || exploding_nukes_hero > 0) {
                    SetState(GameState.DO_NUKES_MID_GAME);
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// After 0.1 seconds it polls once per frame while still in PRE_ENEMY_TURN. It stops when
        /// unfinished business took over or the board reports ACCEPT_INPUT or IDLE. The final check
        /// runs HasUnfinishedBusiness again, and the enemy test starts only if the state is
        /// unchanged.
        /// </summary>
        IEnumerator _testBoardState_PRE_ENEMY_TURN() {
            yield return new WaitForSeconds(0.1f);
            while (State.CompareState(GameState.PRE_ENEMY_TURN)) {
                yield return new WaitForEndOfFrame();
                if (HasUnfinishedBusiness)
                    break;
                if (BOARD.GKSBOARDSTATE.CurrentState == BoardState.ACCEPT_INPUT || BOARD.GKSBOARDSTATE.CurrentState == BoardState.IDLE)
                    break;
            }
            if (!HasUnfinishedBusiness && State.CompareState(GameState.PRE_ENEMY_TURN)) {
                SetState(GameState.TEST_IF_ENEMY_CAN_ATTACK);
            }
        }

        /*
         * Method OnSetState_TEST_IF_ENEMY_CAN_ATTACK.
         */
        private void OnSetState_TEST_IF_ENEMY_CAN_ATTACK() {
            // Rebuilds the attack queue in wave order from living enemies whose countdown is at or
            // below zero, clamping negative countdowns to exactly zero so the check in
            // ENEMY_RUN_TO_TARGET accepts them.
            enemies_attacking_ths_turn = new List<TELROZOCharacterEnemy>();
            foreach (TELROZOCharacterEnemy n in TELROZOLevel.currentWaveEnemies) {
                if (null != n && n.movesRemainingBeforeAttack <= 0 && !n.isDead) {
                    n.movesRemainingBeforeAttack = 0;
                    enemies_attacking_ths_turn.Add(n);
                }
            }
            if (enemies_attacking_ths_turn.Count > 0)
                SetState(GameState.ENEMY_RUN_TO_TARGET);
            else
                SetState(GameState.TURN_ENDS);
        }

        /*
         * Method OnSetState_RUN_TO_TARGET.
         */
        private void OnSetState_RUN_TO_TARGET() {
            // Only raises the melee-start event; no next state is set here.
            TELROZOEvents.OnHeroMeleeAttackStarts();
        }

        /*
         * Method OnSetState_ATTACK_TARGET_DONE.
         */
        private void OnSetState_ATTACK_TARGET_DONE() {
            Debug.Log("Attack completed. Determine what to do next.... " + TELROZOLevel.EnemySearchResult);

            // After the level succeeds, finished attacks are ignored. Otherwise None or Found move
            // to the enemy turn, but only while the level is in progress, and NextWave goes
            // through the trigger check.
            if (SOLDEZATATEBASE.level_status == LevelStatusTypes.SUCCESS)
                return;

            switch (TELROZOLevel.EnemySearchResult) {
                case eTargetSearchResult.None:
                case eTargetSearchResult.Found:
                    switch (level_status) {
                        case LevelStatusTypes.IN_PROGRESS:
                            SetState(GameState.PRE_ENEMY_TURN);
                            break;
                    }
                    break;
                case eTargetSearchResult.NextWave:
                    Debug.LogWarning("ATTACK_TARGET_DONE");
                    SetState(GameState.CHECK_TRIGGERS);
                    break;
            }
        }

        /*
         * Method OnSetState_RETURN_TO_HOME.
         */
        private void OnSetState_RETURN_TO_HOME() {
            // Tweens the hero back to its start position plus skid_distance at speed 8, with the
            // reached-home event as the movement trigger and Skid as the tween callback.
            anime_speed_lines.SendMessage("Fade", SendMessageOptions.DontRequireReceiver);
            SetMovementTarget(TELROZOCharacterHero.Instance.transform);
            SetMovementTrigger(TELROZOEvents.OnHeroReachesHome, "OnSetState_RETURNTOHOME");
            StartCoroutine(TELROZOTween.MoveToLocation(TELROZOCharacterHero.Instance.transform, TELROZOCharacterHero.Instance.char_base.startPosition + new Vector3(skid_distance, 0.0f), 8.0f, false, Skid, true));
        }

        /*
         * Method OnSetState_RETURNED_HOME.
         */
        private void OnSetState_RETURNED_HOME() {
            // Moves on to the next slot and clears the count of the melee slot just finished: for
            // example, finishing slot 2 makes the index 3 and sets currentAttackCount[2] to 0.
            // Only slots 0–3 are cleared this way.
            ++waiting_to_attack;
            if (waiting_to_attack <= 4 && waiting_to_attack > 0)
                Instance.currentAttackCount[waiting_to_attack - 1] = 0;

            // On success the attack sequence ends, effect timers tick and triggers are checked.
            if (TELROZOLevel.LevelStatus == LevelStatusTypes.SUCCESS) {
                waiting_to_attack = -1;
                DecrementPowerupTurns();
                SetState(GameState.CHECK_TRIGGERS);
                return;
            }
            if (TELROZOLevel.LevelObjectivesDone && !TELROZOLevel.ThereIsAChest && !TELROZOLevel.ThereIsAnNPC) {
                SetState(GameState.TEST_FOR_GAME_OVER);
                return;
            }
            else if (to_collect.Count > 0) {
                SetState(GameState.COLLECT_COLLECTIBLES);
                return;
            }
            else if (exploding_nukes_enemy > 0 || exploding_nukes_hero > 0) {
                --waiting_to_attack;
                SetState(GameState.DO_NUKES_MID_GAME);
                return;
            }
            else {
                // Found continues with the next slot. None and NextWave end the hero's sequence
                // and tick effects, and NextWave also flags the move to the next wave.
                switch (TELROZOLevel.EnemySearchResult) {
                    case eTargetSearchResult.Found:
                        SetState(GameState.TEST_IF_CAN_ATTACK);
                        break;

                    case eTargetSearchResult.None:
                        waiting_to_attack = -1;
                        DecrementPowerupTurns();
                        SetState(GameState.CHECK_TRIGGERS);
                        break;

                    case eTargetSearchResult.NextWave:
                        can_go_to_next_wave = true;
                        waiting_to_attack = -1;
                        DecrementPowerupTurns();
                        SetState(GameState.CHECK_TRIGGERS);
                        break;
                }
            }
        }

        /*
         * Method OnSetState_ENEMY_RUN_TO_TARGET.
         */
        private void OnSetState_ENEMY_RUN_TO_TARGET() {
            // Takes attackers from the front of the queue one at a time. A dead hero goes to the
            // game-over test, and a hero at zero health drops the rest of the queue. Only a
            // countdown of exactly zero attacks, with the damage fixed before performAttack; in
            // that branch no next state is set here.
            if (enemies_attacking_ths_turn.Count == 0) {
                SetState(GameState.TURN_ENDS);
                return;
            }

            if (TELROZOCharacterHero.Instance.char_base.isDead) {
                SetState(GameState.TEST_FOR_GAME_OVER);
                return;
            }

            TELROZOCharacterEnemy n = enemies_attacking_ths_turn[0];
            enemies_attacking_ths_turn.RemoveAt(0);
            if (TELROZOCharacterHero.currentHeroHealth > 0) {
                if (n.movesRemainingBeforeAttack == 0) {
                    n.currentEnemyDamageToDealToHero = n.CurrentAttackDamage;
                    n.performAttack();
                }
                else {
                    SetState(GameState.ENEMY_RETURNED_HOME);
                }
            }
            else {
                enemies_attacking_ths_turn.Clear();
                SetState(GameState.TURN_ENDS);
            }
        }

        /*
         * Method OnSetState_ENEMY_RETURNED_HOME.
         */
        private void OnSetState_ENEMY_RETURNED_HOME() {
            // Refreshes every living enemy's UI after an attack, then either sends the next queued
            // enemy in or ends the turn.
            foreach (TELROZOCharacterEnemy n in TELROZOLevel.currentWaveEnemies)
                if (n != null && !n.isDead)
                    EnemyStatsView.Instance.ShowUI(n);
            if (enemies_attacking_ths_turn.Count > 0) {
                Debug.LogWarning("Being attacked by " + enemies_attacking_ths_turn[0].name);
                SetState(GameState.ENEMY_RUN_TO_TARGET);
                return;
            }
            SetState(GameState.TURN_ENDS);
        }

        /*
         * Method OnSetState_CHECK_TRIGGERS.
         */
        private void OnSetState_CHECK_TRIGGERS() {
            // Raises the trigger check, and 0.1 seconds later the coroutine continues to the
            // end-of-wave test, but only if nothing has moved the machine out of CHECK_TRIGGERS in
            // the meantime.
            TELROZOEvents.OnCheckTriggers();
            StartCoroutine(AwaitOutcomeOfTriggerCheck());
        }

        IEnumerator AwaitOutcomeOfTriggerCheck() {
            yield return new WaitForSeconds(0.1f);
            if (State.CompareState(GameState.CHECK_TRIGGERS)) {
                SetState(GameState.TEST_FOR_END_OF_WAVE);
            }
        }

        /*
         * Method OnSetState_TURN_ENDS.
         */
        private void OnSetState_TURN_ENDS() {
            // Clears the slot index and lets every objective react to the move count. Effect
            // timers tick only if RemainingMoves differs from last_turn_dealt_turn_based_damage.
            // The tiles are unlocked again unless the tutorial is running.
            waiting_to_attack = -1;
            for (int i = 0; i < TELROZOLevel.CurrentLevelInfo.objectives.Count; i++)
                TELROZOLevel.CurrentLevelInfo.objectives[i].OnRemainingMovesChange();
            if (last_turn_dealt_turn_based_damage != TELROZOLevel.RemainingMoves)
                DecrementPowerupTurns();
            TELROZOEvents.OnHeroAttackCompleted();
            if (!TELROZOShamusDialogue.tutorial_active)
                TELROZOEvents.OnEnableTiles(true);

            switch (LevelStatus) {
                case LevelStatusTypes.SUCCESS:
                    TELROZOEvents.OnVictory();
                    SetState(GameState.GAME_OVER);
                    break;

                // The same move-count comparison picks CHECK_TRIGGERS or IDLE. A Shamus line runs
                // if ShamusShedule has an entry keyed by the current RemainingMoves.
                default:
                    if (last_turn_dealt_turn_based_damage != TELROZOLevel.RemainingMoves)
                        SetState(GameState.CHECK_TRIGGERS);
                    else
                        SetState(GameState.IDLE);
                    if (null != ShamusShedule && ShamusShedule.ContainsKey(TELROZOLevel.RemainingMoves))
                        TELROZOShamusDialogue.SpawnInstance(ShamusShedule[TELROZOLevel.RemainingMoves], 0.0f, true);
                    break;
            }
        }

        /*
         * Method DoState_RUN_TO_WAVE.
         */
        private void DoState_RUN_TO_WAVE() {
            // Runs every frame during RUN_TO_WAVE and does nothing while the level is paused.
            if (TELROZOLevel.isPaused)
                return;

            // Gives the slide a step of 1 unit per frame when the wave is empty, or when the
            // parallax hasn't moved yet and the first enemy is still right of its start, so the
            // enemies never stall.
            if (TELROZOLevel.currentWaveEnemies.Count == 0 || (0 == TELROZOParalaxController.amount_moved &&
                    TELROZOLevel.currentWaveEnemies[0].transform.position.x > TELROZOLevel.currentWaveEnemies[0].startPosition.x)) 
                TELROZOParalaxController.amount_moved = 1.0f;

            MoveDeadEnemies();

            // Once MoveEnemies reports the wave in place, the hero goes idle, the skid and
            // next-wave flags are cleared and RUN_TO_WAVE_END follows.
            if (MoveEnemies()) {
                TELROZOCharacterHero.Instance.ChangeState(eAnimationState.Idle);
                start_skid = can_go_to_next_wave = false;
                SetState(GameState.RUN_TO_WAVE_END);
            }
        }
        
        /// <summary>
        /// Slides each enemy left by amount_moved every frame and snaps it to startPosition once it
        /// is at or past it. Example: start x 0, at 0.5 with step 1, moves to -0.5, then snaps to 0
        /// on the next frame. Only the first enemy decides the skid point and completion, and an
        /// empty wave counts as done at once.
        /// </summary>
        private bool MoveEnemies() {
            foreach (TELROZOCharacterEnemy n in TELROZOLevel.currentWaveEnemies) {
                if (n.transform.position.x <= n.startPosition.x)
                    n.transform.position = n.startPosition;
                else
                    n.transform.Translate(-TELROZOParalaxController.amount_moved, 0.0f, 0.0f);
            }
            if (TELROZOLevel.currentWaveEnemies.Count == 0 || (!start_skid && TELROZOLevel.currentWaveEnemies[0].transform.position.x <= TELROZOLevel.currentWaveEnemies[0].startPosition.x + skid_distance)) {
                start_skid = true;
                TELROZOEvents.OnStopMoving();
            }
            var done = (TELROZOLevel.currentWaveEnemies.Count == 0 || TELROZOLevel.currentWaveEnemies[0].transform.position.x <= TELROZOLevel.currentWaveEnemies[0].startPosition.x);
            return done;
        }

        /// <summary>
        /// Dead enemies slide off with the same step and are destroyed once their x falls below
        /// startPosition.x plus EnemyOffScreenLeft. Destroyed entries stay in deadEnemies, and
        /// Unity's overloaded == makes them equal null, so later frames skip them.
        /// </summary>
        private void MoveDeadEnemies() {
            foreach (TELROZOCharacterEnemy n in TELROZOLevel.deadEnemies) {
                if (n == null)
                    continue;
                if (n.transform.position.x < n.startPosition.x + DB.GAMEDATA[0].EnemyOffScreenLeft)
                    GameObject.Destroy(n.gameObject);
                else
                    n.transform.Translate(-TELROZOParalaxController.amount_moved, 0.0f, 0.0f);
            }
        }
        private IEnumerator CollectAfterAPause() {
            // Yields one frame at a time until the deadline in collect_delay has passed, then
            // starts collecting.
            while (collect_delay > Time.time)
                yield return 0;
            SetState(GameState.COLLECT_COLLECTIBLES);
        }
        /*
         * Method DoState_IDLE.
         */
        private void DoState_IDLE() {
            // Pending collectibles schedule a single delayed collect, 0.35 seconds out. The zero
            // check stops a new coroutine from starting each frame while one is waiting.
            if (to_collect.Count > 0) {
                if (collect_delay == 0.0f) {
                    collect_delay = Time.time + 0.35f;
                    StartCoroutine(CollectAfterAPause());
                }
                return;
            }
            collected_shields = false;
            // A non-negative slot index means hero attack slots are queued: the game-over test
            // runs if objectives are finished, otherwise the next slot is tested.
            if (waiting_to_attack >= 0) {
                if (TELROZOLevel.LevelObjectivesDone && !TELROZOLevel.ThereIsAChest && !TELROZOLevel.ThereIsAnNPC) {
                    SetState(GameState.TEST_FOR_GAME_OVER);
                }
                else {
                    SetState(GameState.TEST_IF_CAN_ATTACK);
                }
                return;
            }
            else if (exploding_nukes_hero > 0 || (exploding_nukes_enemy > 0 && TELROZOCharacterHero.Instance.char_base.state.CompareState(eAnimationState.Summon))) {
                SetState(GameState.DO_NUKES);
                return;
            }
            else if (TELROZOLevel.all_wave_enemies_killed && TELROZOLevel.EnemySearchResult != eTargetSearchResult.None) {
                SetState(GameState.TEST_FOR_END_OF_WAVE);
                return;
            }
        }

        /// <summary>
        /// Ticks the hero's effect timers. For wave enemies, dead ones have their effect removed
        /// instead of ticked, and null entries are skipped.
        /// </summary>
        private void DecrementPowerupTurns() {
            TELROZOCharacterHero.Instance.char_base.DecrementTimerOnEffects();
            for (int n = 0; n < TELROZOLevel.currentWaveEnemies.Count; n++) {
                if (null != TELROZOLevel.currentWaveEnemies[n]) {
                    if (TELROZOLevel.currentWaveEnemies[n].isDead)
                        TELROZOLevel.currentWaveEnemies[n].DisablePreExistingEffect();
                    else
                        TELROZOLevel.currentWaveEnemies[n].DecrementTimerOnEffects();
                }
            }
        }

        /*
         * Method OnPowerupDamage.
         */
        public void OnPowerupDamage(TELROZOSpecialEffects effect) {
            // Effects without a powerup are nukes. A hero nuke hits a living hero, and an enemy
            // nuke hits every living enemy in reverse list order, with the damage recalculated for
            // each hit.
            if (null == effect.powerup) {
                if (effect.IsNuke) {
                    if (effect.TargetHero) {
                        Debug.LogWarning("Current state is " + State.CurrentState);
                        if (!TELROZOCharacterHero.Instance.char_base.isDead)
                            TELROZOCharacterHero.Instance.OnHeroTakeDamage(NukeBehavior.CalculateNukeDamage(true));
                    }
                    else {
                        for (int c = (TELROZOLevel.currentWaveEnemies.Count - 1); c >= 0; --c) {
                            TELROZOCharacterEnemy enemy = TELROZOLevel.currentWaveEnemies[c];
                            if (null != enemy && !enemy.isDead) {
                                Debug.LogWarning("About to deal " + NukeBehavior.CalculateNukeDamage(false) + " to " + enemy.name);
                                TELROZOEvents.OnEnemyTakeDamage(NukeBehavior.CalculateNukeDamage(false), enemy);
                            }
                        }
                    }
                }
                return;
            }
            switch (effect.powerup.ID) {
            case "HEALTHBOOST":
            case "LIGHTSHIELD":
                switch (effect.powerup.ID) {
                // The heal amount is the effect's damage_to_deal, added to the hero's current
                // health before the display is refreshed.
                case "HEALTHBOOST":
                    effect.PlaySound(Inventory.LevelHP);
                    TELROZOCharacterHero.currentHeroHealth += effect.damage_to_deal;
                    PlayerStatsView.Instance.updateHealthDisplay();
                    break;
                }
                break;
            case "FIREBALLSTORM":
            case "BLIZZARD":
            case "LIGHTSTORM":
            case "ACIDRAIN":
                // Storm effects hit the enemy the effect is attached to and set it as enemyToHit.
                // If that parent is missing, not an enemy or dead, the effect ends after its
                // current loop.
                TELROZOCharacterEnemy enemy2 = effect.parent_character as TELROZOCharacterEnemy;
                TELROZOCharacterHero.enemyToHit = enemy2;
                if (null == enemy2 || enemy2.isDead) {
                    effect.EndEffectAtEndOfLoop();
                }
                else {
                    TELROZOEvents.OnEnemyTakeDamage(effect.damage_to_deal, enemy2);
                    effect.PlaySound(Inventory.Level);
                }
                break;

            case "FREEZE":
                TELROZOCharacterEnemy enemy3 = effect.parent_character as TELROZOCharacterEnemy;
                // Freeze only tints its parent enemy with the powerup's color over 0.5.
                enemy3.TintToColor(effect.powerup.TintColor, 0.5f);
                break;
            }
        }

        /*
         * Method SpawnPowerup.
         */
        public void SpawnPowerup(GPBottomScroll scroll) {
            TELROZOSpecialEffects effect = null;
            DBTypes.POWERUPS powerup = scroll.powerup;

            switch (powerup.ID) {
                case "POISONMULTIPLY":
                case "LIGHTDAMMULTIPLY":
                case "FIREDAMMULTIPLY":
                case "ICEDAMMULTIPLY":
                case "BERSERKER":
                    effect = Instantiate(Resources.Load<TELROZOSpecialEffects>("Effects/Effects"));
				    // Casting a hero buff the hero already has removes the old copy first. Any
				    // other non-instant buff first clears the effect the hero already carries, and
				    // lasting buffs get an icon view.
				    if (TELROZOCharacterHero.Instance.char_base.IsInflictedWith(powerup))
					    TELROZOCharacterHero.Instance.char_base.DisableEffect(powerup);
				    else if (!powerup.InstantAttack())
					    TELROZOCharacterHero.Instance.char_base.DisablePreExistingEffect();
				    effect.PositionEffect(powerup, TELROZOCharacterHero.Instance.char_base);
				    effect.transform.Translate(0.0f, 0.0f, 50.0f);
				    if (!powerup.InstantAttack())
					    TELROZOCharacterHero.Instance.char_base.powerups_parent.SpawnPowerupView(effect);
				    // Berserker stores its tint on the hero as well as fading to it; other buffs
				    // play the first entry of EffectSound, loaded from Resources.
				    if (powerup.ID == "BERSERKER") {
					    TELROZOCharacterHero.Instance.char_base.tint_color = powerup.TintColor;
					    TELROZOCharacterHero.Instance.char_base.TintToColor(powerup.TintColor, 0.5f);
					    effect.PlaySound(Inventory.LevelHP);
				    }
				    else
					    TELROZOAudioManager.PlayAudio(eTELROZOAudioChannels.PowerupSounds, Resources.Load<AudioClip>(powerup.EffectSound[0]), Inventory.SFXVolume, -1f, true);
                    break;
                case "HEALTHBOOST":
                case "LIGHTSHIELD":
                    effect = Instantiate(Resources.Load<TELROZOSpecialEffects>("Effects/Effects"));
				    if (TELROZOCharacterHero.Instance.char_base.IsInflictedWith(powerup))
					    TELROZOCharacterHero.Instance.char_base.DisableEffect(powerup);
				    effect.PositionEffect(powerup, TELROZOCharacterHero.Instance.char_base);
                    // A lasting shield or boost lowers the hero's ZDepth by 500 from the base
                    // depth. The light shield sound is picked by powerup level minus one.
                    if (!powerup.InstantAttack()) {
					    TELROZOCharacterHero.Instance.char_base.powerups_parent.SpawnPowerupView(effect);
                        TELROZOCharacterHero.Instance.char_base.ZDepth = TELROZOCharacterBase.z_depth - 500f;
                    }
                    if (powerup == DB.POWERUPS.LIGHTSHIELD)
                        effect.PlaySound(TELROZOExtentionPOWERUPS.Level(powerup) - 1);
                    break;

                case "FIREBALLSTORM":
                case "LIGHTSTORM":
                case "BLIZZARD":
                case "ACIDRAIN":
                    // Storms create one effect per living enemy, walking the list backwards and
                    // removing an existing copy on that enemy first; effect ends up holding the
                    // last one created.
                    for (int m = (TELROZOLevel.currentWaveEnemies.Count - 1); m >= 0; --m) {
                        TELROZOCharacterEnemy enemy13 = TELROZOLevel.currentWaveEnemies[m];
                        if (null == enemy13 || enemy13.isDead)
                            continue;
                        if (enemy13.IsInflictedWith(powerup))
                            enemy13.DisableEffect(powerup);
                        effect = Instantiate(Resources.Load<TELROZOSpecialEffects>("Effects/Effects"));
                        effect.PositionEffect(powerup, enemy13);
                        if (!powerup.InstantAttack())
                            enemy13.powerups_parent.SpawnPowerupView(effect);
                    }
                    break;

                default:
                    // Single-target choice: the first living enemy not yet affected, or the last
                    // living enemy if all are affected. Example: with A affected and B not, B is
                    // chosen; with both affected, B's old effect is removed and re-applied.
                    TELROZOCharacterEnemy enemy = null;
                    for (int n = 0; n < TELROZOLevel.currentWaveEnemies.Count; ++n) {
                        TELROZOCharacterEnemy enemy3 = TELROZOLevel.currentWaveEnemies[n];
                        if (null != enemy3 && !enemy3.isDead) {
                            if (null == enemy || !enemy3.IsInflictedWith(powerup))
                                enemy = enemy3;
                            if (!enemy3.IsInflictedWith(powerup))
                                break;
                            enemy = enemy3;
                        }
                    }
                    if (null != enemy) {
                        if (enemy.IsInflictedWith(powerup))
                            enemy.DisableEffect(powerup);
                        effect = Instantiate(Resources.Load<TELROZOSpecialEffects>("Effects/Effects"));
                        effect.PositionEffect(powerup, enemy);
                        if (!powerup.InstantAttack())
                            enemy.powerups_parent.SpawnPowerupView(effect);
                    }
                    break;
            }

            // The hero always switches to Summon here, even if no target was found; DoState_IDLE
            // uses this pose to release pending enemy nukes.
            TELROZOCharacterHero.Instance.ChangeState(eAnimationState.Summon);
        }
    }
}
