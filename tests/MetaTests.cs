/*
 * Tests for the world map's meta screens, each driven like a player through the GameTest host.
 * OpenMap loads the save, sets coins and clears two guide flags, runs an optional hook, opens the
 * map and presses Start, then waits for the map and a tavern to exist. WaitFor polls the scene for
 * an object, and most steps are a click followed by a frame wait. Tests assert on the static
 * Inventory, DB and EngineHost state, and often reload the save to check what was written. Save
 * fields must be set before the map opens, which is why the hook runs inside OpenMap.
 */
using System.Linq;
using MBS;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The world map's tavern, mystery gift, reward popup, armoury, magic shop and coin shop.</summary>
public class MetaTests : GameTest
{
    // the map as the player reaches it: the main menu's Start on a save with these stages and coins
    static WMap OpenMap(int stages, int coins = 0, System.Action save = null)
    {
        // The save is read first, so the coins and flags set below sit on top of whatever it
        // holds.
        Inventory.LoadInventory();
        Inventory.Coins = coins;
        Inventory.ShamusFirstWeapon = Inventory.ShamusFirstWUpgrade = false;
        // The hook runs after the defaults above, so it can override them. The mystery gift test
        // uses it to turn Notifications on before the map opens.
        save?.Invoke();
        OpenWorldMap(stages);
        // Start is pressed as a player would press it, and the map appears frames later, hence the
        // wait below.
        Click(GameObject.Find("ButtonStart"));
        WMap map = null;
        // The lambda assigns map as it polls. The wait ends only when a WMap and at least one
        // WMapTavern both exist, within the default 3000 frames.
        Assert.True(RunUntil(() => (map = Find<WMap>()) != null && Object.FindObjectsOfType<WMapTavern>().Any()));
        // Two more frames pass after both appear, before any test touches them.
        EngineHost.Run(2);
        return map;
    }

    // waits for a T (the one that passes which, if given) to be in the scene
    static T WaitFor<T>(System.Func<T, bool> which = null) where T : Object
    {
        T found = null;
        // With no filter every T matches. The wait is capped at 600 frames, and the failure
        // message names the missing type.
        Assert.True(RunUntil(() => (found = Object.FindObjectsOfType<T>().FirstOrDefault(which ?? (_ => true))) != null, 600), typeof(T).Name + " not found");
        return found;
    }

    static GKSTavern EnterTavern(int level)
    {
        // The tavern is chosen by the level of the WMapArea it sits under. The pointer click's
        // result is asserted, so a click that does not land fails here.
        Assert.True(PointerInput.Click(WaitFor<WMapTavern>(t => t.GetComponentInParent<WMapArea>().level == level).gameObject));
        // A tavern counts only once it has a current line, that is, once its dialogue has begun.
        return WaitFor<GKSTavern>(t => t.CurrentLine != null);
    }

    // waits until the line waits for the player: a barkeep's line typed out in the bubble, a choice slid in
    static void Shown(GKSTavern tavern, int id)
    {
        // A barkeep line counts as shown when teletyping is done, the bubble state is ShowText and
        // its text equals CurrentText. Any other speaker's line is a choice, shown once the first
        // response has slid to x == 0. On failure the message names the line the tavern is on.
        Assert.True(RunUntil(() => tavern.CurrentLine?.id == id && (tavern.WhoIsSpeaking == "BARK"
            ? !tavern.bubble.teletyping && tavern.bubble.bubblestate.CompareState(eDialogueBubbleState.ShowText) && tavern.bubble.bubble_text.text == tavern.CurrentText
            : tavern.hero_responses_obj[0].anchoredPosition.x == 0), 600), "line " + id + " not shown; on " + tavern.CurrentLine?.id);
    }

