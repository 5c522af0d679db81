using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Fired when a Back Event Occurs
/// </summary>
public class BackEvent : System.EventArgs
{
    /// <summary>
    /// Optional payload; it is null when none is passed.
    /// </summary>
    public MBS.CML details;

    public BackEvent(MBS.CML event_details = null) { details = event_details; }
}
