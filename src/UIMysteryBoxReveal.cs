using UnityEngine;

/// <summary>
/// The mystery box graphic on the map; TELROZOMysterboxSelect only scales it.
/// </summary>
public class UIMysteryBoxReveal : MonoBehaviour
{
}
