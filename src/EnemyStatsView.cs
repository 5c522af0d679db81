using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Health bars and attack countdowns of the wave's enemies: one bar per enemy, its fill the share
/// of health left and its counter the moves left before the enemy attacks.
/// </summary>
public class EnemyStatsView : MonoBehaviour
{
    public static EnemyStatsView Instance = null;

    // One entry per bar, in the same order in the three arrays.
    public GameObject[] bars;
    public Image[] health_fills;
    public TextMeshProUGUI[] move_counters;
    public Vector3 bar_offset = new Vector3(0f, 250f, 0f);

    private Dictionary<TELROZOCharacterEnemy, int> slots = new Dictionary<TELROZOCharacterEnemy, int>();

    void Awake()
    {
        Instance = this;
        for (int i = 0; i < bars.Length; i++)
        {
            bars[i].SetActive(false);
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Gives each living enemy of the current wave a bar, in wave order.
    /// </summary>
    public void LoadHealthBars()
    {
        slots.Clear();
        for (int i = 0; i < bars.Length; i++)
        {
            bars[i].SetActive(false);
        }
        foreach (TELROZOCharacterEnemy enemy in TELROZOLevel.currentWaveEnemies)
        {
            if (null == enemy || enemy.isDead || slots.Count >= bars.Length)
                continue;
            slots[enemy] = slots.Count;
            UpdateHealthBar(enemy);
            SetMoves(enemy, enemy.movesRemainingBeforeAttack);
            ShowUI(enemy);
        }
    }

    public void UpdateHealthBar(TELROZOCharacterEnemy enemy)
    {
        int i;
        if (!slots.TryGetValue(enemy, out i))
            return;
        int total = enemy.Health;
        health_fills[i].fillAmount = total > 0 ? (float)enemy.currentHealth / total : 0f;
    }

    public void SetMoves(TELROZOCharacterEnemy enemy, int moves)
    {
        int i;
        if (slots.TryGetValue(enemy, out i))
        {
            move_counters[i].text = moves.ToString();
        }
    }

    public void ShowUI(TELROZOCharacterEnemy enemy)
    {
        int i;
        if (!slots.TryGetValue(enemy, out i))
            return;
        bars[i].transform.position = enemy.transform.position + bar_offset;
        bars[i].SetActive(true);
    }

    public void HideUI(TELROZOCharacterEnemy enemy)
    {
        int i;
        if (slots.TryGetValue(enemy, out i))
        {
            bars[i].SetActive(false);
        }
    }
}