    [Fact]
    public void TavernSpeaksInBubblesPaysForTheBardsShowAndTheClosedBarReturnsToTheMapWithTheNextStageOpen()
    {
        // from the splash, which holds the video plug-in
        Host.Start();
        // The game starts from the splash and must reach the map scene before OpenMap loads it
        // again.
        Assert.True(RunUntil(() => SceneIs("_1_WorldMap")));
        var map = OpenMap(2);
        var tavern = EnterTavern(2);
        // Entering the level 2 tavern has already unlocked stage 3, before any line is answered.
        Assert.Equal(3, Inventory.StagesUnlocked);
        Shown(tavern, 601);
        Assert.Equal(DB.DIALOGUE.ToArray().First(l => l.id == 600).Text, tavern.bubble.bubble_text.text);
        Assert.Equal(new[] { "An orc juice, please.", "Heard of any trouble?", "Just passing through." }, tavern.hero_responses_text.Select(t => t.text));
        Click(tavern.hero_responses_obj[0].gameObject);
        Shown(tavern, 610);
        Assert.True(Inventory.HasAchievement(DBTypes.ACHIEVEMENTS.eID.Freshly_Squeezed_Orc_Juice));
        Click(tavern.continue_speaking_button);
        Shown(tavern, 612);
        Assert.Equal(new[] { true, true, false }, tavern.hero_responses_obj.Select(r => r.gameObject.activeSelf));
        Click(tavern.hero_responses_obj[0].gameObject);
        // the bard's show is a rewarded video, the game muted while it plays; its end awards the line's 500 coins in the reward popup
        Assert.True(RunUntil(() => AudioListener.volume == 0f, 60));
        Shown(tavern, 614);
        // AdUtils.Shown records each ad that was shown, under this key.
        Assert.Contains("reward:DefaultRewardedVideo", AdUtils.Shown);
        Assert.Equal(500, Inventory.Coins);
        var popup = WaitFor<PopupMysteryGiftReceive>();
        Click(popup, "Close");
        Assert.True(RunUntil(() => !popup.gameObject.activeSelf));
        // The counter checks that the event is raised exactly once.
        int ended = 0;
        tavern.OnDialogueEnded += (o, e) => ended++;
        Click(tavern.continue_speaking_button);
        Assert.True(RunUntil(() => !GKSTavern.tavern_open));
        Assert.True(tavern.HasEnded);
        Assert.Equal(1, ended);
        Assert.Equal(eUDEAState.Idle, UDEA.State);
        Assert.True(Inventory.LevelWon(2));
        Assert.True(map.gameObject.activeInHierarchy);
        // The save is reloaded to prove that both the new stage and the 500 coins were written.
        Inventory.LoadInventory();
        Assert.Equal((3, 500), (Inventory.StagesUnlocked, Inventory.Coins));
    }

    [Fact]
    public void TavernChoiceWaitsForAnOptionAndGoesOnWithItTheBattleLineLeadsThroughTheLoaderToTheBattle()
    {
        OpenMap(2);
        var tavern = EnterTavern(2);
        Shown(tavern, 601);
        Assert.Equal(eUDEAState.Active, UDEA.State);
        tavern.SpeakNext();
        EngineHost.Run(30);
        Assert.Equal(601, tavern.CurrentLine.id);
        Click(tavern.hero_responses_obj[1].gameObject);
        Shown(tavern, 621);
        Click(tavern.hero_responses_obj[0].gameObject);
        Assert.True(tavern.HasEnded);
        Assert.Equal(eUDEAState.Idle, UDEA.State);
        Assert.True(RunUntil(() => SceneIs("_3_GameScene")));
        // The scene loads must come in exactly this order, with the loader between the map and the
        // battle.
        Assert.Equal(new[] { "_1_WorldMap", "_2_LoadScene", "_3_GameScene" }, EngineHost.ScenesLoaded);
    }

    [Fact]
    public void TavernsLeaveButtonThrowsTheKnightOutToTheMap()
    {
        var map = OpenMap(2);
        var tavern = EnterTavern(2);
        Shown(tavern, 601);
        // The pagination's back button is the tavern's leave control.
        Click(tavern.GetComponentInChildren<mbsPagination>().back_button);
        Assert.True(RunUntil(() => !GKSTavern.tavern_open));
        Assert.True(map.gameObject.activeInHierarchy);
    }

