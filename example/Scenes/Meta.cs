// The world map's meta-game parts (`_1_WorldMap`): the pooled characters and the tavern they hand out,
// the mystery gift box and its reward popup, the armoury, the magic shop, the level-start popup, the
// quick fade between them, the coin shop, and the prefabs they load.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

static class Meta
{
    // after the map's part, whose overlay canvas holds the popups
    [Part("_1_WorldMap", Order = 1)]
    static Component[] Scene()
    {
        Host.UI<RectTransform>("PreGamePopups", GameObject.Find("OverlayCanvas").transform);
        var pool = Host.Make<GKSCharacterPool>("CharacterPool");
        var stores = Host.UI<Canvas>("StoreCanvas");

        // the gift box sits on the map
        var box = Host.UI<TELROZOMysterboxSelect>("MysteryBox", GameObject.Find(eTELROZOLevelNames._1_WorldMap.ToString()).transform);
        box.mb = Host.Make<UIMysteryBoxReveal>("Reveal", box.transform);

        // the armoury: four weapon cards under the item area, each with its buy, equip, take-off, upgrade and sell
        // buttons; its two mode tabs; the pages' back and continue buttons
        var armoury = Host.UI<HEquipment>(eTELROZOLevelNames.Config_0_WeaponEquip.ToString(), stores.transform);
        armoury.Focus = eBackButtonFocus.Undefined;
        armoury.items = Enumerable.Range(0, 4).Select(i => Host.UI<HEquipmentItem>("Item" + i, armoury.itemParent.transform)).ToArray();
        foreach (var card in armoury.items)
        {
            PersistentCall.On(card.buy_obj, card, "OnBuyClicked");
            PersistentCall.On(card.equip_button.gameObject, card, "OnEquip");
            PersistentCall.On(card.unequip_button.gameObject, card, "OnUnequip");
            PersistentCall.On(card.upgrade_button.gameObject, card, "OnUpgradeClicked");
            PersistentCall.On(card.sell_button_obj, card, "OnSellClicked");
        }
        armoury.weapon_icons = Host.Sprites("WeaponIcons/weapon_", 0, DB.WEAPONS.ToArray().Max(w => w.WeaponClipId) + 1);
        armoury.equip_button = Host.UI<UIEquipUpgradeSelect>("EquipTab", armoury.transform);
        armoury.upgrade_button = Host.UI<UIEquipUpgradeSelect>("UpgradeTab", armoury.transform);
        (armoury.equip_button.mode, armoury.upgrade_button.mode) = (eEquipmentMode.Equip, eEquipmentMode.Upgrade);
        (armoury.equip_button.partner, armoury.upgrade_button.partner) = (armoury.upgrade_button, armoury.equip_button);
        foreach (var tab in new[] { armoury.equip_button, armoury.upgrade_button }) PersistentCall.On(tab.gameObject, tab, "OnClicked");
        Host.Wire(armoury.pagination);

        var level_start = Host.UI<GKSSLevelStart>(eTELROZOLevelNames.PopupLevelStart.ToString(), stores.transform);
        level_start.parchment_animator = Host.UI<UIPanelSlide>("Parchment", level_start.transform);
        level_start.parchment_animator.start_hidden = true;
        PersistentCall.On(Host.Child("ToBattle", level_start.parchment_animator.transform), level_start, "OnToBattle");

        var fade = Host.UI<UIFastFadeToScene>("FastFade", stores.transform);
        return new Component[] { pool, stores, armoury, level_start, fade };
    }

    [Prefab("Prefabs/TavernPrefab")]
    static void Tavern(GKSTavern tavern)
    {
        tavern.gameObject.AddComponent<RectTransform>();
        Host.UI<MBS.mbsPagination>("Pagination", tavern.transform);
        tavern.hero_text_obj.AddComponent<RectTransform>();
        Host.UI<TextMeshProUGUI>("Text", tavern.hero_text_obj.transform);
        // three response slides, each with its text
        tavern.hero_responses_obj = Enumerable.Range(0, 3).Select(i => Host.UI<RectTransform>("Response" + i, tavern.hero_response_obj.transform)).ToArray();
        foreach (var slide in tavern.hero_responses_obj) Host.UI<TextMeshProUGUI>("Text", slide);
        // a tap on a slide chooses its answer, one on the continue button speaks on
        for (int i = 0; i < 3; i++) PersistentCall.On(tavern.hero_responses_obj[i].gameObject, tavern, nameof(tavern.MakeChoice), i);
        PersistentCall.On(tavern.continue_speaking_button, tavern, nameof(tavern.ContinueSpeaking));
        tavern.top_level_modal.color = new Color(0, 0, 0, 0);
        tavern.curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        tavern.Focus = eBackButtonFocus.Undefined;
    }

