/*
 * Walks one level's trigger table in row order, one row at a time, through the per-instance
 * triggerIndex. Each OnCheckTriggers call skips incomplete rows. It then tests the current row's
 * kill condition against TELROZOLevel counters, and if the condition holds it runs that row's
 * action and moves to the next row. An action can switch the tileset, start a dialogue at a given
 * turn, or move to the comic strip state and show a gift popup built from the row's reward and
 * quantity.
 */
using System.Collections.Generic;
using UnityEngine;
using DBTypes;
using GAME;

public class TELROZOTriggers : System.IDisposable
{
    int triggerIndex = 0;

    public TELROZOTriggers(int id)
    {
        this.ID = id;
    }

    public int ID { get; private set; }

    /// <summary>
    /// Reads the level row on every access, so ID must be a valid index into DB.LEVEL_DATA.
    /// </summary>
    protected LEVEL_DATA data { get { return DB.LEVEL_DATA[ID]; } }
    public int TriggerV(int index) { return data.TriggerValue[index]; }
    public string TriggerN(int index) { return data.Trigger[index]; }
    public string ActionN(int index) { return data.Action[index]; }
    public string ActionV(int index) { return data.ActionValue[index]; }

    static Dictionary<string, int> triggerTargets;
    static Dictionary<string, int> actionOffsets;

    public void OnCheckTriggers()
    {
        // Skips any row with an empty trigger, action or action value, or a trigger value of 0.
        while (triggerIndex < data.Trigger.Length && (
            string.IsNullOrEmpty(TriggerN(triggerIndex))
            || string.IsNullOrEmpty(ActionN(triggerIndex))
            || string.IsNullOrEmpty(ActionV(triggerIndex))
            || TriggerV(triggerIndex) == 0 ))
        {
            ++triggerIndex;
        }

		// A row whose trigger name matches neither case is never passed, so rows after it stay
		// waiting.
		if (triggerIndex < data.Trigger.Length) {
			switch (TriggerN (triggerIndex)) {
			case "KILLCOUNT":
				if (TELROZOLevel.KillCount >= TriggerV (triggerIndex)) {
					// The post-increment fires the current row and then moves past it, so each row
					// fires at most once per instance.
					doTriggerAction (triggerIndex++, "KILLCOUNT");
				}
				break;
			case "ALLKILLS":
				if (TELROZOLevel.TotalKills >= TriggerV (triggerIndex)) {
					doTriggerAction (triggerIndex++, "KILLCOUNT");
				}
				break;
			}
		}
    }

    void doTriggerAction(int trigger_index, string source)
    {
        string actionValue = ActionV(trigger_index);

        switch (ActionN(trigger_index))
        {
            case "SWITCH_TILESET":
                // The loop does not break, so the last tileset with a matching ID wins. If none
                // matches, the tileset is left unchanged.
                foreach (TILESETS ts in DB.TILESETS)
                {
                    if (ts.ID == actionValue)
                    {
                        TELROZOLevel.currentTileset = ts;
                    }
                }

                break;
            case "DIALOGUE":
                // int.Parse throws if the action value is not a whole number.
                TELROZODialogueBubble.StartAtTurn = int.Parse(ActionV(trigger_index));
                SOLDEZATATEBASE.Instance.SetState (GameState.Dialogue);
                break;
			case "WEAPON":
			case "SPELL":
			case "GETCOINS":
			case "STAT" :
			case "STATHP":
			case "STATATT":
			case "STATDEF":
				SOLDEZATATEBASE.Instance.SetState (GameState.ComicStrip);

				// This local data hides the level-data property inside this case.
				MBS.cmlData data = new MBS.cmlData (0);

				switch (ActionN (trigger_index)) {
				case "WEAPON":
				case "SPELL":
					// Weapon and spell rewards use the action value as the item ID with a quantity
					// of 1. The stat and coin rewards below use a fixed reward name and take the
					// action value as the quantity text.
					data.Set ("reward", actionValue);
					data.Seti ("qty", 1);
					break;
				case "STAT":
					data.Set ("reward", "stat");
					data.Set ("qty", actionValue);
					break;
				case "STATHP":
					data.Set ("reward", "hp");
					data.Set ("qty", actionValue);
					break;
				case "STATATT":
					data.Set ("reward", "att");
					data.Set ("qty", actionValue);
					break;
				case "STATDEF":
					data.Set ("reward", "def");
					data.Set ("qty", actionValue);
					break;
				case "GETCOINS":
					data.Set ("reward", "coins");
					data.Set ("qty", actionValue);
					break;
				}
				PopupMysteryGiftReceive gift = PopupMysteryGiftReceive.SpawnInstance (data,false,false);
				// Needs an active object named PreGamePopups in the scene; without one, Find
				// returns null and this line throws.
				gift.transform.SetParent (GameObject.Find ("PreGamePopups").transform);
				gift.onClose += SOLDEZATATEBASE.Instance.OnAfterShowingGift;

				break;
        }
    }

    /// <summary>
    /// Linear search returning the first index with a matching ID, or -1.
    /// </summary>
    int WeaponIDToInt(string id)
    {
        for (int i = 0; i < DB.WEAPONS.Length; ++i)
        {
            if (DB.WEAPONS[i].ID == id)
            {
                return i;
            }
        }

        return -1;
    }

    int PowerupIDToInt(string id)
    {
        for (int i = 0; i < DB.POWERUPS.Length; ++i)
        {
            if (DB.POWERUPS[i].ID == id)
            {
                return i;
            }
        }

        return -1;
    }

	#region IDisposable implementation

	public virtual void Dispose() {
		Dispose(true);
		// Tells the runtime not to run the finalizer after an explicit Dispose.
		System.GC.SuppressFinalize(this);
	}

	public virtual void Dispose(bool disposing){
		if (disposing) {
			__ReleaseResources ();
		} else {
		}
		__ReleaseResources ();
	}

	~TELROZOTriggers(){
		Dispose(false);
	}

	void __ReleaseResources(){
	}
	#endregion
}