    [Fact]
    public void MysteryGiftIsClaimedOnceTheTimerHasRunOutAsksOnceForNotificationsThenRefusedUntilItRunsOutAgainAndAStatRollGivesAStatPoint()
    {
        OpenMap(2, 0, () => Inventory.Notifications = true);
        var box = WaitFor<TELROZOMysterboxSelect>();
        EngineHost.Run(2);
        Assert.Equal(DB.COPY.map_mysterygift.copy, box.chest_text.text);
        Assert.True(PointerInput.Click(box.gameObject));
        // the first gift is coins: 2500 at level 0
        var popup = WaitFor<PopupMysteryGiftReceive>();
        Assert.Equal((2500, 1), (Inventory.Coins, Inventory.GiftCount));
        // The timer is set about BonusBoxTimer ahead of the current time, with two units of slack
        // for the frames that have run.
        Assert.InRange(Inventory.MysteryTimer - GKSNTP.Instance.CurrentTime, DB.GAMEDATA[0].BonusBoxTimer - 2, DB.GAMEDATA[0].BonusBoxTimer);
        EngineHost.Run(2);
        // The box shows a countdown between 03:59:50 and 04:00:00.
        Assert.Matches(@"^0(3:59:5\d|4:00:00)$", box.chest_text.text);
        // once it has come in, it asks for notifications; yes schedules the one sent on exit
        Assert.True(RunUntil(() => AndroidDialog.Current != null, 120));
        AndroidDialog.Current.Answer(AndroidDialogResult.YES);
        EngineHost.Run(40);
        Assert.True(GKSNTP.Instance.scheduleNotificationOnExit);
        Click(popup, "Close");
        Assert.False(popup.gameObject.activeSelf);
        // A tap while the timer runs shows no popup and leaves the coins and gift count unchanged.
        Assert.True(PointerInput.Click(box.gameObject));
        EngineHost.Run(10);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Equal((2500, 1), (Inventory.Coins, Inventory.GiftCount));
        Inventory.LoadInventory();
        Assert.Equal((2500, 1, 1), (Inventory.Coins, Inventory.GiftCount, Inventory.NotificationPrompt));
        // in the 50/50 tier a gift is coins or a stat point; the prompt comes once more, the second of two
        Inventory.GiftCount = 500;
        int stats = Inventory.LevelHP + Inventory.LevelAtt + Inventory.LevelDef;
        for (int i = 0; i < 8; i++)
        {
            // Zeroing the timer makes the box claimable again on each round.
            Inventory.MysteryTimer = 0;
            EngineHost.Run(2);
            Assert.True(PointerInput.Click(box.gameObject));
            EngineHost.Run(70);
            Click(popup, "Close");
        }
        // At level 0 each coin gift is 2500, so 12500 coins gives (12500 - 2500) / 2500 = 4 coin
        // gifts among the eight.
        int coin_gifts = (Inventory.Coins - 2500) / 2500;
        Assert.InRange(coin_gifts, 0, 7);
        // The check uses >= because a stat gift can add more than one level, as the plain stat
        // gift test shows.
        Assert.True(Inventory.LevelHP + Inventory.LevelAtt + Inventory.LevelDef - stats >= 8 - coin_gifts);
        Assert.Equal(2, Inventory.NotificationPrompt);
    }

    [Fact]
    public void GiftWeightsFollowTheTierOfTheGiftsAlreadyGiven()
    {
        OpenMap(2);
        var box = WaitFor<TELROZOMysterboxSelect>();
        // Each pair is a gift count and the stat share, in percent, expected at that count.
        foreach (var (gifts, stat_percent) in new[] { (0, 0), (5, 10), (12, 15), (20, 40), (500, 50) })
        {
            Inventory.GiftCount = gifts;
            // Reflection reaches the private methods. The weights are fetched again for each new
            // count before any draw.
            Call(box, "FetchProbabilityList");
            // 2000 draws, so stats / 20.0 is a percentage. For example, 200 stat draws gives 10.0,
            // which must fall within 3 of the expected value.
            int stats = Enumerable.Range(0, 2000).Count(_ => (TELROZOMysterboxSelect.eTELROZOProbabilityOrder)Call(box, "SelectGiftByprobability") == TELROZOMysterboxSelect.eTELROZOProbabilityOrder.STAT);
            Assert.InRange(stats / 20.0, stat_percent - 3, stat_percent + 3);
        }
    }

    [Fact]
    public void RewardPopupAddsEachKindOfRewardToTheSaveAndClosingHidesIt()
    {
        OpenMap(2);
        // The coin gift grows with the hero's level: 2500 at level 0 and 4500 at level 75.
        Assert.Equal(2500, PopupMysteryGiftReceive.GetCoins());
        Inventory.Level = 75;
        Assert.Equal(4500, PopupMysteryGiftReceive.GetCoins());
        Inventory.Level = 0;
        int hp = Inventory.LevelHP;
        // Each reward is passed as cmlData with "reward" and "qty", covering coins, a stat, a
        // spell and a weapon.
        foreach (var (reward, qty) in new[] { ("coins", 500), ("hp", 2), ("FIREBALLSTORM", 1), ("MACE", 1) })
        {
            var data = new cmlData();
            data.Set("reward", reward);
            data.Seti("qty", qty);
            var popup = PopupMysteryGiftReceive.SpawnInstance(data, false, false);
            Assert.True(popup.gameObject.activeSelf);
            Click(popup, "Close");
            Assert.False(popup.gameObject.activeSelf);
        }
        Inventory.LoadInventory();
        Assert.Equal(500, Inventory.Coins);
        // The check is >= since the hp reward may add more than its qty.
        Assert.True(Inventory.LevelHP >= hp + 2);
        Assert.Equal(1, Inventory.Powerups.Int("FIREBALLSTORM"));
        Assert.Equal(1, Inventory.Weapons.Int("MACE"));
    }

