/*
 * Runs the tavern dialogue screen. Entering goes through OnRequisitioned, which starts
 * _doGlobalFade. That coroutine covers the screen with an opaque modal, spawns or re-rolls the
 * barkeep, reveals the tavern and then calls StartDialogue(starting_turn). Each spoken line
 * reaches ShowText, which routes it to the barkeep bubble, to a single hero text panel, or to the
 * hero response slots that Update slides in and out through the shared transition state. Leaving
 * always funnels into GetThrownOut, which closes the bubble and runs _doGlobalFade(false); that
 * fade ends in OnRecall, which saves the inventory, records the level as won and selects the world
 * map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using MBS;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// For all things related to dialogues on the tavern screen.
/// Set animation preferences like what the barkeep says,
/// How the barkeep acts, and what the hero says.
/// </summary>
public class GKSTavern : UDEA, ISuperSonicAdHander, IBackButton
{
 
    /// <summary>
    /// Static, so it is shared across instances: OnRequisitioned sets it true and OnRecall sets it
    /// false.
    /// </summary>
    public static bool tavern_open;
    /// <summary>
    /// Dialogue line ID handed to StartDialogue once the fade-in finishes. Unless
    /// use_default_starting_turn is set, the non-17 branch of OnRequisitioned replaces it with the
    /// level's TavernDialogue.
    /// </summary>
    public int starting_turn = 50;

    public GameObject hero_text_obj;
    public GameObject hero_response_obj;
    public GameObject continue_speaking_button;
    public GameObject background_obj;
    public GameObject grandparent_object;
    public Transform this_transform;

    public RectTransform[] hero_responses_obj;
    public RectTransform hero_response_rect;
    
    public Image fadeout;
    public Image top_level_modal;

    public TextMeshProUGUI hero_text;
    public TextMeshProUGUI tavern_title_text;
    public TextMeshProUGUI[] hero_responses_text;

	[NonSerialized]
    public Barkeep barkeep;
	[NonSerialized]
    public GKSGenericBubble bubble;

    /// <summary>
    /// Found in Start. Its onClickedBack event is wired to GetThrownOut while the tavern is open.
    /// </summary>
    MBS.mbsPagination pagination;

    /// <summary>
    /// Measured from the start of _doGlobalFade, so the fade-in time counts toward it. For example,
    /// with global_fade_speed 2 from alpha 0, the fade-in takes about 0.5s, leaving about 1.5s of
    /// waiting before the fade-out.
    /// </summary>
    public float time_for_tavern_to_load = 2.0f;
    public float global_fade_speed = 2.0f;
    /// <summary>
    /// Slide progress from 0 to 1 for each response slot. TransitionIn and TransitionOut create it
    /// with three entries, and Transition indexes it by slot number.
    /// </summary>
    float[] transition;
    public float transition_speed = 2.0f;
    /// <summary>
    /// Stagger between slots: slot i starts moving once slot 0's progress reaches transition_offset
    /// * i. With 0.15, slot 1 starts at 0.15 and slot 2 at 0.30.
    /// </summary>
    public float transition_offset = .15f;
    public AnimationCurve curve;
    /// <summary>
    /// True while no slide is running. Update calls Transition only while this is false, and
    /// ShowText starts a new slide only while it is true.
    /// </summary>
    bool transition_complete = true;
    bool transition_in = false;

    /// <summary>
    /// Makes sure GetThrownOut and OnRecall send the completion analytics event at most once per
    /// visit. OnRequisitioned resets it.
    /// </summary>
    bool did_complete;
    
    public bool use_default_starting_turn;

    /// <summary>
    /// Set by BarsClosed. OnRecall then unlocks the next level, shows its map node and clears the
    /// flag.
    /// </summary>
    bool unlocked_map;

    RectTransform hero_obj_rect;


    string android_app_id = "com.fendaro.gks";

    /// <summary>
    /// Payload stored by WatchVideo and read later by the ad callbacks for the reward ("qty",
    /// "reward") or the fallback line ("error").
    /// </summary>
    cmlData videoReward;

    /// <summary>
    /// Lock object used by AwaitClosingOfPrevious. It is created in Start.
    /// </summary>
    object BubbleWrap;


    /// <summary>
    /// Written to BackButtonScanner.current_focus on registration. BackButtonResponse acts only
    /// while the scanner still holds this value.
    /// </summary>
    public eBackButtonFocus Focus;
    void OnEnable()
    {
        // Cleared on every enable so that a flag left over from an earlier visit cannot unlock a
        // level.
        unlocked_map = false;
    }
    void Awake()
    {
        unlocked_map = false;
    }
    void Start()
    {
        Debug.Log("GKSTavern");
        // The between-screens interstitial is requested only when ads have not been removed.
        if (!AdUtils.getIsRemoveAd())
        {
            AdUtils.loadInterstitialAdBetweenScreens(gameObject.name);
        }

        BubbleWrap = new object();

        // The tavern is reparented under PreGamePopups only when that object exists.
        GameObject popups = GameObject.Find("PreGamePopups");

        if (null != popups)
        {
            transform.SetParent(popups.transform);
        }


        pagination = GetComponentInChildren<mbsPagination>();
        // Takes the first text component under hero_text_obj, including inactive ones. ShowText
        // writes single hero lines into it.
        hero_text = hero_text_obj.GetComponentsInChildren<TextMeshProUGUI>(true)[0];
        // Indexed in step with hero_responses_obj: text i labels response slot i.
        hero_responses_text = hero_response_obj.GetComponentsInChildren<TextMeshProUGUI>(true);
        
        if( null == hero_obj_rect )
        {
            hero_obj_rect = hero_text_obj.GetComponent <RectTransform>();
        }
        // Must run after pagination and the hero texts are assigned above, because OnRequisitioned
        // subscribes to pagination and adjusts those texts.
        OnRequisitioned();



        // Unlocks the next level for every level ID except 40 and 41. For example, ID 12 unlocks
        // 13, while ID 40 unlocks nothing here.
        if (GKSLevel.CurrentLevelInfo.ID < 40 || GKSLevel.CurrentLevelInfo.ID > 41)
        {
            Inventory.UnlockLevel(GKSLevel.CurrentLevelInfo.ID + 1);
        }


        // When UIUtilities.CheckIphoneX reports true, fixed world-space offsets shift the tavern,
        // pagination, rocks, gold display and title.
        if (UIUtilities.CheckIphoneX())
        {
            transform.position += Vector3.up * 70f;
            pagination.transform.position += Vector3.down * 120f;

            var rocks = GameObject.Find("BottomRocks");
            rocks.transform.position += Vector3.down * 120f;
            rocks.transform.localScale *= 1.1f;

            GameObject.Find("Gold").transform.position += Vector3.right*40f;

            tavern_title_text.transform.position += Vector3.down * 15f;
        }
    }
    public void OnRequisitioned()
    {
        // Level 17 takes a reduced setup. It skips the character spacing, the ShowText
        // subscription, the starting_turn override and the bubble.onOpened hook; otherwise it
        // matches the branch below.
        if (17 == GKSLevel.CurrentLevelInfo.ID)
        {
            tavern_open = true;
            did_complete = false;
            fadeout.gameObject.SetActive(false);
            ResetResponsesPositions();
            // Parks the content off-screen. _doGlobalFade moves it to local zero behind the opaque
            // modal.
            grandparent_object.transform.localPosition = new Vector3(-4000, 0, 0);
            StartCoroutine(_doGlobalFade());

            pagination.onClickedBack += GetThrownOut;
            // When the dialogue ends, DestroyThis runs, which leads into GetThrownOut.
            OnDialogueEnded += DestroyThis;

            bubble = GameObject.Instantiate<GKSGenericBubble>(Resources.Load<GKSGenericBubble>("Prefabs/UniversalBubble"));
            bubble.Init();

            bubble.transform.SetParent(this_transform);
            bubble.transform.SetSiblingIndex(1);
            bubble.who = eCharacter.Barkeep;
            bubble.transform.localScale = bubble.transform.localScale * .8f;

            // Once the bubble has shown its visible text, AutoSpeakNextTurnIfHero decides whether
            // to advance on its own or to show the continue button.
            bubble.onVisibleTextShown += AutoSpeakNextTurnIfHero;

            RegisterBackButton();

            Inventory.SetLevelPlayed(GKSLevel.CurrentLevelInfo.ID);
            // The play count is read after SetLevelPlayed, so a count of 1 selects the first-time
            // label.
            GKSGoogleAnalithics.CreateGameEvent((Inventory.LevelPlayCount(GKSLevel.CurrentLevelInfo.ID) == 1) ?
                eGALabels.WON_LEVEL_first_time :
                eGALabels.WON_REPLAY_LEVEL,
                Inventory.LevelPlayCount(GKSLevel.CurrentLevelInfo.ID));

        }
        else
        {
            tavern_open = true;
            did_complete = false;
            fadeout.gameObject.SetActive(false);
            ResetResponsesPositions();
            grandparent_object.transform.localPosition = new Vector3(-4000, 0, 0);
            StartCoroutine(_doGlobalFade());

            pagination.onClickedBack += GetThrownOut;

            hero_text.characterSpacing = DTranslation.characterSpacing;
            for (int i = 0; i < hero_responses_text.Length; i++)
            {
                hero_responses_text[i].characterSpacing = DTranslation.characterSpacing;
            }

            OnDialogueEnded += DestroyThis;
            OnSpeakEnd += ShowText;

            if (false == use_default_starting_turn)
            {
                starting_turn = GKSLevel.CurrentLevelInfo.TavernDialogue;
            }


            bubble = GameObject.Instantiate<GKSGenericBubble>(Resources.Load<GKSGenericBubble>("Prefabs/UniversalBubble"));
            bubble.Init();

            bubble.transform.SetParent(this_transform);
            bubble.transform.SetSiblingIndex(1);
            // Once the bubble has opened, StartShowingText feeds it the current line.
            bubble.onOpened += StartShowingText;
            bubble.who = eCharacter.Barkeep;
            bubble.transform.localScale = bubble.transform.localScale * .8f;

            bubble.onVisibleTextShown += AutoSpeakNextTurnIfHero;

            RegisterBackButton();

            Inventory.SetLevelPlayed(GKSLevel.CurrentLevelInfo.ID);
            GKSGoogleAnalithics.CreateGameEvent((Inventory.LevelPlayCount(GKSLevel.CurrentLevelInfo.ID) == 1) ?
                eGALabels.WON_LEVEL_first_time :
                eGALabels.WON_REPLAY_LEVEL,
                Inventory.LevelPlayCount(GKSLevel.CurrentLevelInfo.ID));
        }
    }
   
    /// <summary>
    /// Tears down the visit. It runs at the end of _doGlobalFade(false) and from Battle.
    /// </summary>
    public void OnRecall()
    {
        UnregisterBackButton();
        tavern_open = false;
        OnDialogueEnded -= DestroyThis;
        OnSpeakEnd -= ShowText;
        if (eUDEAState.Active == State)
        {
            Speak(-1);
        }

        if (null != bubble)
        {
            // Assigning null removes every subscriber, not only the ones this class added.
            bubble.onVisibleTextShown = null;
            bubble.onOpened = null;
        }

        Inventory.SaveInventory();

        if (unlocked_map)
        {
            unlocked_map = false;

            Inventory.UnlockLevel(GKSLevel.CurrentLevelInfo.ID + 1);
            WMap map = FindObjectOfType<WMap>();

            if (null != map)
            {
                map.ShowMapNode(GKSLevel.CurrentLevelInfo.ID + 1);
            }
        }

        // When a level load is already in progress, the map selection, analytics event and
        // level-won record are skipped.
        if (false == Application.isLoadingLevel)
        {
            BackButtonScanner.current_focus = eBackButtonFocus.NONE;

            GKSEvents.OnSelectScene(eGKSLevelNames._1_WorldMap);

            // Levels 26, 32 and 40 send no completion event here. LevelWon is read before
            // SetLevelWon below, so the first visit reports the first-time label.
            if (26 != GKSLevel.CurrentLevelInfo.ID &&
                32 != GKSLevel.CurrentLevelInfo.ID &&
                40 != GKSLevel.CurrentLevelInfo.ID &&
                false == did_complete)
            {
                GKSGoogleAnalithics.CreateGameEvent(Inventory.LevelWon(GKSLevel.CurrentLevelInfo.ID) ?
                                                    eGALabels.COMPLETED_REPLAY_LEVEL :
                                                    eGALabels.COMPLETED_LEVEL_first_time, 1);

                did_complete = true;
            }
            Inventory.SetLevelWon(GKSLevel.CurrentLevelInfo.ID);
        }
    }

    void Update()
    {
        if (false == transition_complete)
        {
            Transition();
        }
    }

    /// <summary>
    /// Zeroes all progress. With a curve going from 0 to 1, Transition then moves each slot's x
    /// from -1000 to 0 when sliding in, and from 0 to 1000 when sliding out.
    /// </summary>
    void TransitionIn()
    {
        transition = new float[3];
        transition_in = true;
        transition_complete = false;
    }

    void TransitionOut()
    {
        transition = new float[3];
        transition_in = false;
        transition_complete = false;
    }

    /// <summary>
    /// Runs once per frame while a slide is in progress, advancing each slot by deltaTime *
    /// transition_speed and clamping at 1.
    /// </summary>
    void Transition()
    {
        for (int i = 0; i < hero_responses_obj.Length; i++)
        {
            float x = 0;
            if (transition[i] < 1.0f)
            {
                // Slot 0 always passes this check, since the offset times 0 is 0; later slots wait
                // for slot 0 to get ahead.
                if (transition[0] >= transition_offset * i)
                {

                    transition[i] += Time.deltaTime * transition_speed;
                    if (transition[i] > 1.0f)
                    {
                        transition[i] = 1.0f;
                    }
                }
            }

            // The curve shapes the motion; sliding in subtracts 1000 so the slot travels from
            // -1000 to 0.
            x = 1000.0f * curve.Evaluate(transition[i]);

            if (transition_in)
            {
                x -= 1000.0f;
            }

            GKSExtensionFunctions.SetAnchoredX(hero_responses_obj[i], x);
        }

        // The response container follows slot 0's x.
        GKSExtensionFunctions.SetAnchoredX(hero_response_rect, hero_responses_obj[0].anchoredPosition.x);

        // Only slot 2 decides completion, since it starts last.
        transition_complete = transition[2] >= 1.0f;


        if (transition_complete)
        {
            if (hero_text_obj.transform.position.x > 0)
            {
                hero_text_obj.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Snaps every slot and the container to -1000 and marks no slide as running.
    /// </summary>
    void ResetResponsesPositions()
    {
        transition_complete = true;
        for (int i = 0; i < hero_responses_obj.Length; i++)
        {
            GKSExtensionFunctions.SetAnchoredX(hero_responses_obj[i], -1000);
        }
        GKSExtensionFunctions.SetAnchoredX(hero_response_rect, hero_responses_obj[0].anchoredPosition.x);
    }

    /// <summary>
    /// Serves both entering (start_dialogue true) and leaving (false). It fades the modal to
    /// opaque, swaps content behind it, waits until end_time, fades back out, and then calls
    /// StartDialogue or OnRecall.
    /// </summary>
    IEnumerator _doGlobalFade(bool start_dialogue = true)
    {
        top_level_modal.gameObject.SetActive(true);
        float end_time = Time.time + time_for_tavern_to_load;

        // Starts from the modal's current alpha. If that is already 1, the fade-in loop is
        // skipped.
        Color temp = top_level_modal.color;//Set the goal fade mask. Opaque.

        while (temp.a < 1) //Wait until the goal fade mask is opaque.
        {
            temp.a += Time.deltaTime * global_fade_speed;
            if (temp.a > 1)
            {
                temp.a = 1;
            }
            top_level_modal.color = temp;
            yield return new WaitForEndOfFrame();
        }


        if (start_dialogue)
        {
            if (null == barkeep)
            {
                // Spawned far off-screen. After a 0.1s wait, it is moved under the background at
                // local (0, 595).
                Transform clone = Instantiate(Resources.Load<Transform>("Barkeep/barkeep"), new Vector3(-40000.0f, 0, 0), Quaternion.identity);
                barkeep = clone.GetComponentInChildren<Barkeep>();
                yield return new WaitForSeconds(0.1f);
                clone.SetParent(background_obj.transform);
                clone.localPosition = new Vector3(0, 595, 0);
            }
            else
            {
                barkeep.GenerateRandomBarkeep();
            }
            // The copy key is built from TavernNameIndex + 1. For example, index 0 reads
            // "tavern_1".
            tavern_title_text.text = DB.COPY["tavern_" + (GKSLevel.CurrentLevelInfo.TavernNameIndex + 1)].copy;
        }
        else
        {
            // Unlike the local positioning used elsewhere, this sets the world position, then
            // hides all response slots.
            grandparent_object.transform.position = new Vector3(-4000, 0, 0);
            for (int i = 0; i < hero_responses_obj.Length; i++)
            {
                GKSExtensionFunctions.SetAnchoredX(hero_responses_obj[i], -1000);
            }
            GKSExtensionFunctions.SetAnchoredX(hero_response_rect, -1000);
        }

        while (Time.time < end_time) //Render the scene and wait
        {
            yield return new WaitForEndOfFrame();
        }


        if (start_dialogue)
        {
            // Reveals the tavern while the modal is still opaque.
            grandparent_object.transform.localPosition = Vector3.zero;
        }
        else
        {
            // When leaving, the bubble is removed and the map tune starts before the modal clears.
            DestroyBubble();
            PlayMapTune();
        }

        while (temp.a > 0) //Wait until the goal fade mask is transparent.
        {
            temp.a -= Time.deltaTime * global_fade_speed;
            if (temp.a < 0)
            {
                temp.a = 0;
            }
            top_level_modal.color = temp;
            yield return new WaitForEndOfFrame();
        }

        // The dialogue starts only once the modal is fully transparent.
        if (start_dialogue)
        {
            StartDialogue(starting_turn);
        }
        else
        {
            OnRecall();
        }
        top_level_modal.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        UnregisterBackButton();
        DestroyBubble();
        GKSExtensionFunctions.Annihilate(gameObject);
        Resources.UnloadUnusedAssets();
    }

    public override void HandleInput()
    {
    }

    /// <summary>
    /// Issues the same Speak(-3) call that MakeChoice makes after OptionSelect.
    /// </summary>
    public void SpeakNext()
    {
        Speak(-3);
    }


    /// <summary>
    /// Handler for OnSpeakEnd. When the line has more than one successor, it shows response
    /// choices; otherwise it shows the barkeep bubble or the single hero panel.
    /// </summary>
    void ShowText(object source, UDEAEvent data)
    {
        if (1 < CurrentLine.Next.Length)
        {
            hero_text_obj.SetActive(false);
            hero_response_obj.SetActive(true);

            // Each newline-separated part becomes one option. For example, "Yes\nNo" fills slots 0
            // and 1 and hides the rest, so the option count must not exceed the number of slots.
            string[] options = CurrentText.Split('\n');
            options = GKSExtensionFunctions.RemoveEmptyStrings(options);
            for (int i = 0; i < options.Length; i++)
            {
                hero_responses_obj[i].gameObject.SetActive(true);
                hero_responses_text[i].text = options[i];
            }

            for (int i = options.Length; i < hero_responses_obj.Length; i++)
            {
                hero_responses_obj[i].gameObject.SetActive(false);
            }

            // Responses slide in only for a non-blank line and only when no slide is running.
            if (CurrentLine.Text.Trim() != string.Empty && transition_complete)
            {
                TransitionIn();
            }

        }
        else
        {

            if (WhoIsSpeaking == "BARK")
            {
                // Slides the responses out only when they are fully in (x == 0) and idle.
                if (transition_complete && hero_responses_obj[0].anchoredPosition.x == 0)
                {
                    TransitionOut();
                }
                if (CurrentText != string.Empty)
                {
                    DetermineBarkeepBubble();
                    // Random.Range with int bounds excludes the upper bound, so this picks 1 or 2.
                    barkeep.MakeSpeak(UnityEngine.Random.Range(1, 3));
                }
                else
                {
                    {
                        // An empty barkeep line closes the bubble with its text cleared.
                        bubble.bubble_text.text = string.Empty;
                        bubble.SetState(eDialogueBubbleState.ClosingDown);
                    }
                }
            }
            else
            {
                hero_text_obj.SetActive(true);
                hero_response_obj.SetActive(false);

                hero_text.text = CurrentText;
                hero_text.ForceMeshUpdate();
                // The panel height is the rendered text height plus 65, never below 132. Text 40
                // high gives 105, raised to 132; text 100 high gives 165.
                float height = 65 + hero_text.bounds.size.y;


                hero_text.rectTransform.sizeDelta = new Vector2(538, hero_text.bounds.size.y);

                // Resets the panel to 132 and re-renders the text before the final size is
                // applied.
                hero_obj_rect.sizeDelta = new Vector2(hero_obj_rect.sizeDelta.x, 132);
                hero_text.text = CurrentText;
                hero_text.ForceMeshUpdate();

                hero_obj_rect.sizeDelta = new Vector2(hero_obj_rect.sizeDelta.x, (height >= 132) ? height : 132);

                if (CurrentLine.Text.Trim() != string.Empty && transition_complete)
                {
                    TransitionIn();
                }
            }
        }
    }

    void ChangeBubbleParent()
    {
        // Puts the bubble under the continue button while that button is active, and under the
        // tavern otherwise.
        bubble.transform.SetParent(continue_speaking_button.activeSelf ? continue_speaking_button.transform : transform);
    }
    void DetermineBarkeepBubble()
    {

        // Any BubbleSize not of length 2 is replaced by a zeroed pair, so the two reads below stay
        // in range.
        if (2 != CurrentLine.BubbleSize.Length)
        {
            CurrentLine.BubbleSize = new float[2];
        }
        bubble.bubble_size_override = new Vector2(CurrentLine.BubbleSize[0], CurrentLine.BubbleSize[1]);
        StartCoroutine(bubble.AutoSize(CurrentText));
    }

    /// <summary>
    /// Runs after the bubble shows its text. After a barkeep line, the next line is looked up by
    /// IDOfNextLine in DB.DIALOGUE; if it is not the barkeep's, the dialogue advances at once.
    /// </summary>
    public void AutoSpeakNextTurnIfHero()
    {
        continue_speaking_button.SetActive(false);

        if (WhoIsSpeaking == "BARK")
        {
            foreach (DBTypes.DIALOGUE line in DB.DIALOGUE)
            {
                if (line.id == IDOfNextLine)
                {
                    if (line.Who != "BARK")
                    {
                        ForceProgression();
                        Speak(-3);
                        ChangeBubbleParent();
                        return;
                    }
                }
            }
            // Reached when the next line is the barkeep's or is not found. The continue button
            // appears only once typing has stopped.
            continue_speaking_button.SetActive(WhoIsSpeaking == "BARK" && !bubble.teletyping);

            ChangeBubbleParent();
        }
    }

    public void ContinueSpeaking()
    {
        // Acts only when the bubble has finished typing and is in ShowText, when the barkeep is
        // speaking, and when no slide is running.
        if (bubble.teletyping ||
            false == bubble.bubblestate.CompareState(eDialogueBubbleState.ShowText))
            return;

        if (WhoIsSpeaking != "BARK" || false == transition_complete)
            return;

        int index = IDOfNextLine;
        foreach (DBTypes.DIALOGUE line in DB.DIALOGUE)
        {
            if (line.id == index)
            {
                if (line.Who == "BARK")
                {
                    Speak(index);
                    return;
                }
            }
        }
        // Reached when the next ID is missing or belongs to someone other than the barkeep.
        Debug.LogError("This should never happen!!!!\n" + IDOfNextLine);
    }

    public void MakeChoice(int choice)
    {
        // Records the chosen option before advancing.
        OptionSelect(choice);
        Speak(-3);
    }

    void PlayMapTune()
    {
        WMap map = FindObjectOfType<WMap>();

        if (null != map)
        {
            map.PlayMapTune();
        }
    }

    /// <summary>
    /// The single exit path. Unsubscribing from pagination first means further back clicks cannot
    /// run it again.
    /// </summary>
    void GetThrownOut()
    {
        BackButtonScanner.current_focus = eBackButtonFocus.NONE;
        pagination.onClickedBack -= GetThrownOut;
        bubble.bubble_text.text = string.Empty;

        // A bubble that is not Done is closed first and destroyed on onClosed; a finished bubble
        // is destroyed at once.
        if (bubble.bubblestate.CurrentState != eDialogueBubbleState.Done)
        {
            bubble.SetState(eDialogueBubbleState.ClosingDown);
            bubble.onClosed += DestroyBubble;
        }
        else
        {
            Destroy(bubble.gameObject);
        }

        UnregisterBackButton();
        // Fades out without dialogue, and OnRecall runs at the end of the fade.
        StartCoroutine(_doGlobalFade(false));

        // Unlike OnRecall, this check excludes no level IDs.
        if (false == did_complete)
        {
            GKSGoogleAnalithics.CreateGameEvent(Inventory.LevelWon(GKSLevel.CurrentLevelInfo.ID) ?
                                                eGALabels.COMPLETED_REPLAY_LEVEL :
                                                eGALabels.COMPLETED_LEVEL_first_time, 1);

            did_complete = true;
        }
    }

    void DestroyBubble()
    {
        // Unity's overloaded equality makes a destroyed bubble compare equal to null, so repeat
        // calls return here.
        if (null == bubble)
            return;

        bubble.onClosed -= DestroyBubble;
        Destroy(bubble.gameObject);
    }

    /// <summary>
    /// Flags the map unlock before leaving, so the OnRecall at the end of the fade unlocks and
    /// shows the next level's node.
    /// </summary>
    void BarsClosed()
    {
        unlocked_map = true;
        GetThrownOut();
    }

    public void HideBubble(cmlData fields)
    {
        if (null == bubble)
            return;
        bubble.SetState(eDialogueBubbleState.ClosingDown);
    }


    void Battle()
    {
        // Detaching first keeps any dialogue end or speak end raised from here on away from
        // DestroyThis and ShowText.
        OnDialogueEnded -= DestroyThis;
        OnSpeakEnd -= ShowText;
        Speak(-1);
        OnRecall();


        BackButtonScanner.current_focus = eBackButtonFocus.NONE;

        // The load scene is loaded by its enum name.
        SceneManager.LoadScene(eGKSLevelNames._2_LoadScene.ToString());
    }



    /// <summary>
    /// "speed" is used as the SmoothDamp smoothing time and "pause" as the hold time at full
    /// opacity.
    /// </summary>
    IEnumerator _doFadeOutIn(cmlData data)
    {
        float duration = data.Float("speed");
        float fade_duration = data.Float("pause");

        float current = 0.0f;
        float velocity = 0;
        Color c = fadeout.color;

        while (current != 1)
        {
            current = Mathf.SmoothDamp(current, 1, ref velocity, duration);

            // SmoothDamp only approaches its target, so alpha snaps to 1 within 0.05 to end the
            // loop.
            if (1 - current < 0.05)
            {
                current = 1;
            }
            c.a = current;
            fadeout.color = c;

            if (current < 1)
            {
                // Yields only while the fade is unfinished, so the frame that snaps to 1 moves
                // straight on to the pause.
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForSeconds(fade_duration);

        velocity = 0;
        while (current != 0)
        {
            current = Mathf.SmoothDamp(current, 0, ref velocity, duration);
            if (current < 0.05)
            {
                current = 0;
            }
            c.a = current;
            fadeout.color = c;

            if (current > 0)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        fadeout.gameObject.SetActive(false);
    }



    /// <summary>
    /// Repeats the tail of OnRecall for the map scene, but without the did_complete guard.
    /// </summary>
    void LoadMapScene()
    {
        PlayMapTune();
        UnregisterBackButton();
        BackButtonScanner.current_focus = eBackButtonFocus.NONE;

        GKSEvents.OnSelectScene(eGKSLevelNames._1_WorldMap);

        if (26 != GKSLevel.CurrentLevelInfo.ID &&
            32 != GKSLevel.CurrentLevelInfo.ID &&
            40 != GKSLevel.CurrentLevelInfo.ID)
        {
            GKSGoogleAnalithics.CreateGameEvent(Inventory.LevelWon(GKSLevel.CurrentLevelInfo.ID) ?
                                                eGALabels.COMPLETED_REPLAY_LEVEL :
                                                eGALabels.COMPLETED_LEVEL_first_time, 1);
        }
        Inventory.SetLevelWon(GKSLevel.CurrentLevelInfo.ID);
    }

    /// <summary>
    /// Handler for bubble.onOpened. After the dialogue has ended, the bubble is destroyed only if
    /// the tavern is inactive or its x is below 1000.
    /// </summary>
    void StartShowingText()
    {
        if (HasEnded)
        {
            if (false == gameObject.activeSelf || transform.position.x < 1000f)
            {
                Debug.LogError("I was going to speak but I see the tavern is closed");
                DestroyBubble();
                Debug.LogWarning("Destroying bubble after tavern closed");
            }
            return;
        }
        if (WhoIsSpeaking == "BARK")
        {
            // The barkeep's text is shown, while hero lines open the bubble empty.
            bubble.ContinueShowingText(CurrentText);
        }
        else
        {
            bubble.ContinueShowingText(string.Empty);
        }
    }

    void Award(cmlData data)
    {
        // The popup is parented under PreGamePopups and is scaled to 0.9 when CheckIphoneX reports
        // true.
        PopupMysteryGiftReceive reward_popup = PopupMysteryGiftReceive.SpawnInstance(data, false, false);
        reward_popup.transform.SetParent(GameObject.Find("PreGamePopups").transform);

        if (UIUtilities.CheckIphoneX())
        {
            reward_popup.transform.localScale = reward_popup.transform.localScale * .9f;
        }
        reward_popup.ForceItem(data);
    }

    void ReviewGKS()
    {
        // Opens the store listing built from android_app_id.
        Application.OpenURL("market://details?id=" + android_app_id);
    }

    private void WatchVideo(cmlData data)
    {
        videoReward = data;
        // With ads active, the callbacks are subscribed before the rewarded video is requested.
        // With ads removed, the line whose ID is in "error" is spoken instead.
        if (!AdUtils.getIsRemoveAd())
        {
            #region Ad option
            OnAdResponseSetup();

            if (false == GKSSuperSonic.ShowRewardsVideo("DefaultRewardedVideo"))
            {
                Debug.LogError("Did not show any video");
            }
            #endregion
        }
        else
        {
            int error = videoReward.Int("error");
            Speak(error);
        }
    }

    void FadeOutIn(cmlData data)
    {
        fadeout.gameObject.SetActive(true);
        StartCoroutine(_doFadeOutIn(data));
        // Broadcasts the current coin count alongside the fade.
        GKSEvents.OnGoldUpdated(Inventory.Coins);
    }

    /// <summary>
    /// Each callback calls OnAdCleanup, so only the first outcome of a request is handled.
    /// </summary>
    public void OnAdResponseSetup()
    {
        GKSEvents.Instance.onAdDisplayed += OnAdDisplayed;
        GKSEvents.Instance.onAdDidntPlay += OnAdDidntPlay;
    }

    public void OnAdDisplayed()
    {
        Debug.LogWarning($"Ad displayed. Rewading with {videoReward.Int("qty")} {videoReward.String("reward").ToLower()}");
        // Grants the reward stored by WatchVideo.
        Award(videoReward);
        OnAdCleanup();
    }

    public void OnAdDidntPlay()
    {
        int error = videoReward.Int("error");
        // Falls back to the dialogue line named by the payload's "error" field.
        Speak(error);
        OnAdCleanup();
        Debug.LogError("Add is set to available but didn't play. Most likely the user turned off his internet");
    }

    public void OnAdCleanup()
    {
        GKSEvents.Instance.onAdDisplayed -= OnAdDisplayed;
        GKSEvents.Instance.onAdDidntPlay -= OnAdDidntPlay;
    }


    public void DrinkOrcJuice()
    {
        GKSAchievements.DrinkOrcJuice();        
    }
    /// <summary>
    /// Handler for OnDialogueEnded that routes into the exit path.
    /// </summary>
    void DestroyThis(object source, UDEAEvent data)
    {
        GetThrownOut();
    }


    public void Bubble()
    {

        // On the first call, the bubble is retried 0.1s later and first_run is cleared, so the
        // retry goes through.
        if (bubble.first_run)
        {
            Invoke("Bubble",.1f);
            bubble.first_run = false;
            return;
        }

        StartCoroutine(AwaitClosingOfPrevious(CurrentLine));
    }

    /// <summary>
    /// Closes a bubble that is showing or opening and waits for the close to finish. It then sizes
    /// the bubble to the current text, positions it and opens it. English uses the line's
    /// BubblePosition offsets; other languages use zero offsets.
    /// </summary>
    protected IEnumerator AwaitClosingOfPrevious(DBTypes.DIALOGUE fields)
    {
        lock (BubbleWrap)
        {
            StopShowingText();
            if (null != bubble)
            {
                if (null != bubble.bubblestate)
                {
                    switch (bubble.bubblestate.CurrentState)
                    {
                        case eDialogueBubbleState.ShowText:
                        case eDialogueBubbleState.OpeningUp:
                            bubble.SetState(eDialogueBubbleState.ClosingDown);
                            break;
                    }
                }

                if (null != bubble.bubblestate)
                {
                    while (bubble.bubblestate.CompareState(eDialogueBubbleState.ClosingDown))
                    {
                        yield return 0;
                    }
                }

                yield return StartCoroutine(bubble.AutoSize(CurrentText));

                if (DTranslation.language == eLanguageCode.en)
                {
                    bubble.SetBubblePosition(fields.ArrowAnchor, fields.BubblePosition[0], fields.BubblePosition[1], false);
                }
                else
                {
                    bubble.SetBubblePosition(fields.ArrowAnchor, 0, 0, false);
                }
                bubble.DetermineBubblePosition(CurrentLine, false);
                bubble.UpdateWidth(false, string.Empty);

                bubble.arrow_offset = CurrentLine.ArrowOffset;
                bubble.SetState(eDialogueBubbleState.OpeningUp);
                while (bubble.bubblestate.CompareState(eDialogueBubbleState.OpeningDown))
                {
                    yield return 0;
                }
            }
        }
    }

    protected void StopShowingText()
    {
        // The text is cleared only when the bubble is not in the middle of typing.
        if (false == bubble.teletyping)
        {
            bubble.bubble_text.text = string.Empty;
        }
    }

    public void RegisterBackButton()
    {
        // Claims the back-button focus and listens for back events.
        BackButtonScanner.current_focus = Focus;
        GKSEvents.Instance.onBackEvent += BackButtonResponse;
    }

    public void UnregisterBackButton()
    {
        // Guards against the events singleton being gone during teardown.
        if (null != GKSEvents.Instance)
        {
            GKSEvents.Instance.onBackEvent -= BackButtonResponse;
        }
    }

    public void BackButtonResponse()
    {
        // Ignored when another screen has taken the focus.
        if (BackButtonScanner.current_focus == Focus)
        {
            GetThrownOut();
        }
    }
}
