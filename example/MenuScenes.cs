using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The MainMenu and Initial scenes, as their scene files would build them.
/// </summary>
public static class MenuScenes
{
    public static void BuildMainMenu()
    {
        GameObject canvas = Kit.Ui("Canvas");
        Kit.Add<Canvas>(canvas);
        canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1280, 720);
        Transform c = canvas.transform;
        Kit.Add<AudioSource>(Kit.Go("ButtonSound", c), "clip", Kit.Clip("click"));

        GameObject manager = Kit.Ui("UIManager", c);
        Dictionary<UIScreenType, Transform> screens = new Dictionary<UIScreenType, Transform>();
        foreach (UIScreenType type in Enum.GetValues(typeof(UIScreenType)))
        {
            GameObject screen = Kit.Ui(type.ToString(), manager.transform, type == UIScreenType.Main);
            Kit.Add<UIScreen>(screen, "screenID", type);
            Kit.Text(screen.transform, "txt_" + type + "Title", type.ToString());
            screens[type] = screen.transform;
        }
        GameObject fade = Kit.Ui("Fade", manager.transform);
        Kit.Add<Image>(fade, "color", Color.black);
        Kit.Add<CanvasGroup>(fade, "alpha", 0f);
        Kit.Add<FadeInOut>(fade);

        GameObject popup = Kit.Ui("Popup", manager.transform);
        popup.transform.localScale = Vector3.zero;
        Kit.Text(Kit.Ui("Header", Kit.Ui("Panel", popup.transform).transform).transform, "Title");
        Kit.Text(popup.transform, "Description");
        Transform buttons = Kit.Ui("Buttons", popup.transform).transform;
        for (int i = 1; i <= 3; i++) Kit.Button(buttons, "Button" + i, "");
        Kit.Add<CanvasGroup>(popup, "alpha", 0f);
        Kit.Add<AudioSource>(popup);
        Kit.Add<UIElementAnimationController>(popup).enabled = false;
        Kit.Add<UIPopup>(popup);

        GameObject top = Kit.Ui("pnl_Top", c, false), profile = Kit.Ui("pnl_UserProfile", c);
        Kit.Add<UITopBar>(canvas, "txt_Cash", Kit.Text(top.transform, "txt_Cash"), "txt_Gold", Kit.Text(top.transform, "txt_Gold"));
        GameObject cam = Kit.Go("characterCam", c, false);
        GameObject[] guns = Enumerable.Range(1, 6).Select(i => Kit.Go("gun" + i, cam.transform, i == 1)).ToArray();
        GameObject[] helmets = Enumerable.Range(0, 3).Select(i => Kit.Go("helmet" + i, cam.transform, false)).ToArray();
        UIManager ui = Kit.Add<UIManager>(manager, "characterCam", cam, "pnl_Top", top, "pnl_UserProfile", profile, "weapons", guns, "helmets", helmets, "hairs", Kit.Go("hairs", cam.transform));
        foreach (UIScreenType type in new[] { UIScreenType.Settings, UIScreenType.DailyBonus, UIScreenType.Store, UIScreenType.Loading, UIScreenType.UserProfile })
            Kit.Button(screens[type], "btn_" + type + "Back", "Back").onClick.AddListener(ui.GoBack);
        Kit.Button(top.transform, "btn_Store", "+").onClick.AddListener(() => ui.GoToScreen(UIScreenType.Store));
        Kit.Button(profile.transform, "btn_UserProfile", "Profile").onClick.AddListener(() => ui.GoToScreen(UIScreenType.UserProfile));
        Transform loading = screens[UIScreenType.Loading];
        Kit.Add<UILoading>(loading.gameObject, "img_FillBar", Kit.Add<Image>(Kit.Ui("img_FillBar", loading), "type", Image.Type.Filled));