    [Fact]
    public void AfterAForcedStatGiftAPlainStatGiftAddsOneLevelAndGiftsWithoutDataAreDrawnAfreshEvenWithNoWeaponOpen()
    {
        OpenMap(2);
        foreach (var (reward, qty) in new[] { ("att", 3), ("stat", 0) })
        {
            var data = new cmlData();
            data.Set("reward", reward);
            data.Seti("qty", qty);
            int levels = Inventory.LevelHP + Inventory.LevelAtt + Inventory.LevelDef;
            Click(PopupMysteryGiftReceive.SpawnInstance(data, false, false), "Close");
            // For ("att", 3) the rise must be 3 to 4. For ("stat", 0), where qty is zero, it must
            // be 1 to 2.
            Assert.InRange(Inventory.LevelHP + Inventory.LevelAtt + Inventory.LevelDef - levels, qty == 0 ? 1 : qty, qty == 0 ? 2 : qty + 1);
        }
        // at level 1 no weapon past the first is open, so a weapon draw gives way to another gift
        int coins = Inventory.Coins;
        // Popups spawned with null data draw their own gift. Over ten draws the coins must rise at
        // least once.
        for (int i = 0; i < 10; i++) Click(PopupMysteryGiftReceive.SpawnInstance(null, false, false), "Close");
        Assert.True(Inventory.Coins > coins);
    }

    static HEquipmentItem Card(string id) => WaitFor<HEquipmentItem>(c => c.item?.ID == id);

    [Fact]
    public void ArmouryBuysEquipsUpgradesSellsAndUnequipsWeaponsChargingOrPayingCoinsAndShortCoinsOpenTheCoinShop()
    {
        // The hook gives hero level 3 and RUSTYSWORD at level 3, and clears one more guide flag.
        // The coins start at 8000.
        var map = OpenMap(3, 8000, () => { Inventory.Level = 3; Inventory.Weapons.Seti("RUSTYSWORD", 3); Inventory.ShamusFirstLvlUp = false; });
        Click(map.button_weapons.gameObject);
        var armoury = WaitFor<HEquipment>();
        // Buying MACE takes 8000 down to 500 and equips it at once.
        Click(Card("MACE").buy_obj);
        Assert.Equal((500, 1), (Inventory.Coins, Inventory.Weapons.Int("MACE")));
        Assert.Equal("MACE", HEquipment.equipped_weapon.ID);
        // the sell window closed, then a sale: RUSTYSWORD at level 3 sells for 500 + 4600 / 2; the back key is the armoury's again
        Click(Card("RUSTYSWORD").sell_button_obj);
        var sell = WaitFor<HEquipSell>();
        Click(sell, "Close");
        // The test relies on Unity's bool operator, which makes a destroyed object test false.
        Assert.True(RunUntil(() => !sell));
        Click(Card("RUSTYSWORD").sell_button_obj);
        Click(sell = WaitFor<HEquipSell>(), "Sell");
        // The sale brings 2800 on top of 500, giving 3300, and removes the sword.
        Assert.Equal((3300, 0), (Inventory.Coins, Inventory.Weapons.Int("RUSTYSWORD")));
        Assert.True(RunUntil(() => !sell));
        // Once the sell window is gone, the back key's focus is the armoury's again.
        Assert.Equal(armoury.Focus, BackButtonScanner.current_focus);
        Click(armoury.upgrade_button.gameObject);
        Assert.Equal(eEquipmentMode.Upgrade, armoury.state);
        Click(Card("MACE").upgrade_button.gameObject);
        // The first upgrade takes 3300 down to 950 and raises MACE to level 2.
        Assert.Equal((950, 2), (Inventory.Coins, Inventory.Weapons.Int("MACE")));
        Click(Card("MACE").upgrade_button.gameObject);
        // The second upgrade cannot be paid for: nothing changes and the coin shop opens instead.
        Assert.Equal((950, 2), (Inventory.Coins, Inventory.Weapons.Int("MACE")));
        var shop = WaitFor<GKSIAP>();
        Assert.True(PointerInput.Click(shop.close_button.gameObject));
        Assert.True(RunUntil(() => !shop));
        Click(armoury.equip_button.gameObject);
        Click(Card("MACE").unequip_button.gameObject);
        Assert.Equal("FISTS", HEquipment.equipped_weapon.ID);
        Click(Card("MACE").equip_button.gameObject);
        Click(armoury.pagination.back_button);
        // The wait is for the third scene load, with the world map active again.
        Assert.True(RunUntil(() => EngineHost.ScenesLoaded.Count == 3 && SceneIs("_1_WorldMap")));
        Inventory.LoadInventory();
        // The reload shows that the equipped weapon, its level and the coins were all saved.
        Assert.Equal(("MACE", 2, 950), (Inventory.SelectedWeapon, Inventory.Weapons.Int("MACE"), Inventory.Coins));
    }

