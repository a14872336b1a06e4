/*
 * Drives the main menu scene through Host clicks, key presses and timed waits, then checks which
 * objects are shown, the texts on screen, the saved PlayerPrefs values and the lines the game
 * printed to the console. Every test first loads a scene, with Load or LoadMenu, and then acts on
 * it, because Host.Find, Get and Shown only see objects in the scene that is loaded. The waits let
 * animations and coroutines run before their end state is checked. Two helpers repeat shared
 * steps: OpenConfirm opens a confirmation popup and checks it, and OpenAndCollect opens a chest
 * and banks its reward.
 */
using PixelCrushers;
using UnityEngine;
using Xunit;

/// <summary>The main menu: screens, popups, free cash, chests, Play and Unlock All.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Reads the caption of a button by taking its first child's Text, so the test fails here if
    /// child 0 of that button has no Text.
    /// </summary>
    static string Label(string button) { return Host.Find(button).transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text; }

    [Fact]
    public void FirstLaunchOpensTheDailyBonusOnce()
    {
        // PlayerPrefs start cleared, so this first load counts as a first launch, shows the daily
        // bonus and stores the flag checked next.
        Load("MainMenu");
        Assert.True(Shown("DailyBonus"));
        Assert.Equal(1, Key("FirstTimeDailyBonus"));
        // The second load reads the flag that the first one stored, so it opens on Main with the
        // bonus closed.
        Load("MainMenu");
        Assert.True(Shown("Main"));
        Assert.False(Shown("DailyBonus"));
    }

    [Fact]
    public void ScreensFollowTheHistoryAndSetTheirPanels()
    {
        LoadMenu();
        // Each Back button must return to the screen that was open before it, here Main.
        Host.Click("btn_Setting");
        Assert.True(Shown("Settings"));
        Host.Click("btn_SettingsBack");
        Assert.True(Shown("Main"));
        Assert.False(Shown("Settings"));
        Host.Click("btn_DailyBonus");
        Host.Click("btn_DailyBonusBack");
        Host.Click("btn_Arsenal");
        // Lets 0.3 s pass so the Arsenal screen's extra panels, pnl_Top and the character camera,
        // are checked after the change has played out.
        Host.Wait(0.3f);
        Assert.True(Shown("Arsenal") && Shown("pnl_Top") && Shown("characterCam"));
        Host.Click("btn_UserProfile");
        // Opening the user profile from Arsenal hides all three of these objects, not only the
        // Arsenal screen.
        Assert.False(Shown("pnl_UserProfile") || Shown("pnl_Top") || Shown("characterCam"));
        Host.Click("btn_UserProfileBack");
        Host.Wait(0.3f);
        // Going back to Arsenal must bring all of them back, which the test checks after another
        // 0.3 s.
        Assert.True(Shown("Arsenal") && Shown("pnl_UserProfile") && Shown("pnl_Top"));
        Host.Click("btn_ArsenalBack");
        Assert.True(Shown("Main"));
        Assert.False(Shown("pnl_Top"));
    }

    [Fact]
    public void AMenuWithoutTheMainScreenStillGoesToTheOthers()
    {
        PlayerPrefs.SetInt("FirstTimeDailyBonus", 1);
        // The scene builder makes the normal menu, then detaches Main and hands it to
        // Engine.Prefab, so the test can check that screen changes and the fade reference still
        // work without Main in place.
        Engine.RegisterScene("MainMenuWithoutMain", () =>
        {
            MenuScenes.BuildMainMenu();
            Transform main = Host.Find("Main").transform;
            main.SetParent(null);
            Engine.Prefab(main.gameObject);
        });
        Engine.Load("MainMenuWithoutMain");
        // Gives the loaded scene 0.1 s of frames before its UIManager is used.
        Host.Wait(0.1f);
        UIManager.Instance.GoToScreen(UIScreenType.Settings);
        Assert.True(Shown("Settings"));
        Assert.Equal(UIScreenType.Settings, UIManager.Instance.GetActiveScreenType());
        Assert.NotNull(UIManager.Instance.fade);
    }

    [Fact]
    public void GoBackRetracesTheHistoryAndStopsAtItsStart()
    {
        LoadMenu();
        UIManager.Instance.GoToScreen(UIScreenType.Settings);
        // Asks for Settings a second time on purpose. Tracing the history: Main, Settings,
        // DailyBonus, then one GoBack reaches Settings and a second one reaches Main, which proves
        // the repeated request added no second Settings entry.
        UIManager.Instance.GoToScreen(UIScreenType.Settings);
        UIManager.Instance.GoToScreen(UIScreenType.DailyBonus);
        UIManager.Instance.GoBack();
        Assert.True(Shown("Settings"));
        UIManager.Instance.GoBack();
        Assert.True(Shown("Main"));
        // A GoBack at the start of the history keeps Main open instead of failing or emptying the
        // screen.
        UIManager.Instance.GoBack();
        Assert.True(Shown("Main"));
        Assert.Equal(UIScreenType.Main, UIManager.Instance.GetActiveScreenType());
    }

    /// <summary>Shows the popup of a menu button and checks its side, title and two buttons.</summary>
    void OpenConfirm(string button, Vector3 side, string title)
    {
        // Waits 1 s first, so that a popup closed just before has finished shrinking.
        Host.Wait(1);
        Host.Click(button);
        // startPos is the side the popup slides in from, such as (0, 720, 0), which is above the
        // centre.
        Assert.Equal(side, Get<UIElementAnimationController>("Popup").startPos);
        // After 0.5 s the slide must be finished: the fade is fully opaque and the popup's
        // anchoredPosition is back at zero.
        Host.Wait(0.5f);
        Assert.Equal(title, TextOf("Title"));
        Assert.Equal(1, Get<CanvasGroup>("Fade").alpha);
        Assert.Equal(Vector2.zero, (Vector2)Get<RectTransform>("Popup").anchoredPosition);
        Assert.True(Shown("Button2"));
        // These confirm popups use two buttons, so Button3 must stay hidden.
        Assert.False(Shown("Button3"));
    }

    [Fact]
    public void ConfirmPopupsSlideInAndDoTheirAction()
    {
        LoadMenu();
        OpenConfirm("btn_NoAds", new Vector3(0, 720, 0), "Remove Ads");
        Host.Click("Button1");
        // GameTest leaves the store unpaid, so the purchase is only printed with "unpaid" and
        // grants nothing.
        Assert.Contains("PurchaseProduct: remove_ads unpaid", output.ToString());
        Host.Wait(1);
        // One second after Button1, the popup's x scale is 0, meaning it has shrunk away.
        Assert.Equal(0, Get<Transform>("Popup").localScale.x);
        OpenConfirm("btn_PrivacyPolicy", new Vector3(0, 720, 0), "Confirmation");
        Host.Click("Button1");
        Assert.Contains("OpenURL: https://example.com/privacy-policy", output.ToString());
        OpenConfirm("btn_RateUs", new Vector3(1280, 0, 0), "Feed Back");
        Assert.Equal("Yes", Label("Button1"));
        Host.Click("Button1");
        // Rate Us opens the store page built from Application.identifier.
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=" + Application.identifier, output.ToString());
        OpenConfirm("btn_MoreGames", new Vector3(0, -720, 0), "Confirmation");
        Host.Click("Button2");
        Assert.Contains("GameEvent: Logo_Exit", output.ToString());
        // Button2 on More Games only logs the exit event and must not open the more-games address.
        Assert.DoesNotContain("more-games", output.ToString());
        OpenConfirm("btn_Exit", new Vector3(-1280, 0, 0), "Confirmation");
        Assert.Equal("Do you want to exit from game?", TextOf("Description"));
        Host.Click("Button2");
        Host.Wait(1);
        // Button2 on Exit closes the popup rather than quitting: after 1 s both the popup and the
        // fade are fully transparent.
        Assert.Equal(0, Get<CanvasGroup>("Popup").alpha);
        Assert.Equal(0, Get<CanvasGroup>("Fade").alpha);
    }

    [Fact]
    public void APopupOpenedWhileTheLastOneShrinksStaysOpen()
    {
        LoadMenu();
        OpenConfirm("btn_Exit", new Vector3(-1280, 0, 0), "Confirmation");
        Host.Click("Button2");
        // Privacy Policy is clicked while the Exit popup is still shrinking. After 1 s the popup's
        // scale must be 1, so the closing animation did not shrink the new popup.
        Host.Click("btn_PrivacyPolicy");
        Host.Wait(1);
        Assert.Equal(1, Get<Transform>("Popup").localScale.x);
        Host.Click("Button1");
        Assert.Contains("OpenURL: https://example.com/privacy-policy", output.ToString());
    }

    [Fact]
    public void FreeCashNeedsAReadyAd()
    {
        LoadMenu();
        Host.Click("btn_FreeCash");
        Assert.Equal("Sorry", TextOf("Title"));
        // With no rewarded video ready, a one-button Sorry popup appears and no cash is given.
        Assert.False(Shown("Button2"));
        Host.Click("Button1");
        IntegrationManager.Instance.rewardedVideoReady = true;
        Host.Click("btn_FreeCash");
        Host.Click("Button1");
        // Once an ad is ready, the same path grants exactly 100 cash, and the cash label shows the
        // new total.
        Assert.Equal(100, Cash);
        Assert.Equal("100", TextOf("txt_Cash"));
    }

    /// <summary>Opens the shown chest, returns the reward's key and amount, and collects it.</summary>
    (string key, int amount) OpenAndCollect()
    {
        // An enabled chest image means a chest is waiting to be opened; callers must make sure of
        // this before calling.
        Assert.True(Get<UnityEngine.UI.Image>("chestBox").enabled);
        Host.Click("btn_TapToOpenBox");
        // Gives the opening 1.5 s, then reads the shown count as the reward amount.
        Host.Wait(1.5f);
        int amount = int.Parse(TextOf("txt_RewardCount"));
        // The gift sprite tells which currency was won: spr_Cash means cash, any other sprite
        // means gold.
        string key = Get<UnityEngine.UI.Image>("img_gift").sprite.name == "spr_Cash" ? GameConfiguration.gameCashKey : GameConfiguration.gameGoldKey;
        int before = Key(key);
        Host.Click("btn_CollectReward");
        // Collecting must add exactly the shown amount to the saved value and then hide the
        // collect button.
        Assert.Equal(before + amount, Key(key));
        Assert.False(Shown("btn_CollectReward"));
        return (key, amount);
    }

    [Fact]
    public void ChestRewardIsCountedAndCollected()
    {
        LoadMenu();
        // Pressing S must leave a chest on screen, because OpenAndCollect asserts that before it
        // opens one.
        Host.Key(KeyCode.S);
        OpenAndCollect();
        Assert.Equal(Cash.ToString(), TextOf("txt_Cash"));
        Assert.Equal(Gold.ToString(), TextOf("txt_Gold"));
    }

    [Fact]
    public void ChestRewardsStayInTheirRanges()
    {
        LoadMenu();
        // The 24 rounds alternate between chests: even i opens a silver chest and odd i a golden
        // one, so each kind is tried 12 times.
        for (int i = 0; i < 24; i++)
        {
            bool golden = i % 2 == 1;
            Host.Click(golden ? "btn_GoldenChest" : "btn_SilverChest");
            var (key, amount) = OpenAndCollect();
            bool cash = key == GameConfiguration.gameCashKey;
            // The bounds are inclusive. Silver gives 100 to 199 cash or 5 to 12 gold; golden gives
            // 3000 to 4999 cash or 50 to 99 gold. For example, i = 3 with a gold reward must fall
            // in 50 to 99.
            Assert.InRange(amount, golden ? (cash ? 3000 : 50) : (cash ? 100 : 5), golden ? (cash ? 4999 : 99) : (cash ? 199 : 12));
        }
    }

    [Fact]
    public void PlayStartsANewGameBehindTheLoadingScreen()
    {
        LoadMenu();
        Host.Click("btn_Play");
        Assert.True(Shown("Loading"));
        Host.Wait(2.5f);
        // The loading screen appears at once, and 2.5 s later its fill bar is past half, so it
        // fills over time.
        Assert.True(Get<UnityEngine.UI.Image>("img_FillBar").fillAmount > 0.5f);
        Host.Wait(2.5f);
        // After 5 s in total, the Sniperman scene is active and the game type is saved as NewGame.
        Assert.Equal("Sniperman", Scene);
        Assert.Equal("NewGame", PlayerPrefs.GetString(GameConfiguration.gameTypeKey));
    }

    [Fact]
    public void PlayOffersTheSaveGameOrANewGame()
    {
        Load("Sniperman");
        // Loads the game scene only to create a save in slot 1, and sets heliMission so the test
        // can later see that New Game clears it.
        SaveSystem.SaveToSlot(1);
        PlayerPrefs.SetInt(GameConfiguration.heliMission, 1);
        LoadMenu();
        Host.Click("btn_Play");
        Assert.Equal("Load Save Game", Label("Button1"));
        // With a save present, Button1 becomes Load Save Game, and it loads the game scene with
        // the game type LoadGame.
        Host.Click("Button1");
        Host.Wait(5.1f);
        Assert.Equal("Sniperman", Scene);
        Assert.Equal("LoadGame", PlayerPrefs.GetString(GameConfiguration.gameTypeKey));
        LoadMenu();
        Host.Click("btn_Play");
        Assert.Equal("New Game", Label("Button2"));
        Host.Click("Button2");
        // New Game deletes the save in slot 1 and the heliMission key before it starts.
        Assert.False(SaveSystem.HasSavedGameInSlot(1) || PlayerPrefs.HasKey(GameConfiguration.heliMission));
        Assert.Equal("NewGame", PlayerPrefs.GetString(GameConfiguration.gameTypeKey));
    }

    [Fact]
    public void UnlockAllGrantsEverythingOnlyWhenPaid()
    {
        LoadMenu();
        Host.Click("btn_UnlockAll");
        Assert.True(Shown("popup_UnockALl"));
        Assert.Equal("Buy For $ 9.99", Label("btn_BuyUnlockAll"));
        Host.Click("btn_BuyUnlockAll");
        Assert.Contains("PurchaseProduct: unlock_all unpaid", output.ToString());
        // No item, cash or unlock flag is granted while unpaid; the test checks this by their sum
        // staying 0, and the Unlock All button stays visible.
        Assert.Equal(0, Cash + Key("unlock_all") + Key("Deagle") + Key("CombatHelmet"));
        Assert.True(Shown("btn_UnlockAll"));
        // With the store paid, the same two clicks complete the purchase, and the rewards are
        // checked 0.6 s later.
        IntegrationManager.Instance.storePaid = true;
        Host.Click("btn_UnlockAll");
        Host.Click("btn_BuyUnlockAll");
        Host.Wait(0.6f);
        // A paid Unlock All also removes ads and sets cash to 10000 and gold to 300. Each of the
        // seven listed items is then unlocked, the button is hidden and a Congratulations popup is
        // shown.
        Assert.Equal((1, 1, 10000, 300), (Key("unlock_all"), Key("remove_ads"), Cash, Gold));
        foreach (string item in new[] { "Deagle", "AK47", "M4A1", "SVD", "AWM", "CombatHelmet", "TacticalHelmet" }) Assert.Equal(1, Key(item));
        Assert.False(Shown("btn_UnlockAll"));
        Assert.Equal("Congratulations", TextOf("Title"));
    }
}
