/*
 * Checks the main menu's Arsenal and helmet shop through the test host. Each test seeds
 * PlayerPrefs balances and ownership keys, opens a tab and clicks item tiles by name. It then
 * reads back keys, balances, each tile's state label and which objects are shown. OpenArsenal
 * loads the menu and enters one weapon category, and State reads the txt_State label under a tile.
 * In-app items go through PurchaseProduct, which logs "unpaid" and grants nothing until
 * IntegrationManager.Instance.storePaid is set.
 */
using UnityEngine;
using Xunit;

/// <summary>The Arsenal and the helmet shop.</summary>
public class StoreTests : GameTest
{
    /// <summary>
    /// Throws if the tile has no txt_State child, since Find then returns null.
    /// </summary>
    static string State(string tile) { return Host.Find(tile).transform.Find("txt_State").GetComponent<UnityEngine.UI.Text>().text; }

    /// <summary>
    /// Keys seeded before this call are what the menu reads as it loads.
    /// </summary>
    static void OpenArsenal(string tab)
    {
        LoadMenu();
        Host.Click("btn_Arsenal");
        Host.Click(tab);
    }

    [Fact]
    public void CategoryTabsShowTheirShowcase()
    {
        OpenArsenal("btn_Pistol");
        Assert.True(Shown("Pistol") && Shown("Glock") && Shown("gun1"));
        Assert.False(Shown("Assault") || Shown("Sniper"));
        Host.Click("btn_Sniper");
        Assert.True(Shown("Sniper") && Shown("gun5"));
        Assert.False(Shown("Pistol") || Shown("gun1"));
        // The active tab has alpha 1 and the others 0.35. Going back and in again reopens on
        // Pistol, not on the last tab used.
        Assert.Equal((0.35f, 0.35f, 1f), (Get<CanvasGroup>("btn_Pistol").alpha, Get<CanvasGroup>("btn_Assault").alpha, Get<CanvasGroup>("btn_Sniper").alpha));
        Host.Click("btn_ArsenalBack");
        Assert.True(Shown("Main"));
        Host.Click("btn_Arsenal");
        Assert.True(Shown("Pistol"));
        Assert.False(Shown("Sniper"));
    }

    [Fact]
    public void SelectingAWeaponRedrawsEveryItem()
    {
        // A key of 1 marks Deagle as owned. Selecting stores the weapon number (Glock 1, Deagle 2)
        // and redraws both tiles' state labels.
        PlayerPrefs.SetInt("Deagle", 1);
        OpenArsenal("btn_Pistol");
        Host.Click("Glock");
        Assert.Equal(1, Key(GameConfiguration.gameSelectedWeapon));
        Assert.Equal(("Selected", "Select"), (State("Glock"), State("Deagle")));
        Host.Click("Deagle");
        Assert.Equal(2, Key(GameConfiguration.gameSelectedWeapon));
        Assert.Equal(("Select", "Selected"), (State("Glock"), State("Deagle")));
    }

    [Fact]
    public void BuyingAWeaponTakesThePriceOrExplainsWhy()
    {
        // Buying Deagle takes 500 of 600 cash, selects it and hides the unlock-all button. AK47 is
        // then refused for lack of gold.
        PlayerPrefs.SetInt(GameConfiguration.gameCashKey, 600);
        OpenArsenal("btn_Pistol");
        Assert.True(Shown("btn_UnlockWeapons"));
        Host.Click("Deagle");
        Assert.Equal((100, 1, 2), (Cash, Key("Deagle"), Key(GameConfiguration.gameSelectedWeapon)));
        Assert.Equal("100", TextOf("txt_Cash"));
        Assert.False(Shown("btn_UnlockWeapons"));
        Host.Click("btn_Assault");
        Host.Click("AK47");
        Assert.Equal("You don't have enough gold to buy this weapon.", TextOf("Description"));
        Assert.Equal(0, Key("AK47"));
    }

    [Fact]
    public void CashAndGoldPricesAreChargedToTheirOwnBalance()
    {
        // AK47 costs 40 gold and leaves cash alone. SVD needs 2000 cash, so 1999 is refused and
        // exactly 2000 is accepted, leaving 0.
        PlayerPrefs.SetInt(GameConfiguration.gameCashKey, 1999);
        PlayerPrefs.SetInt(GameConfiguration.gameGoldKey, 40);
        OpenArsenal("btn_Assault");
        Host.Click("AK47");
        Assert.Equal((1999, 0, 1), (Cash, Gold, Key("AK47")));
        Host.Click("btn_Sniper");
        Host.Click("SVD");
        Assert.Equal("You don't have enough cash to buy this weapon.", TextOf("Description"));
        Assert.Equal((1999, 0), (Cash, Key("SVD")));
        // No reload follows this change, so the balance must be read from PlayerPrefs when the
        // tile is clicked.
        PlayerPrefs.SetInt(GameConfiguration.gameCashKey, 2000);
        Host.Click("SVD");
        Assert.Equal((0, 1), (Cash, Key("SVD")));
    }