    [Fact]
    public void WeaponSellValueAddsHalfTheLastUpgradeAndUpgradesStopAtTheMaximumOrWhenNotOwned()
    {
        Inventory.LoadInventory();
        var sword = DB.WEAPONS["RUSTYSWORD"];
        // Each triple is a level, its sell value and the level after one Upgrade. Level 0, not
        // owned, stays 0, and level 5 stays 5, the maximum. Levels 0 and 1 both sell for 500.
        foreach (var (level, value, upgraded) in new[] { (0, 500, 0), (1, 500, 2), (2, 1650, 3), (3, 2800, 4), (5, 5075, 5) })
        {
            Inventory.Weapons.Seti(sword.ID, level);
            Assert.Equal(value, sword.SellValue());
            sword.Upgrade();
            Assert.Equal(upgraded, sword.Level());
        }
    }

    [Fact]
    public void SpellCostGrowsWithTheHerosLevelRoundedToFiveHundred()
    {
        Inventory.LoadInventory();
        // The cost steps up in 500s with the hero's level: 2000 at levels 0 and 1, up to 6000 at
        // 40.
        foreach (var (level, cost) in new[] { (0, 2000), (1, 2000), (3, 2500), (10, 3000), (13, 3500), (40, 6000) })
        {
            Inventory.Level = level;
            Assert.Equal(cost, DB.POWERUPS.FIREBALLSTORM.Cost());
        }
    }

    [Fact]
    public void MagicShopBuysSpellsIntoTheSlotsTakesThemOffAndContinueSavesThemAndLeavesForTheBattle()
    {
        // The hook owns three spells, puts 2 FREEZE in stock and sets the guidance stage to 4.
        OpenMap(3, 6000, () => { foreach (var p in new[] { "FIREBALLSTORM", "BLIZZARD", "ACIDRAIN" }) Inventory.Add("Powerups", 1, p); Inventory.Stock.Seti("FREEZE", 2); Inventory.ShamusPowerupGuidance = 4; });
        Click(WaitFor<WMapArea>(a => a.level == 1).gameObject);
        var start = WaitFor<GKSSLevelStart>();
        Assert.True(RunUntil(() => start.parchment_animator.CurrentState == UIPanelSlide.eSlideState.Stay));
        Click(start, "ToBattle");
        // The wait is for the active shop once its first view holds a spell.
        var shop = WaitFor<HPowerup>(h => h.gameObject.activeInHierarchy && h.powerup_item_view[0].powerup != null);
        var items = shop.powerup_item_view.Where(v => v.gameObject.activeSelf).ToDictionary(v => v.powerup.ID, v => v.gameObject);
        Assert.Equal(new[] { "ACIDRAIN", "BLIZZARD", "FIREBALLSTORM" }, items.Keys);
        // Three purchases spend all 6000 coins.
        foreach (var p in new[] { "FIREBALLSTORM", "FIREBALLSTORM", "BLIZZARD" }) Click(items[p]);
        Assert.Equal(0, Inventory.Coins);
        Assert.Equal((2, 1), (Inventory.GetPowerupStock("FIREBALLSTORM"), Inventory.GetPowerupStock("BLIZZARD")));
        // short of coins a spell already in a slot opens the coin shop and takes no slot: the next paid spell gets a new one
        Click(items["BLIZZARD"]);
        Assert.NotNull(WaitFor<GKSIAP>());
        // 2000 coins is enough for exactly one ACIDRAIN.
        Inventory.Coins = 2000;
        Click(items["ACIDRAIN"]);
        // BLIZZARD is still at 1, so the tap made short of coins added nothing.
        Assert.Equal((1, 1), (Inventory.GetPowerupStock("BLIZZARD"), Inventory.GetPowerupStock("ACIDRAIN")));
        // the first slot's tap takes its spell off, the others move up
        Click(shop, "PowerupElement0");
        Click(shop.pagination.continue_button);
        Assert.True(RunUntil(() => SceneIs("_3_GameScene")));
        // The loaded order shows the two remaining spells moved up.
        Assert.Equal(new[] { "BLIZZARD", "ACIDRAIN" }, HPowerup.LoadPowerupsFromInventory().Select(p => p.ID));
        // Taking off the first slot cleared both FIREBALLSTORM purchases, and FREEZE's stock of 2
        // is spent once the battle is entered.
        Assert.Equal((0, 0), (Inventory.GetPowerupStock("FIREBALLSTORM"), Inventory.GetPowerupStock("FREEZE")));
    }

