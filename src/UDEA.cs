using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using MBS;
using UnityEngine;

/// <summary>
/// Runs a conversation over the DB.DIALOGUE rows; the guide, the tavern and the in-battle bubble
/// derive from it and show the lines. A row is one line: Who says it ("KNIGHT", "SHAMUS", "BARK"
/// or an enemy ID) and its text; Next holds where it goes (no id or a negative one ends the
/// conversation, one id is the following line, several ids make it a choice whose text holds one
/// option per line, option i leading to Next[i]); Keys holds the actions run by name on this object
/// when the line is spoken, separated by ',', each "Name" or "Name:field;field" with each field
/// "key=value" or a bare value (data[i] is the i-th field; "Bubble" shows the line in the speech
/// bubble). Require says what moves the line on: empty is the player's tap on the dialogue, and
/// the game waits meanwhile (State is Active); any other value (such as "move") leaves the game
/// free until the subclass moves on.
/// </summary>
public class UDEA : MonoBehaviour
{
    public class UDEAEvent
    {
    }

    static readonly List<UDEA> running = new List<UDEA>();

    /// <summary>
    /// Active while a running dialogue is on a line that waits for the player's tap.
    /// </summary>
    public static eUDEAState State
    {
        get
        {
            running.RemoveAll(u => u == null);
            foreach (UDEA u in running)
            {
                if (null != u.line && string.IsNullOrEmpty(u.line.Require))
                {
                    return eUDEAState.Active;
                }
            }
            return eUDEAState.Idle;
        }
    }

    public event Action<object, UDEAEvent> OnDialogueEnded;
    public event Action<object, UDEAEvent> OnSpeakEnd;

    DBTypes.DIALOGUE line;
    int next_line = -1;
    bool ended;
    bool awaiting_choice;

    public DBTypes.DIALOGUE CurrentLine
    {
        get { return line; }
    }

    public string CurrentText
    {
        get { return (null == line || null == line.Text) ? string.Empty : line.Text; }
    }

    public string WhoIsSpeaking
    {
        get { return (null == line) ? string.Empty : line.Who; }
    }

    public int IDOfNextLine
    {
        get { return next_line; }
    }

    public bool HasEnded
    {
        get { return ended; }
    }

    /// <summary>
    /// Starts at the given line; an id that is negative or not in the sheet ends it at once.
    /// </summary>
    public void StartDialogue(int id)
    {
        if (!running.Contains(this))
        {
            running.Add(this);
        }
        Speak(id < 0 ? -1 : id);
    }

    /// <summary>
    /// Speaks a line by id. -3 speaks the next line (ignored while a choice is pending), -1 or any
    /// other negative id ends the conversation.
    /// </summary>
    public void Speak(int id)
    {
        if (-3 == id)
        {
            if (awaiting_choice)
            {
                return;
            }
            id = next_line;
        }

        DBTypes.DIALOGUE found = (id < 0) ? null : FindLine(id);
        if (null == found)
        {
            if (id >= 0)
            {
                Debug.LogWarning("UDEA: no dialogue line " + id);
            }
            EndDialogue();
            return;
        }

        if (!running.Contains(this))
        {
            running.Add(this);
        }
        ended = false;
        line = found;
        next_line = (null != line.Next && line.Next.Length > 0) ? line.Next[0] : -1;
        awaiting_choice = null != line.Next && line.Next.Length > 1;

        if (null != OnSpeakEnd)
        {
            OnSpeakEnd(this, new UDEAEvent());
        }
        RunActions(found);
    }

    /// <summary>
    /// Picks option i of the current choice as the next line.
    /// </summary>
    public void OptionSelect(int option)
    {
        if (null != line && null != line.Next && option >= 0 && option < line.Next.Length)
        {
            next_line = line.Next[option];
            awaiting_choice = false;
        }
    }

    /// <summary>
    /// Lets Speak(-3) move on even though no option was picked (the first one is taken).
    /// </summary>
    public void ForceProgression()
    {
        awaiting_choice = false;
    }

    /// <summary>
    /// "{Node}" or "{Node:field}" becomes that value of the saved game, a written "\n" a line break.
    /// </summary>
    public string TextReplace(string text)
    {
        return Regex.Replace(text ?? string.Empty, @"\{([A-Za-z]\w*)(?::(\w+))?\}",
            m => Inventory.inventory.Value(m.Groups[1].Value, m.Groups[2].Success ? m.Groups[2].Value : "value")).Replace("\\n", "\n");
    }

    /// <summary>
    /// Called every frame while the current line waits for the player's tap.
    /// </summary>
    public virtual void HandleInput()
    {
    }

    void Update()
    {
        if (!ended && null != line && running.Contains(this) && string.IsNullOrEmpty(line.Require))
        {
            HandleInput();
        }
    }

    void EndDialogue()
    {
        awaiting_choice = false;
        next_line = -1;
        if (!running.Remove(this))
        {
            return;
        }
        ended = true;
        if (null != OnDialogueEnded)
        {
            OnDialogueEnded(this, new UDEAEvent());
        }
    }

    static DBTypes.DIALOGUE FindLine(int id)
    {
        foreach (DBTypes.DIALOGUE row in DB.DIALOGUE)
        {
            if (row.id == id)
            {
                return row;
            }
        }
        return null;
    }

    // Each action is sent by name with its fields as cmlData; it stops once an action has moved
    // the conversation to another line or ended it.
    void RunActions(DBTypes.DIALOGUE spoken)
    {
        foreach (string action in (spoken.Keys ?? string.Empty).Split(','))
        {
            if (ended || line != spoken)
            {
                return;
            }
            string[] parts = action.Split(new char[] { ':' }, 2);
            string name = parts[0].Trim();
            if (name.Length == 0)
            {
                continue;
            }
            cmlData data = new cmlData(spoken.id);
            string[] fields = (parts.Length > 1) ? parts[1].Split(';') : new string[0];
            for (int i = 0; i < fields.Length; i++)
            {
                int eq = fields[i].IndexOf('=');
                if (eq < 0)
                {
                    data.Set(i.ToString(), fields[i].Trim());
                }
                else
                {
                    data.Set(fields[i].Substring(0, eq).Trim(), fields[i].Substring(eq + 1).Trim());
                }
            }
            SendMessage(name, data);
        }
    }
}
