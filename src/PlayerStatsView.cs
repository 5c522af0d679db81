using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// The hero's health bar (fill = health / total health, with "health/total" text) and the moves
/// counter.
/// </summary>
public class PlayerStatsView : MonoBehaviour
{
    public static PlayerStatsView Instance = null;

    public Image health_fill;
    public TextMeshProUGUI health_text;
    public TextMeshProUGUI moves_text;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        // A newer view's Awake may already have taken Instance, so only the view still held there
        // clears it.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void updateHealthDisplay()
    {
        int total = TELROZOCharacterHero.TotalHealth;
        int health = TELROZOCharacterHero.currentHeroHealth;
        // A total of 0 leaves the bar empty instead of dividing by zero; 30 of 120 gives 0.25.
        health_fill.fillAmount = total > 0 ? (float)health / total : 0f;
        health_text.text = health + "/" + total;
    }

    public void SetMoves(int moves)
    {
        moves_text.text = moves.ToString();
    }

    public void incrementHealth(float amount)
    {
        // The rounded amount is added without clamping to 0..TotalHealth.
        TELROZOCharacterHero.currentHeroHealth += (int)Mathf.Round(amount);
        updateHealthDisplay();
    }
}
