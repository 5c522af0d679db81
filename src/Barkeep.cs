using UnityEngine;

/// <summary>
/// The tavern's barkeep: a look picked at random from its variants, and a talking animation.
/// </summary>
public class Barkeep : MonoBehaviour
{
    // Each variant is a complete look; one is shown at a time.
    public GameObject[] variants;
    public Animator animator;

    void Start()
    {
        GenerateRandomBarkeep();
    }

    public void GenerateRandomBarkeep()
    {
        int pick = Random.Range(0, variants.Length);
        for (int i = 0; i < variants.Length; i++)
        {
            variants[i].SetActive(i == pick);
        }
    }

    /// <summary>
    /// Plays talking animation "Speak{which}".
    /// </summary>
    public void MakeSpeak(int which)
    {
        animator.Play("Speak" + which, 0, 0f);
    }
}
