using System.Collections;
using UnityEngine;

/// <summary>
/// The in-battle conversation (the hero, the wave's enemies and the guide talking). The level data,
/// the triggers and NPC waves put its first line in StartAtTurn; SHOW_DIALOGUE then spawns it from
/// "Prefabs/DialogueBubble". It shows the lines in the universal speech bubble (a line's "Bubble"
/// action opens it), moves on at the player's tap, and hands the game back with SHOW_DIALOGUE_END
/// when the conversation ends.
/// </summary>
public class TELROZODialogueBubble : UDEA
{
    /// <summary>
    /// First line of the next in-battle conversation, -1 for none; taken when one starts.
    /// </summary>
    public static int StartAtTurn = -1;

    GKSGenericBubble bubble;

    void Start()
    {
        bubble = Instantiate(Resources.Load<GKSGenericBubble>("Prefabs/UniversalBubble"));
        bubble.transform.SetParent(transform);
        bubble.Init();
        bubble.onOpened += StartShowingText;
        OnSpeakEnd += OnTurnSpoken;
        OnDialogueEnded += DialogueCompleted;

        int turn = StartAtTurn;
        StartAtTurn = -1;
        StartDialogue(turn);
    }

    /// <summary>
    /// A tap moves on once the line is typed out, or when the line shows no bubble.
    /// </summary>
    public override void HandleInput()
    {
        if (!Input.GetMouseButtonUp(0) || bubble.teletyping)
        {
            return;
        }
        if (bubble.bubblestate.CompareState(eDialogueBubbleState.ShowText) ||
            bubble.bubblestate.CompareState(eDialogueBubbleState.Hidden) ||
            bubble.bubblestate.CompareState(eDialogueBubbleState.Done))
        {
            Speak(-3);
        }
    }

    public void Bubble()
    {
        StartCoroutine(OpenBubble(CurrentLine));
    }

    /// <summary>
    /// A line's action, as the guide's: the guide speaks line "turn" after "count" more moves.
    /// </summary>
    void ScheduleShamus(MBS.cmlData data)
    {
        GAME.SOLDEZATATEBASE.Instance.ScheduleShamus(data.Int("count"), data.Int("turn"));
    }

    IEnumerator OpenBubble(DBTypes.DIALOGUE fields)
    {
        if (!bubble.teletyping)
        {
            bubble.bubble_text.text = string.Empty;
        }
        if (bubble.bubblestate.CompareState(eDialogueBubbleState.ShowText) ||
            bubble.bubblestate.CompareState(eDialogueBubbleState.OpeningUp))
        {
            bubble.SetState(eDialogueBubbleState.ClosingDown);
        }
        while (bubble.bubblestate.CompareState(eDialogueBubbleState.ClosingDown))
        {
            yield return null;
        }
        yield return StartCoroutine(bubble.AutoSize(TextReplace(CurrentText)));

        // A tap may have moved on meanwhile; that line opens its own bubble.
        if (fields != CurrentLine || HasEnded)
        {
            yield break;
        }
        bubble.SetBubblePosition(fields.ArrowAnchor, fields.BubblePosition[0], fields.BubblePosition[1], false);
        bubble.DetermineBubblePosition(fields, false);
        bubble.UpdateWidth();
        bubble.arrow_offset = fields.ArrowOffset;
        bubble.SetState(eDialogueBubbleState.OpeningUp);
    }

    void StartShowingText()
    {
        if (!HasEnded)
        {
            bubble.ContinueShowingText(TextReplace(CurrentText));
        }
    }

    void OnTurnSpoken(object source, UDEAEvent data)
    {
        bubble.DetermineWho(WhoIsSpeaking);
    }

    void DialogueCompleted(object source, UDEAEvent data)
    {
        if (null != GAME.SOLDEZATATEBASE.Instance)
        {
            GAME.SOLDEZATATEBASE.Instance.SetState(GAME.GameState.SHOW_DIALOGUE_END);
        }
        Destroy(gameObject);
    }
}
