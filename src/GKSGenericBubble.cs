/*
 * Displays a dialogue speech bubble: it works out who is speaking, places the bubble and its arrow
 * beside that character, measures the text on a hidden text box to size the bubble, animates it
 * open, types the text out and animates it closed. A state machine built in Init drives this.
 * SetState switches state, and the OpeningUp and ClosingDown actions start coroutines that resize
 * the bubble and arrow and then call SetState again to reach ShowText or Done. AutoSize must
 * finish before OpeningUp, because the open animation grows toward bubble_target_size, which
 * AutoSizeTest computes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using MBS;

public class GKSGenericBubble : MonoBehaviour {

    /// <summary>
    /// Offsets added to a character's or the parent's world position in DetermineBubblePosition.
    /// </summary>
    public Vector3 default_pos_shamus;
    public Vector3 default_pos_shamus_hero;
    public Vector3 default_pos_shamus_enemy;
    public Vector3 default_pos_barkeep;

    public Vector3 default_pos_hero;
    public Vector3 default_pos_enemy;

    public Action onOpened;
    public Action onClosed;
    public Action onVisibleTextShown;	//this should be used for things like lock auto-advance 

    /// <summary>
    /// Reveal rate for the teletype effect in Update.
    /// </summary>
    public int characters_per_second = 50;
    public RectTransform bubble_img;
    public RectTransform arrow_img;

    public TextMeshProUGUI bubble_text;
    /// <summary>
    /// Built on demand by Init; a null value means the bubble has not been initialised yet.
    /// </summary>
    public MBS.mbsStateMachine<eDialogueBubbleState> bubblestate;
    /// <summary>
    /// Full size including padding, written by AutoSizeTest and UpdateWidth and grown toward when
    /// opening.
    /// </summary>
    public Vector2 bubble_target_size;

    /// <summary>
    /// Added on every side of the measured text, so each dimension gains twice this value.
    /// </summary>
    public float padding = 20f;
    /// <summary>
    /// Smooth times passed to Vector2.SmoothDamp for the bubble and arrow animations.
    /// </summary>
    public float bubble_scale_speed = 0.2f;
    public float arrow_scale_speed = 0.1f;
    public AudioClip pop_sound;

    [NonSerialized]
    public float arrow_offset;
    [NonSerialized]
    public bool teletyping = false;
    [NonSerialized]
    public eCharacter who;
    [NonSerialized]
    public Vector3 force_offset;
    [NonSerialized]
    public bool first_run = true;

    [NonSerialized]
    public Vector2 bubble_size_override = Vector2.zero;		//The bubble may have a foreced size? 

    /// <summary>
    /// Lower-cased, trimmed anchor name written by SetBubblePosition; corShowArrow switches on it.
    /// </summary>
    string arrow_pos = "";
    /// <summary>
    /// Scaled time counter for the teletype effect, reset by ContinueShowingText when a new reveal
    /// starts.
    /// </summary>
    float text_showing_for = 0.0f;
    int last_character_count = 0;
    int current_character_count = 0;

    Vector2 bubble_current_size = new Vector2( 0,0);
    Vector2 arrow_current_size;
    /// <summary>
    /// Full arrow size that corShowArrow grows toward.
    /// </summary>
    Vector2 arrow_target_size = new Vector2(37,33);

    /// <summary>
    /// SmoothDamp velocity buffers, reset to zero at the start of each animation.
    /// </summary>
    Vector2 _bubble_size_runner;
    Vector2 _arrow_size_runner;

    /// <summary>
    /// Read-only access to bubble_target_size.
    /// </summary>
    public Vector2 TargteSize
    {
        get
        {
            return bubble_target_size;
        }
    }

    public TextMeshProUGUI hidden_text; //We need to measure the length of a text to match it's spact which doesnt work well on a (alt 2) text box

    /// <summary>
    /// Init guards itself with a null check, and SetState calls it too, so callers may drive the
    /// bubble before Start has run.
    /// </summary>
    void Start()
    {
        if (null == bubblestate)
        {
            Init();
        }
    }


    void Update()
    {
        if (teletyping)
        {
            // The elapsed time is scaled by characters_per_second * 60 and then divided by 60, so
            // the text reveals at characters_per_second. Example: at dt 0.1, with 50 cps,
            // 0.1 * 3000 = 300, and 300 / 60 gives 5 characters.
            text_showing_for += Time.deltaTime * (characters_per_second * 60.0f);
            //do the wait bit
            current_character_count = (int)((float)text_showing_for / 60.0f);

            // last_character_count is only reset to 0 by ContinueShowingText, so this applies the
            // count on every frame once at least one character is due.
            if (current_character_count > last_character_count)
            {
                bubble_text.maxVisibleCharacters = current_character_count;
                bubble_text.ForceMeshUpdate();

                // Reveal ends one step past the last character: a 10-character text finishes when
                // the count reaches 11.
                if (bubble_text.maxVisibleCharacters > bubble_text.text.Length)
                {
                    //done
                    teletyping = false;
                    if (null != onVisibleTextShown)
                    {
                        onVisibleTextShown();
                    }
                }
            }
        }
		
	}

    /// <summary>
    /// Runs only once, because bubblestate is set here and later calls return early. Hidden has no
    /// action; the other three states map to the action methods below.
    /// </summary>
    public void Init()
    {
        if (null != bubblestate)
        {
            return;
        }
        // The arrow starts collapsed so it can be grown later by corShowArrow.
        arrow_img.sizeDelta = Vector2.zero;
        bubblestate = new MBS.mbsStateMachine<eDialogueBubbleState>();

        bubblestate.AddState(eDialogueBubbleState.Hidden, null);
        bubblestate.AddState(eDialogueBubbleState.ClosingDown, doStateClosingDown);
        bubblestate.AddState(eDialogueBubbleState.OpeningUp, doStateOpeningUp);
        bubblestate.AddState(eDialogueBubbleState.ShowText, doStateShowText);

        bubblestate.SetState(eDialogueBubbleState.Hidden);

        //hack to get our character spacing working
        bubble_text.characterSpacing = DTranslation.characterSpacing;
        // Gives the measuring box the same spacing as the visible text, so the sizes computed in
        // AutoSizeTest match what is shown.
        hidden_text.characterSpacing = bubble_text.characterSpacing;
    }

    /// <summary>
    /// Callbacks fire after the state machine has been switched and asked to perform its action.
    /// onOpened fires after doStateShowText has activated the text object, and onClosed fires on
    /// Done.
    /// </summary>
    public void SetState(eDialogueBubbleState new_state)
    {
        Init();
        bubblestate.SetState(new_state);
        bubblestate.PerformAction();

        switch (new_state)
        {
            case eDialogueBubbleState.ShowText:
                if(null != onOpened) {
                    onOpened(); 
                }
                break;
            case eDialogueBubbleState.Done:
                if (null != onClosed)
                {
                    onClosed();
                }
                break;
        }
    }

    /// <summary>
    /// Fixed names map to the three named characters. Any other name counts as Enemy only if a
    /// non-null enemy in the current wave has that ID; otherwise it falls back to Hero.
    /// </summary>
    public void DetermineWho(string name)
    {
        switch (name)
        {
            case "KNIGHT":
                who = eCharacter.Hero;
                break;
            case "SHAMUS":
                who = eCharacter.Shamus;
                break;
            case "BARK":
                who = eCharacter.Barkeep;
                break;
            default:
                who = eCharacter.Enemy;
                for(var z = 0; z < GKSLevel.currentWaveEnemies.Count; z++)
                {
                    if(null == GKSLevel.currentWaveEnemies[z])
                    {
                        continue;
                    }
                    if(GKSLevel.currentWaveEnemies[z].enemyType.ID == name)
                    {
                        return;
                    }
                }
                who = eCharacter.Hero;
                break;
        }
    }

    //OPTIONAL ARGURMENT ------off to the right' is usefull for shamus ability intro
    public void DetermineBubblePosition(DBTypes.DIALOGUE CurrentLine, bool flipx = false)
    {
        // Only the first two entries are used, so z is always 0. A custom position of exactly
        // (0,0) counts as no custom position.
        Vector3 tmpcustompos = new Vector3(CurrentLine.BubblePosition[0], CurrentLine.BubblePosition[1]);

        if (tmpcustompos != Vector3.zero)
        {
            bubble_img.position = tmpcustompos;
        }
        else
        {
            switch (who)
            {
                case eCharacter.Hero:
                    // The Hero, Shamus and Barkeep cases move the bubble only; unlike the enemy
                    // case, they do not change the arrow anchor, pivots or rotation.
                    bubble_img.position = GKSCharacterHero.Instance.transform.position + default_pos_hero;
                    break;
                case eCharacter.Shamus:
                    bubble_img.position = transform.parent.position + default_pos_shamus + force_offset;
                    if (flipx)
                    {
                        Vector3 flipped = bubble_img.position;
                        // Mirrors the world x coordinate about zero, not about the parent: x 3
                        // becomes -3.
                        flipped.x *= -1f;
                        bubble_img.position = flipped;
                    }
                    break;
                case eCharacter.Barkeep:
                    bubble_img.position = transform.parent.position + default_pos_barkeep;
                    break;
                default:
                    GKSCharacterEnemy enemy = null;
                    // Searches by CurrentLine.Who, not by the name given to DetermineWho, and
                    // takes the first non-null match.
                    for (var z = 0; z < GKSLevel.currentWaveEnemies.Count; z++)
                    {
                        if (null == GKSLevel.currentWaveEnemies[z])
                        {
                            continue;
                        }
                        if (GKSLevel.currentWaveEnemies[z].enemyType.ID == CurrentLine.Who)
                        {
                            enemy = GKSLevel.currentWaveEnemies[z];
                            break;
                        }
                    }

                    if (null == enemy)
                    {
                        // If no enemy is found, the bubble sits by the hero with a bottom-left
                        // arrow.
                        SetBubblePosition(DBTypes.DIALOGUE.eArrowAnchor.bottom_left.ToString(), GKSCharacterHero.Instance.transform.position + default_pos_hero, false);
                    }
                    else
                    {
                        SetBubblePosition(DBTypes.DIALOGUE.eArrowAnchor.bottom_right.ToString(), enemy.transform.position + default_pos_enemy, false);
                    }
                    break;
            }
        }
    }

    void doStateOpeningUp()
    {
        StartCoroutine(corStateOpeningUp(true));
    }

    void doStateClosingDown()
    {
        // With no text component the close animation is skipped and the bubble goes straight to
        // Done.
        if(null == bubble_text)
        {
            SetState(eDialogueBubbleState.Done);
            return;
        }
        // The text is hidden before the shrink so it does not spill out of the shrinking bubble.
        bubble_text.gameObject.SetActive(false);
        StartCoroutine(corStateClosingDown());
    }

    void doStateShowText()
    {
        bubble_text.gameObject.SetActive(true);
    }

    /// <summary>
    /// Places the arrow relative to the bubble's anchored position using the anchor stored by
    /// SetBubblePosition, then grows it. Top and bottom anchors sit half the bubble height from its
    /// centre; the side "_bottom" anchors sit 50 units above the bottom edge. An unlisted anchor
    /// leaves the arrow where it was.
    /// </summary>
    IEnumerator corShowArrow()
    {
        _arrow_size_runner = Vector2.zero;
        
        switch (arrow_pos)
        {
            case "left":
                arrow_img.anchoredPosition = new Vector2(bubble_img.anchoredPosition.x + 3.2f, bubble_img.anchoredPosition.y + arrow_offset);
                break;
            case "left_bottom":
                arrow_img.anchoredPosition = new Vector2(bubble_img.anchoredPosition.x + 3.2f, bubble_img.anchoredPosition.y - (bubble_img.sizeDelta.y / 2.0f) + arrow_offset + 50f);
                break;
            case "right":
                arrow_img.anchoredPosition = new Vector2(bubble_img.anchoredPosition.x - 4.8f, bubble_img.anchoredPosition.y + arrow_offset);
                break;
            case "right_bottom":
                arrow_img.anchoredPosition = new Vector2(bubble_img.anchoredPosition.x - 4.8f, bubble_img.anchoredPosition.y - (bubble_img.sizeDelta.y / 2.0f) + arrow_offset + 50f);
                break;
            case "top_left":
                arrow_img.anchoredPosition = new Vector2(bubble_img.anchoredPosition.x + 50f + arrow_offset, bubble_img.anchoredPosition.y + (bubble_img.sizeDelta.y / 2.0f) - 4.8f);
                break;
            case "top_right":
                arrow_img.anchoredPosition = new Vector2(bubble_img.anchoredPosition.x - 50f + arrow_offset, bubble_img.anchoredPosition.y + (bubble_img.sizeDelta.y / 2.0f) - 4.8f);
                break;
            case "bottom_left":
                arrow_img.anchoredPosition = new Vector2(bubble_img.anchoredPosition.x + 50f + arrow_offset, bubble_img.anchoredPosition.y - (bubble_img.sizeDelta.y / 2.0f) + 3.2f);
                break;
            case "bottom_right":
                arrow_img.anchoredPosition = new Vector2(bubble_img.anchoredPosition.x - 50f + arrow_offset, bubble_img.anchoredPosition.y - (bubble_img.sizeDelta.y / 2.0f) + 3.2f);
                break;
        }

        while(arrow_current_size != arrow_target_size)
        {
            arrow_current_size = Vector2.SmoothDamp(arrow_current_size, arrow_target_size, ref _arrow_size_runner, arrow_scale_speed, 20000, Time.deltaTime * 2.0f);
            // Only the width is checked; once it is within 5 of the target, the whole size snaps
            // to it so the loop can end.
            if(arrow_target_size.x - arrow_current_size.x < 5)
            {
                arrow_current_size = arrow_target_size;
            }
            arrow_img.sizeDelta = arrow_current_size;
            yield return new WaitForEndOfFrame();
        }
        
    }

    IEnumerator corHideArrow()
    {
        _arrow_size_runner = Vector2.zero;
        // Waits a frame before each step and stops once the width drops below 5. The current size
        // then resets to zero, but the image keeps its last small size.
        while (arrow_current_size != Vector2.zero)
        {
            yield return 0;
            arrow_current_size = Vector2.SmoothDamp(arrow_current_size, Vector2.zero, ref _arrow_size_runner, arrow_scale_speed, 20000, Time.deltaTime * 2.0f);
            arrow_img.sizeDelta = arrow_current_size;
            if (arrow_img.sizeDelta.x < 5f)
            {
                arrow_current_size = Vector2.zero;
                break;
            }
        }
      
    }

    object templock;
    bool changing_size = false;
    bool force_close = false;

    /// <summary>
    /// Clears the text first, then waits for any resize already running to finish before taking the
    /// bubble's current size as the start. The loop ends through the break once the absolute width
    /// is within 5 of the target; for example, 296 toward 300 snaps. Only x is compared, so the
    /// height jumps to its target on the final assignment.
    /// </summary>
    IEnumerator corChangeSize(Vector2 to)
    {
        if(null == templock)
        {
            templock = new object();
        }

        lock (templock)
        {
            bubble_text.text = string.Empty;
            while(changing_size)
            {
                yield return new WaitForEndOfFrame();
            }
            changing_size = true;
            _bubble_size_runner = Vector2.zero;
            bubble_current_size = bubble_img.sizeDelta;

            while (bubble_current_size != to || !force_close)
            {
                bubble_current_size = Vector2.SmoothDamp(bubble_current_size, to, ref _bubble_size_runner, bubble_scale_speed, 20000, Time.deltaTime * 2.0f);
                if (Mathf.Abs(Mathf.Abs(bubble_current_size.x) - Mathf.Abs(to.x)) < 5)
                {
                    bubble_current_size = to;
                    break;
                }
                yield return 1;
                // Each value is applied after the frame yield, so the image lags one step behind
                // the computed size.
                bubble_img.sizeDelta = bubble_current_size;
            }
            force_close = false;
            bubble_img.sizeDelta = to;
            changing_size = false;
        }
        bubble_img.sizeDelta = to;
    }

    IEnumerator corStateOpeningUp(bool show_arrow = false)
    {
        // A target height of exactly 50 is rejected with a warning. No sound plays and no state
        // change follows, so neither ShowText nor Done is reached from here.
        if (bubble_target_size.y == 50)
        {
            Debug.LogWarning("Invalid height detected!");
        }
        else
        {
            GKSAudioManager.PlayAudio(eGKSAudioChannels.Hits, pop_sound, Inventory.SFXVolume);

            yield return StartCoroutine(corChangeSize(bubble_target_size));
            // A bubble narrower than 20 gets no arrow. At exactly 20 the arrow is still shown, but
            // the bubble then goes to Done because the next test needs more than 20.
            if (bubble_img.sizeDelta.x < 20)
            {
                show_arrow = false;
            }

            if (show_arrow)
            {
                yield return StartCoroutine(corShowArrow());
            }

            if (bubble_img.sizeDelta.x > 20)
            {
                SetState(eDialogueBubbleState.ShowText);
            }
            else
            {
                SetState(eDialogueBubbleState.Done);
            }
        }


    }

    IEnumerator corStateClosingDown()
    {	
        // Order matters: the arrow shrinks first, then the bubble, and only then is Done set.
        yield return StartCoroutine(corHideArrow());
        yield return StartCoroutine(corChangeSize(Vector2.zero));
        SetState(eDialogueBubbleState.Done);
    }

    /// <summary>
    /// New text replaces the old. If a reveal is already running, its count carries on, so text
    /// that extends the previous line keeps the characters already shown; the count resets only
    /// when a reveal starts.
    /// </summary>
    public void ContinueShowingText(string text)
    {
        bubble_text.text = text;
        if (!teletyping)
        {
            bubble_text.maxVisibleCharacters = 0;
            teletyping = true;
            text_showing_for = 0.0f;
            last_character_count = 0;
        }
    }
    public string textToSet;
    /// <summary>
    /// Stores the text in textToSet for AutoSizeTest; the caller can yield on this to wait until
    /// bubble_target_size is ready.
    /// </summary>
    public IEnumerator AutoSize(string text)
    {
        textToSet = text;

        yield return (StartCoroutine(AutoSizeTest()));
    }

    /// <summary>
    /// Finds the narrowest width that keeps the line count measured at the default width. It
    /// shrinks by 20 per frame until an extra line appears (at most 21 steps), then widens by 4
    /// until the original line count returns (at most 6 steps). The result is copied to the visible
    /// text, and padding is added for the bubble target.
    /// </summary>
    IEnumerator AutoSizeTest()
    {
        int breakCounter = 0;
        bubble_target_size.x = DTranslation.DefaultBubbleWidth(who);

        hidden_text.rectTransform.sizeDelta = new Vector2(DTranslation.DefaultBubbleWidth(who), 20);
        hidden_text.text = textToSet;
        hidden_text.ForceMeshUpdate();

        yield return new WaitForSeconds(0f);

        int lines = hidden_text.textInfo.lineCount;
        // Height at the default width, reused as the box height while widening.
        float textHeight = hidden_text.GetPreferredValues().y;

        if(hidden_text.text.Length > 1)
        {
            while(hidden_text.textInfo.lineCount <= lines)
            {
                hidden_text.rectTransform.sizeDelta = new Vector2(hidden_text.rectTransform.sizeDelta.x - 20, hidden_text.GetPreferredValues().y);

                if (hidden_text.text.Length < 2)
                {
                    break;
                }
                yield return 0;
                breakCounter++;
                if (breakCounter > 20)
                {
                    break;
                }
            }
            breakCounter = 0;
            if (hidden_text.textInfo.lineCount > lines)
            {
                while (hidden_text.textInfo.lineCount > lines)
                {
                    hidden_text.rectTransform.sizeDelta = new Vector2(hidden_text.rectTransform.sizeDelta.x + 4, textHeight);
                    breakCounter++;
                    if (breakCounter > 5)
                    {
                        break;
                    }
                    yield return 0;
                }
            }
        }
        else
        {
            float w = 0f;
            // Single-character or empty text: the width comes from the first glyph's corners, or 0
            // if there are no characters.
            if(hidden_text.textInfo.characterCount > 0) { w = Mathf.Abs(hidden_text.textInfo.characterInfo[0].bottomRight.x - hidden_text.textInfo.characterInfo[0].bottomLeft.x); }
            
            //this isn't super reliable but mostly works for matching the width
            hidden_text.rectTransform.sizeDelta = new Vector2(w, textHeight); 
        }

        bubble_text.rectTransform.sizeDelta = hidden_text.rectTransform.sizeDelta;
        // For example, with padding 20, a 200 by 60 text area gives a 240 by 100 target.
        bubble_target_size = hidden_text.rectTransform.sizeDelta + new Vector2(padding * 2.0f, padding * 2.0f);
    }

    //fallback for older not json based bubbles
    public void UpdateWidth(bool copy_to_hidden = false, string text = "")
    {
        // Both parameters are ignored; the target is rebuilt from hidden_text's current size plus
        // padding on each side.
        bubble_target_size = hidden_text.rectTransform.sizeDelta + new Vector2(padding * 2.0f, padding * 2.0f);
    }

    public void SetBubblePosition(DBTypes.DIALOGUE.eArrowAnchor anchor, float x, float y, bool flip_x)
    {
        string arrow_position = anchor.ToString();
        Vector3 position = new Vector3(x, y, 0.0f);
        SetBubblePosition(arrow_position, position, flip_x);
    }

    /// <summary>
    /// When flip_x is set, left and right are swapped in the anchor name; names that are not listed
    /// pass through unchanged. Left-side anchors pivot the bubble on its left edge, and every other
    /// name, including unknown ones, pivots it on the right edge.
    /// </summary>
    public void SetBubblePosition(string arrow_position, Vector3 position, bool flip_x)
    {
        if (flip_x)
        {
            switch (arrow_position.ToLower().Trim())
            {
                case "left":
                    arrow_position = "right";
                    break;
                case "left_bottom":
                    arrow_position = "right_bottom";
                    break;
                case "bottom_left":
                    arrow_position = "bottom_right";
                    break;
                case "top_left":
                    arrow_position = "top_right";
                    break;
                case "right":
                    arrow_position = "left";
                    break;
                case "right_bottom":
                    arrow_position = "left_bottom";
                    break;
                case "bottom_right":
                    arrow_position = "bottom_left";
                    break;
                case "top_right":
                    arrow_position = "top_left";
                    break;
            }
        }

        // The arrow pivots at its bottom centre so its rotation points it away from the bubble
        // edge.
        arrow_img.pivot = new Vector2(0.5f, 0);

        arrow_pos = arrow_position.ToLower().Trim();
        Vector2 arrow_offset = Vector2.zero;
        switch (arrow_pos)
        {
            case "left":
            case "left_bottom":
            case "top_left":
            case "bottom_left":
                arrow_offset.x = 1;
                bubble_img.pivot = new Vector2(0, 0.5f);
                break;
            default:
                arrow_offset.x = -1;
                bubble_img.pivot = new Vector2(1, 0.5f);
                break;
        }
        switch (arrow_pos)
        {
            case "right_bottom":
            case "right":
                // Side anchors turn the arrow 270 or 90 degrees and bottom anchors 180; top and
                // unknown anchors keep 0.
                arrow_img.localEulerAngles = new Vector3(0, 0, 270);
                break;
            case "left_bottom":
            case "left":
                arrow_img.localEulerAngles = new Vector3(0, 0, 90);
                break;
            case "bottom_left":
            case "bottom_right":
                arrow_img.localEulerAngles = new Vector3(0, 0, 180);
                break;
            default:
                arrow_img.localEulerAngles = Vector3.zero;
                break;
        }

        bubble_img.position = position;
        // The arrow is collapsed so that corShowArrow can grow it again when the bubble opens.
        arrow_img.sizeDelta = Vector2.zero;
    }

}
