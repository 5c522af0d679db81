using UnityEngine;

/// <summary>
/// Marks a character whose textures are stored as compressed PNG bytes; it is only looked up.
/// </summary>
public class TinyPNG : MonoBehaviour
{
}
