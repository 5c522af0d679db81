/*
 * Opens the powerup shop for a slot when the game is idle, and publishes the four bottom slots
 * through a static array for GPBottomScroll to scan. bottom_scrolls must hold at least four
 * entries.
 */
using UnityEngine;

public class GPPowerupManager : MonoBehaviour
{

    public static GPBottomScroll[] scrolls = new GPBottomScroll[4];
    public GPBottomScroll[] bottom_scrolls;

    public void OpenShop(int slot_number)
    {
        if (GAME.SOLDEZATATEBASE.Instance.CurrentState != GAME.GameState.IDLE || Inventory.Powerups.defined.Count < 2 || TELROZOSpecialEffects.powerup_in_play || TELROZOLevel.all_wave_enemies_killed)
            return;
        // Read back by GPBottomScroll.OnStoreClosed to decide which slot refreshes first.
        HPowerup.opened_by_slot = slot_number;
        HPowerup.shop_open = true;

        GAME.SOLDEZATATEBASE.Instance.shop.gameObject.SetActive(true);
        GAME.SOLDEZATATEBASE.Instance.shop.Init();

        // The level ID is padded to three digits, e.g. 7 becomes "Powerups_007".
        TELROZOGoogleAnalithics.LogScreen("Powerups_" + TELROZOLevel.CurrentLevelInfo.ID.ToString("000"));
    }

    public void Start()
    {
        for (int i = 0; i < scrolls.Length; i++)
            scrolls[i] = bottom_scrolls[i];
    }

}
