/*
 * SpawnInstance instantiates the shower prefab and starts Shower on it, which launches one coin
 * image every launch_interval, each with its own Fly coroutine; coins_left, shared by all flights,
 * counts the coins still in the air so that the last one to land can fire on_finished and destroy
 * the shower.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rains count coins from a point to a target. on_coin_landed runs as each coin arrives and
/// on_finished once the last one has, then the shower removes itself.
/// </summary>
public class UICoinShower : MonoBehaviour
{
    public Sprite coin_sprite;
    public Vector2 coin_size = new Vector2(60, 60);
    public float flight_time = 0.6f;
    public float launch_interval = 0.08f;

    /// <summary>
    /// Set to count before any coin is launched; if count is 0 no flight runs, so on_finished never
    /// fires and the shower is never destroyed.
    /// </summary>
    private int coins_left;

    public static UICoinShower SpawnInstance(Vector3 from, Vector3 target, Vector3 randomize, Action on_coin_landed, Action on_finished, int count)
    {
        UICoinShower shower = Instantiate(Resources.Load<UICoinShower>("Prefabs/UICoinShower"));
        shower.StartCoroutine(shower.Shower(from, target, randomize, on_coin_landed, on_finished, count));
        return shower;
    }

    IEnumerator Shower(Vector3 from, Vector3 target, Vector3 randomize, Action on_coin_landed, Action on_finished, int count)
    {
        coins_left = count;
        for (int i = 0; i < count; i++)
        {
            GameObject coin = new GameObject("Coin" + i);
            coin.transform.SetParent(transform);
            coin.AddComponent<RectTransform>().sizeDelta = coin_size;
            coin.AddComponent<Image>().sprite = coin_sprite;
            // Each start point is jittered by up to ±randomize.x and ±randomize.y; z stays as
            // given in from.
            Vector3 start = from + new Vector3(UnityEngine.Random.Range(-randomize.x, randomize.x), UnityEngine.Random.Range(-randomize.y, randomize.y));
            StartCoroutine(Fly(coin.transform, start, target, on_coin_landed, on_finished));
            yield return new WaitForSeconds(launch_interval);
        }
    }

    IEnumerator Fly(Transform coin, Vector3 start, Vector3 target, Action on_coin_landed, Action on_finished)
    {
        for (float t = 0f; t < flight_time; t += Time.deltaTime)
        {
            // With flight_time 0.6 and 0.2-second frames, the coin is drawn at fractions 0, 1/3
            // and 2/3 of the way, then destroyed.
            coin.position = Vector3.Lerp(start, target, t / flight_time);
            yield return null;
        }
        Destroy(coin.gameObject);
        if (null != on_coin_landed) on_coin_landed();
        // The last coin to land closes the shower.
        if (--coins_left == 0)
        {
            if (null != on_finished) on_finished();
            Destroy(gameObject);
        }
    }
}
