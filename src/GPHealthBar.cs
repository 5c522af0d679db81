using UnityEngine;

/// <summary>
/// Only holds a health value; it has no behaviour.
/// </summary>
public class GPHealthBar : MonoBehaviour
{
    public int health;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

}