    [Fact]
    public void CoinShopOverTheGameOverListsThePacksAnUnpaidPurchaseSaysSoTheBackKeyClosesOnlyTheShopAPaidOneAddsThePacksCoins()
    {
        // a battle reached from the map, whose character pool lends the shop its guide
        OpenWorldMap(1);
        LoadLevel(0);
        Assert.True(RunUntil(() => SceneIs("_3_GameScene")));
        EngineHost.Run(60);
        // The purchase side is set up before the shop opens.
        GKSIAPAndroid.init();
        Inventory.Coins = 5;
        // Zero health plus the died event brings up the game over screen.
        TELROZOCharacterHero.currentHeroHealth = 0;
        TELROZOEvents.OnHeroDied();
        var over = WaitFor<TELROZOLevelGameOver>();
        Click(over, "ReviveCoins");
        var shop = WaitFor<GKSIAP>();
        EngineHost.Run(2);
        // The shop lists every pack's copy in DB order.
        Assert.Equal(DB.IAP.ToArray().Select(p => p.copy), shop.coins.Select(c => c.label_text.text));
        Click(shop, "Pack1");
        var shamus = WaitFor<GKSShamusDialogue>();
        // With purchases not approved, the guide shows the app store error line and the coins stay
        // at 5.
        Assert.True(RunUntil(() => shamus.CurrentLine?.id == DB.SHAMUSDATA[0].AppStoreError, 600));
        Assert.Equal(5, Inventory.Coins);
        // Escape, held for one frame, closes only the shop. The game over screen stays and takes
        // back the focus.
        PressKey(KeyCode.Escape);
        Assert.True(RunUntil(() => !shop, 120));
        EngineHost.Run(60);
        Assert.True(over && SceneIs("_3_GameScene"));
        Assert.Equal(over.Focus, BackButtonScanner.current_focus);
        // From here on, purchases are approved.
        AndroidInAppPurchaseManager.TestApprovesPurchases = true;
        Click(over, "ReviveCoins");
        shop = WaitFor<GKSIAP>();
        EngineHost.Run(2);
        Click(shop, "Pack1");
        Assert.True(RunUntil(() => !shop, 1200));
        Inventory.LoadInventory();
        // Pack1 pays DB.IAP[1].reward on top of the 5 coins already held.
        Assert.Equal(5 + DB.IAP[1].reward, Inventory.Coins);
    }

    [Fact]
    public void AGuideSpawnedOverAnOlderOneStaysInChargeAfterTheOldOneIsGone()
    {
        OpenMap(3);
        var old = GKSShamusDialogue.SpawnInstance(DB.SHAMUSDATA[0].BuyGold);
        EngineHost.Run(5);
        var guide = GKSShamusDialogue.SpawnInstance(DB.SHAMUSDATA[0].FirstWeapon);
        EngineHost.Run(5);
        // The newer guide survives while the older one is destroyed, and it stays as Instance with
        // the tutorial still active.
        Assert.True(!old && guide);
        Assert.Equal((guide, true), (GKSShamusDialogue.Instance, GKSShamusDialogue.tutorial_active));
    }
}