    [Fact]
    public void InAppWeaponsAndCategoriesNeedAPaidStore()
    {
        OpenArsenal("btn_Assault");
        Assert.Equal("Unlock All Assaults $ 4.99", Host.Find("btn_UnlockWeapons").GetComponentInChildren<UnityEngine.UI.Text>().text);
        Host.Click("M4A1");
        Host.Click("btn_UnlockWeapons");
        Assert.Contains("PurchaseProduct: weapon_m4a1 unpaid", output.ToString());
        Assert.Contains("PurchaseProduct: unlock_all_assaults unpaid", output.ToString());
        Assert.Equal(0, Key("M4A1") + Key("AK47"));
        // Once the store is marked paid, M4A1 is granted and selected as weapon 4. The assault
        // unlock-all then grants AK47 and shows Congratulations.
        IntegrationManager.Instance.storePaid = true;
        Host.Click("M4A1");
        Assert.Equal((1, 4), (Key("M4A1"), Key(GameConfiguration.gameSelectedWeapon)));
        Assert.True(Shown("btn_UnlockWeapons"));
        Host.Click("btn_UnlockWeapons");
        Assert.Equal(1, Key("AK47"));
        Assert.Equal("Congratulations", TextOf("Title"));
        Assert.False(Shown("btn_UnlockWeapons"));
    }

    [Fact]
    public void UnlockAllButtonsHideForWhatIsAlreadyOwned()
    {
        // Owning AK47 and M4A1 hides the assault unlock-all, while one owned helmet still leaves
        // the helmet one shown.
        PlayerPrefs.SetInt("AK47", 1);
        PlayerPrefs.SetInt("M4A1", 1);
        PlayerPrefs.SetInt("CombatHelmet", 1);
        OpenArsenal("btn_Pistol");
        Assert.True(Shown("btn_UnlockWeapons"));
        Host.Click("btn_Assault");
        Assert.False(Shown("btn_UnlockWeapons"));
        Host.Click("btn_ArsenalBack");
        Host.Click("btn_Helmets");
        Assert.True(Shown("btn_UnlockAllHelmets"));
        PlayerPrefs.SetInt("TacticalHelmet", 1);
        // The menu is reloaded so it picks up the TacticalHelmet key set just above.
        LoadMenu();
        Host.Click("btn_Helmets");
        Assert.False(Shown("btn_UnlockAllHelmets"));
    }

    [Fact]
    public void HelmetsAreBoughtSelectedAndShownOnThePreview()
    {
        // CombatHelmet costs all 300 cash and becomes helmet 1, shown as helmet1 with the hair
        // hidden. TacticalHelmet needs gold, and 20 gold buys it.
        PlayerPrefs.SetInt(GameConfiguration.gameCashKey, 300);
        LoadMenu();
        Host.Click("btn_Helmets");
        Host.Click("btn_UnlockAllHelmets");
        Assert.Contains("PurchaseProduct: unlock_all_helmets unpaid", output.ToString());
        Host.Click("TacticalHelmet");
        Assert.Equal("You don't have enough gold to buy this item.", TextOf("Description"));
        Host.Click("CombatHelmet");
        Assert.Equal((0, 1, 1), (Cash, Key("CombatHelmet"), Key(GameConfiguration.gameSelectedHelmet)));
        Assert.True(Shown("helmet1"));
        Assert.False(Shown("hairs"));
        Assert.Equal(("Selected", "Buy"), (State("CombatHelmet"), State("TacticalHelmet")));
        PlayerPrefs.SetInt(GameConfiguration.gameGoldKey, 20);
        Host.Click("TacticalHelmet");
        Assert.True(Shown("helmet2"));
        Assert.False(Shown("btn_UnlockAllHelmets"));
        Host.Click("CombatHelmet");
        Assert.Equal(1, Key(GameConfiguration.gameSelectedHelmet));
        // After SetCharacterHelmet(2, false) and Back, the preview still shows helmet1, the
        // selected helmet, and not helmet2.
        UIManager.Instance.SetCharacterHelmet(2, false);
        Host.Click("btn_HelmetsBack");
        Assert.True(Shown("Main"));
        Assert.True(Host.Find("helmet1").activeSelf);
        Assert.False(Host.Find("helmet2").activeSelf);
    }
}