    [Prefab("Barkeep/barkeep")]
    static void Barkeep(Barkeep barkeep)
    {
        barkeep.variants = Enumerable.Range(0, 3).Select(i => Host.Child("Barkeep" + i, barkeep.transform)).ToArray();
    }

    [Prefab("Prefabs/UniversalBubble")]
    static void Bubble(GKSGenericBubble bubble)
    {
        bubble.gameObject.AddComponent<RectTransform>();
        bubble.hidden_text.gameObject.SetActive(false);
    }

    [Prefab("Prefabs/MysteryGiftReceive")]
    static void GiftPopup(PopupMysteryGiftReceive popup)
    {
        popup.gameObject.AddComponent<RectTransform>();
        popup.Focus = eBackButtonFocus.MysteryGiftPopup;
        // slot 0 the fallback, slot 1 the coin, then the spells by ID; one weapon picture a clip
        popup.all_item_sprites = new[] { "NONE", "COIN" }.Concat(DB.POWERUPS.ToArray().Select(p => p.ID)).Select(n => Resources.Load<Sprite>("PowerupIcons/" + n)).ToArray();
        popup.weapon_sprites = Host.Sprites("WeaponIcons/weapon_", 0, DB.WEAPONS.ToArray().Max(w => w.WeaponClipId));
        PersistentCall.On(Host.Child("Close", popup.transform), popup, nameof(popup.OnCloseClicked));
        // its opening clip asks for the notification permission once the popup has come in
        ClipEvents.On(popup.gameObject.AddComponent<Animator>(), "", 1f, "RequestNotificationPermission");
    }

    [Prefab("Prefabs/HEquipSellPrefab")]
    static void Sell(HEquipSell sell)
    {
        sell.Focus = eBackButtonFocus.Background;
        sell.slider = HiddenSlide(sell);
        PersistentCall.On(Host.Child("Sell", sell.transform), sell, "SellWeapon");
        PersistentCall.On(Host.Child("Close", sell.transform), sell, "CloseWindow");
    }

    // a panel's RectTransform and its slide, hidden at first
    static UIPanelSlide HiddenSlide(Component panel)
    {
        panel.gameObject.AddComponent<RectTransform>();
        var slider = panel.gameObject.AddComponent<UIPanelSlide>();
        slider.start_hidden = true;
        return slider;
    }

    [Prefab("Screens/Config_1_MagicSelect")]
    static void MagicShop(HPowerup shop)
    {
        shop.gameObject.AddComponent<RectTransform>();
        shop.Focus = eBackButtonFocus.Undefined;
        // a loadout slot's tap takes its spell off; the pages' back and continue buttons
        shop.elements_prefab = Host.MakePrefab<UIPowerupElement>("PowerupElement");
        PersistentCall.On(shop.elements_prefab.gameObject, shop.elements_prefab, "OnClicked");
        Host.Wire(shop.pagination);
        shop.powerup_icons = Host.UI<UIPowerupIcons>("Icons", shop.transform);
        shop.powerup_item_parent.name = "ItemArea";
        // saved inactive: the map activates the copy it spawns, whose Awake then hides it on the map
        shop.gameObject.SetActive(false);
    }

    // its button buys one (a button comes with its RectTransform)
    [Prefab("Prefabs/PowerupSelectPrefab")]
    static void PowerupSelect(SSPowerupSelect item) => PersistentCall.On(item.gameObject, item, "Equip");

    [Prefab("Prefabs/LevelStartGoalPrefab")]
    static void Goal(GoalPreview goal) => goal.gameObject.AddComponent<RectTransform>();

    [Prefab("Prefabs/GKSIAP")]
    static void CoinShop(GKSIAP shop)
    {
        // a focus of its own: the screens it opens over (the armoury, the magic shop, the game over) keep theirs
        shop.Focus = eBackButtonFocus.CoinShop;
        shop.slider = HiddenSlide(shop);
        PersistentCall.On(shop.close_button.gameObject, shop, "OnCloseClicked");
        shop.close_button.gameObject.AddComponent<TELROZOSheetAudio>().clip_id = "QUIT";
        // one offer a coin pack, each with its button
        shop.coins = DB.IAP.ToArray().Select(p => new GKSIAPDATA()).ToArray();
        for (int i = 0; i < shop.coins.Length; i++)
        {
            var offer = Host.UI<Button>("Pack" + i, shop.transform);
            Host.Wire(shop.coins[i], offer.gameObject);
            PersistentCall.On(offer.gameObject, shop, "OnPurchaseClicked", i);
        }
    }
}