        GameObject chest = Kit.Ui("ChestScreen", c);
        Kit.Add<Image>(chest);
        Image box = Kit.Image(chest.transform, "chestBox"), gift = Kit.Image(chest.transform, "img_gift");
        Kit.Add<Animator>(box.gameObject);
        Kit.Add<UIElementAnimationController>(box.gameObject);
        Kit.Add<UIElementAnimationController>(gift.gameObject);
        UIChestBoxScreen chestScreen = Kit.Add<UIChestBoxScreen>(chest, Pairs(Kit.Sprite, "spr_Cash", "spr_Gold", "spr_CashBg", "spr_GoldBg", "spr_GoldenChest", "spr_SilverChest", "spr_GoldenChestTittle", "spr_SilverChestTittle")
            .Concat(Pairs(n => Kit.Image(chest.transform, n), "img_Ribbon", "img_Tittle", "img_StarBurst", "img_BgCount")).Concat(new object[] {
            "chestBox", box.gameObject, "img_gift", gift, "txt_RewardCount", Kit.Text(chest.transform, "txt_RewardCount"),
            "btn_TapToOpenBox", Kit.Button(chest.transform, "btn_TapToOpenBox", "Tap To Open"), "btn_CollectReward", Kit.Button(chest.transform, "btn_CollectReward", "Collect"),
            "anim_Silver", new RuntimeAnimatorController(), "anim_Golden", new RuntimeAnimatorController() }).ToArray());

        Transform main = screens[UIScreenType.Main];
        GameObject unlockAll = Kit.Ui("popup_UnockALl", c, false);
        UIMain menu = Kit.Add<UIMain>(canvas, Pairs(n => Kit.Button(main, n, n.Substring(4)), "btn_NoAds", "btn_PrivacyPolicy", "btn_MoreGames", "btn_RateUs", "btn_Setting", "btn_DailyBonus", "btn_FreeCash", "btn_Exit", "btn_Arsenal", "btn_Play", "btn_UnlockAll")
            .Concat(new object[] { "chestScreen", chestScreen, "link_PrivacyPolicy", "https://example.com/privacy-policy", "link_MoreGames", "https://example.com/more-games",
            "popup_UnockALl", unlockAll, "btn_BuyUnlockAll", Kit.Button(unlockAll.transform, "btn_BuyUnlockAll", "Buy For $ 9.99") }).ToArray());
        Kit.Button(main, "btn_SilverChest", "Silver Chest").onClick.AddListener(menu.OpenSilverChestBox);
        Kit.Button(main, "btn_GoldenChest", "Golden Chest").onClick.AddListener(menu.OpenGoldenChestBox);
        Kit.Button(main, "btn_Helmets", "Helmets").onClick.AddListener(() => UIManager.Instance.GoToScreen(UIScreenType.Customization));

        Transform arsenal = screens[UIScreenType.Arsenal];
        GameObject tab = Kit.Prefab("item_WeaponCategory");
        Kit.Add<CategoryItem>(tab, "canvasGroup", Kit.Add<CanvasGroup>(tab), "img_Background", Kit.Add<Image>(tab), "txt_Category", Kit.Text(tab.transform, "txt_Category"), "btn_Category", Kit.Add<Button>(tab));
        Kit.Add<WeaponStoreManager>(canvas, Pairs(Kit.Sprite, "spr_Cash", "spr_Gold", "spr_unSelectedCategoryBG", "spr_selectedCategoryBG").Concat(new object[] {
            "weaponCategories", new[] {
                Category("Pistol", Weapon("Glock", 1, PurchaseType.Cash, 0), Weapon("Deagle", 2, PurchaseType.Cash, 500)),
                Category("Assault", Weapon("AK47", 3, PurchaseType.Gold, 40), Weapon("M4A1", 4, PurchaseType.IAP, 0, "weapon_m4a1")),
                Category("Sniper", Weapon("SVD", 5, PurchaseType.Cash, 2000), Weapon("AWM", 6, PurchaseType.Gold, 90)) },
            "item_WeaponCategory", tab, "item_WeaponShowcase", Showcase("item_WeaponShowcase"), "item_Weapon", Tile<WeaponItem>("item_Weapon"),
            "pnl_WeaponCategory", Kit.Ui("pnl_WeaponCategory", arsenal).transform, "pnl_WeaponShowcase", Kit.Ui("pnl_WeaponShowcase", arsenal).transform,
            "btn_Back", Kit.Button(arsenal, "btn_ArsenalBack", "Back"), "btn_Unlock", Kit.Button(arsenal, "btn_UnlockWeapons", "Unlock All") }).ToArray());

