using UnityEngine;

/// <summary>
/// Chunks that fly off a killed enemy: shows the set for the enemy's kind, then removes itself.
/// </summary>
public class GKSDeathChunks : MonoBehaviour
{
    // Indexed by ENEMIES.eDeathChunks; NONE has no set.
    public GameObject[] chunk_sets;
    public float life_time = 2f;

    [System.NonSerialized] public DBTypes.ENEMIES.eDeathChunks death_chunks_to_use;

    void Start()
    {
        for (int i = 0; i < chunk_sets.Length; i++)
        {
            chunk_sets[i].SetActive(i == (int)death_chunks_to_use);
        }
        Destroy(gameObject, life_time);
    }
}
