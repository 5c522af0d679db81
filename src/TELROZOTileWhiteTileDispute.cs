/*
 * After a scale animation event, waits until the tile's x scale reaches 1.125, then moves the
 * highlight under target_parent while keeping its world position.
 */
using UnityEngine;
using System.Collections;

public class TELROZOTileWhiteTileDispute : MonoBehaviour
{
    public Transform highlight;
    public Transform target_parent;

    public void OnTileScaled()
    {
        StartCoroutine(WaitItOut());
    }

    IEnumerator WaitItOut()
    {
        while (transform.localScale.x < 1.125f)
            yield return 1;
        highlight.SetParent(target_parent, true);
    }
}