        Transform shop = screens[UIScreenType.Customization];
        Kit.Add<UICharacterCustomization>(canvas, Pairs(Kit.Sprite, "spr_Cash", "spr_Gold").Concat(new object[] {
            "categories", new[] { new CustomizationCategories { name = "Helmets", haveSubCategories = true, items = new[] {
                new CustomizationItemAttributes { itemName = "CombatHelmet", itemPrice = 300, purchaseType = PurchaseType.Cash, helmetIndex = 1 },
                new CustomizationItemAttributes { itemName = "TacticalHelmet", itemPrice = 20, purchaseType = PurchaseType.Gold, helmetIndex = 2 } } } },
            "item_CustomizationShowcase", Showcase("item_CustomizationShowcase"), "item_Customization", Tile<CustomizationItem>("item_Customization"),
            "pnl_CustomizationShowcase", Kit.Ui("pnl_CustomizationShowcase", shop).transform,
            "btn_Back", Kit.Button(shop, "btn_HelmetsBack", "Back"), "btn_UnlockAll", Kit.Button(shop, "btn_UnlockAllHelmets", "Unlock All Helmets") }).ToArray());
    }

    public static void BuildInitial()
    {
        GameObject canvas = Kit.Ui("Canvas");
        Kit.Add<Canvas>(canvas);
        Image loader = Kit.Add<Image>(Kit.Ui("loader", canvas.transform), "type", Image.Type.Filled);
        loader.fillAmount = 0;
        Kit.Add<InitialScene>(canvas, "loader", loader);
    }

    static object[] Pairs(Func<string, object> make, params string[] names)
    {
        return names.SelectMany(n => new[] { n, make(n) }).ToArray();
    }

    static WeaponCategory Category(string name, params WeaponAttributes[] weapons)
    {
        return new WeaponCategory { weaponCategory = name, weapons = weapons };
    }

    static WeaponAttributes Weapon(string name, int index, PurchaseType type, int price, string sku = null)
    {
        return new WeaponAttributes { weaponName = name, weaponIndex = index, isWeaponPurchaseable = price > 0 || sku != null,
            purchasingAttributes = new PurchasingAttributes { purchaseType = type, weaponPrice = price, iAP = new IAPAttributes { itemSKU = sku } } };
    }

    /// <summary>A ScrollRect with Viewport/Content, the content holding the items.</summary>
    static GameObject Showcase(string name)
    {
        GameObject showcase = Kit.Prefab(name);
        Kit.Add<ScrollRect>(showcase, "content", Kit.Ui("Content", Kit.Ui("Viewport", showcase.transform).transform).GetComponent<RectTransform>());
        return showcase;
    }

    /// <summary>A weapon or helmet tile: the whole tile is its button.</summary>
    static GameObject Tile<T>(string name) where T : Component
    {
        GameObject tile = Kit.Prefab(name);
        Kit.Add<Image>(tile);
        Image price = Kit.Image(tile.transform, "img_Price");
        Kit.Add<T>(tile, "btn_Item", Kit.Add<Button>(tile), "txt_Name", Kit.Text(tile.transform, "txt_Name"), "img_Price", price,
            "txt_Price", Kit.Text(price.transform, "txt_Price"), "txt_State", Kit.Text(tile.transform, "txt_State"));
        return tile;
    }
}
