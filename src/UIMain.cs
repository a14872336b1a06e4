/*
 * Main-menu controller: Awake wires each serialized button to a handler, and most handlers play
 * the button sound and then either switch screens through UIManager or raise a confirmation popup
 * whose button actions close it again via OnNo. Play checks save slot 1 and either restores it or
 * starts a new game; both paths run through a coroutine that shows the loading screen and waits
 * five seconds before loading. The unlock-all flow shows its own panel with a localized price and
 * requests the purchase. On success it grants flags and currency and refreshes other menus found
 * in the scene. Start hides the unlock button once it has been bought and sends first-time players
 * to the daily bonus screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PixelCrushers;
using System.Diagnostics;

public class UIMain : MonoBehaviour
{
    #region VARIABLES

    /// <summary>
    /// Assigned in the Inspector; Awake subscribes each one to exactly one handler, in this order,
    /// so every field must be set before the scene starts.
    /// </summary>
    [SerializeField] Button btn_NoAds, btn_PrivacyPolicy, btn_MoreGames, btn_RateUs, btn_Setting, btn_DailyBonus, btn_FreeCash, btn_Exit, btn_Arsenal, btn_Play, btn_UnlockAll, btn_BuyUnlockAll;
    [SerializeField] UIChestBoxScreen chestScreen;
    [SerializeField] string link_PrivacyPolicy;
    [SerializeField] string link_MoreGames;
    /// <summary>
    /// Panel of its own, separate from the shared UIManager popup; OnUnlockAll shows it and
    /// OnBuyUnLockAll hides it.
    /// </summary>
    [SerializeField] GameObject popup_UnockALl;
    /// <summary>
    /// Resolved in Awake as the first Text under the buy button, inactive children included, so it
    /// is found even while the unlock panel starts hidden.
    /// </summary>
    Text txt_unlockAllPrice;

    #endregion

    #region INITIALIZATION

    private void Awake()
    {
        txt_unlockAllPrice = btn_BuyUnlockAll.gameObject.transform.GetComponentInChildren<Text>(true);
        btn_NoAds.onClick.AddListener(OnNoAds);
        btn_PrivacyPolicy.onClick.AddListener(OnPrivacyPolicy);
        btn_MoreGames.onClick.AddListener(OnMoreGame);
        btn_RateUs.onClick.AddListener(OnRateUs);
        btn_Setting.onClick.AddListener(OnSetting);
        btn_DailyBonus.onClick.AddListener(OnDailyBonus);
        btn_FreeCash.onClick.AddListener(OnFreeCash);
        btn_Exit.onClick.AddListener(OnExit);
        btn_Arsenal.onClick.AddListener(OnArsenal);
        btn_Play.onClick.AddListener(OnPlay);
        btn_UnlockAll.onClick.AddListener(OnUnlockAll);
        btn_BuyUnlockAll.onClick.AddListener(OnBuyUnLockAll);
    }

    #endregion

    #region POPUP OPTIONS

    /// <summary>
    /// Shared close action used as the button handler of most popups here: it fades the backdrop
    /// out and dismisses the popup through UIManager.
    /// </summary>
    private void OnNo()
    {
        GameConfiguration.PlayButtonSound();
        UIManager.Instance.DismissPopup();
    }

    private void OnNoAds()
    {
        GameConfiguration.PlayButtonSound();
        // "Yes" sends the purchase request and closes the popup at once, without waiting for the
        // purchase result.
        UIManager.Instance.ShowPopup(PopupInEffects.Top, UIPopupType.TwoButtonPopup, "Remove Ads", "Do you want to purchase remove ads feature?",new KeyValuePair<string, System.Action>("Yes", () => 
        {
            IntegrationManager.Instance.RemoveAds(); OnNo();
        }), new KeyValuePair<string, System.Action>("No", OnNo));
    }

    private void OnPrivacyPolicy()
    {
        GameConfiguration.PlayButtonSound();
        UIManager.Instance.ShowPopup(PopupInEffects.Top, UIPopupType.TwoButtonPopup, "Confirmation", "Do you want to review our privacy policy?", new KeyValuePair<string, System.Action>("Yes", () =>
        {
            Application.OpenURL(link_PrivacyPolicy);
            OnNo();
        }), new KeyValuePair<string, System.Action>("No", OnNo));
    }

    private void OnMoreGame()
    {
        GameConfiguration.PlayButtonSound();
        // Unlike the other popups here, the "No" choice also logs an analytics event before
        // closing.
        UIManager.Instance.ShowPopup(PopupInEffects.Bottom, UIPopupType.TwoButtonPopup, "Confirmation", "Do you want to play more games from our store?", new KeyValuePair<string, System.Action>("Yes", () =>
        {
            Application.OpenURL(link_MoreGames);
            OnNo();
        }), new KeyValuePair<string, System.Action>("No", () => { OnNo(); IntegrationManager.Instance.GameEvent(EventName.Logo_Exit, 0); }));
    }

    private void OnRateUs()
    {
        GameConfiguration.PlayButtonSound();
        // The store page is built from Application.identifier, so it follows whatever bundle id
        // the build uses.
        UIManager.Instance.ShowPopup(PopupInEffects.Right, UIPopupType.TwoButtonPopup, "Feed Back", "Please take a moment to rate " + Application.productName + " game?", new KeyValuePair<string, System.Action>("Yes", () =>
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
            OnNo();
        }), new KeyValuePair<string, System.Action>("No", OnNo));
    }

    private void OnSetting()
    {
        GameConfiguration.PlayButtonSound();
        UIManager.Instance.GoToScreen(UIScreenType.Settings);
        IntegrationManager.Instance.GameEvent(EventName.Setting_Click, 0);
    }

    private void OnDailyBonus()
    {
        GameConfiguration.PlayButtonSound();
        UIManager.Instance.GoToScreen(UIScreenType.DailyBonus);
    }

    private void OnFreeCash()
    {
        GameConfiguration.PlayButtonSound();
        // The popup depends on whether a rewarded video is ready right now: a confirmation when it
        // is, an OK-only notice otherwise.
        if (IntegrationManager.Instance.HasRewardedVideo())
        {
            UIManager.Instance.ShowPopup(PopupInEffects.Left, UIPopupType.TwoButtonPopup, "Confirmation", "Would you like to watch AD to get free cash?", new KeyValuePair<string, System.Action>("Yes", () =>
            {
                // The popup closes immediately; FreeCashCallBack runs later, and only if the ad
                // service invokes it.
                IntegrationManager.Instance.ShowRewardedVideo(FreeCashCallBack); OnNo();
            }), new KeyValuePair<string, System.Action>("No", OnNo));
        }
        else
        {
            UIManager.Instance.ShowPopup(PopupInEffects.Left, UIPopupType.OneButtonPopup, "Sorry", "AD is not available! \nPlease check your internet connection.", new KeyValuePair<string, System.Action>("OK", OnNo));
        }
    }

    /// <summary>
    /// Passes 100 to the cash key and then re-runs the top bar's Init so the shown amount matches
    /// the stored one; a UITopBar must exist in the scene.
    /// </summary>
    private void FreeCashCallBack()
    {
        GameConfiguration.SetVariableIntegerGameKeyValue(GameConfiguration.gameCashKey, 100);
        FindObjectOfType<UITopBar>().Init();

    }

    private void OnExit()
    {
        GameConfiguration.PlayButtonSound();
        IntegrationManager.Instance.GameEvent(EventName.Exit_Game, 0);
        UIManager.Instance.ShowPopup(PopupInEffects.Left, UIPopupType.TwoButtonPopup, "Confirmation", "Do you want to exit from game?",new KeyValuePair<string, System.Action>("Yes", () =>
        {
            Process.GetCurrentProcess().Kill(); OnNo();
        }), new KeyValuePair<string, System.Action>("No", OnNo));
    }

    private void OnArsenal()
    {
        GameConfiguration.PlayButtonSound();
        // Pressing Arsenal while already on it would reset the weapon store to category 0; this
        // check skips both the reset and the screen switch.
        if (!UIManager.Instance.GetActiveScreenType().Equals(UIScreenType.Arsenal))
        {
            FindObjectOfType<WeaponStoreManager>().GotoCategory(0);
            UIManager.Instance.GoToScreen(UIScreenType.Arsenal);
        }
    }

    private void OnPlay()
    {
        GameConfiguration.PlayButtonSound();
        // Only slot 1 is checked; choosing New Game deletes that slot before loading.
        if (SaveSystem.HasSavedGameInSlot(1))
        {
            UIManager.Instance.ShowPopup(PopupInEffects.Top, UIPopupType.TwoButtonPopup, "Message", "Do you want play from your save game or new game ?", new KeyValuePair<string, System.Action>("Load Save Game", OnLoadSaveGame), new KeyValuePair<string, System.Action>("New Game", OnNewGameDeleteSaveData));
        }
        else
        {
            OnNewGame();
        }
    }

    private void OnLoadSaveGame()
    {
        GameConfiguration.SetStringGameKeyValue(GameConfiguration.gameTypeKey, "LoadGame");
        StartCoroutine(WaitBeforeLoadScene(true));
    }

    private void OnNewGame()
    {
        GameConfiguration.SetStringGameKeyValue(GameConfiguration.gameTypeKey, "NewGame");
        StartCoroutine(WaitBeforeLoadScene(false));
    }

    /// <summary>
    /// Clears save slot 1 and the heliMission key before starting, so the next OnPlay finds no save
    /// and goes straight to OnNewGame.
    /// </summary>
    private void OnNewGameDeleteSaveData()
    {
        SaveSystem.DeleteSavedGameInSlot(1);
        PlayerPrefs.DeleteKey(GameConfiguration.heliMission);
        PlayerPrefs.DeleteKey(GameConfiguration.heliMission);
        GameConfiguration.SetStringGameKeyValue(GameConfiguration.gameTypeKey, "NewGame");
        StartCoroutine(WaitBeforeLoadScene(false));
    }

    /// <summary>
    /// val true restores slot 1 through SaveSystem, false loads the Sniperman scene fresh. The
    /// popup is dismissed and the loading screen shown before the five-second wait, which counts
    /// scaled time.
    /// </summary>
    IEnumerator WaitBeforeLoadScene(bool val)
    {
        UIManager.Instance.DismissPopup();
        UIManager.Instance.GoToScreen(UIScreenType.Loading); FindObjectOfType <UILoading>().InitLoading(); IntegrationManager.Instance.GameEvent(EventName.Logo_Play, 0);

        yield return new WaitForSeconds(5);
        if (val)
        {
            SaveSystem.LoadFromSlot(1);
        }
        else
        {
            SceneManager.LoadScene("Sniperman");
        }
    }

    #endregion

    #region APPLICATION

    void Start()
    {
        // Runs before the first-time check so a bought unlock-all button is already hidden when
        // the menu appears.
        InitUnlockAllStatus();
        // When the stored value is 0 it is set to 1 before the daily bonus screen opens, so later
        // starts skip this branch.
        if (GameConfiguration.GetIntegerGameKeyValue("FirstTimeDailyBonus").Equals(0))
        {
            GameConfiguration.SetIntegerGameKeyValue("FirstTimeDailyBonus", 1);
            UIManager.Instance.GoToScreen(UIScreenType.DailyBonus);
        }
    }

    #endregion

    #region SILVER CHEST BOX

    /// <summary>
    /// Both chest methods pass only the chest type; UIChestBoxScreen does the rest.
    /// </summary>
    public void OpenSilverChestBox()
    {
        chestScreen.InitChestScreen(ChestType.Silver);
    }

    #endregion

    #region GOLDEN CHEST BOX

    public void OpenGoldenChestBox()
    {
        chestScreen.InitChestScreen(ChestType.Golden);
    }

    #endregion

    #region UNLOCK ALL

    private void OnUnlockAll()
    {
        GameConfiguration.PlayButtonSound();
        // Fades the backdrop in over 0.1 seconds; OnBuyUnLockAll clears it with zero duration.
        UIManager.Instance.fade.SetAlpha(1, 0.1f);
        // A price of "0" leaves the label as it was; any other value, such as "$1.99", gives the
        // label "Buy For $1.99".
        if (!IntegrationManager.Instance.GetLocalizedPrice("unlock_all").Equals("0"))
        {
            txt_unlockAllPrice.text = "Buy For " + IntegrationManager.Instance.GetLocalizedPrice("unlock_all");
        }
        popup_UnockALl.SetActive(true);
    }

    /// <summary>
    /// Only the "unlock_all" id grants anything: it sets unlock_all and remove_ads to 1, passes
    /// 10000 cash and 300 gold, and asks customization and the weapon store to unlock. Each
    /// FindObjectOfType target must exist in the scene.
    /// </summary>
    private void PurchaseCallBack(string str)
    {
        if (str.Equals("unlock_all"))
        {
            GameConfiguration.SetIntegerGameKeyValue("unlock_all", 1); GameConfiguration.SetIntegerGameKeyValue("remove_ads", 1);
            GameConfiguration.SetVariableIntegerGameKeyValue(GameConfiguration.gameCashKey, 10000);
            GameConfiguration.SetVariableIntegerGameKeyValue(GameConfiguration.gameGoldKey, 300);
            FindObjectOfType<UICharacterCustomization>().PurchasedCallBack();
            FindObjectOfType<WeaponStoreManager>().UnlockAllWeapons();
            InitUnlockAllStatus();
            FindObjectOfType<UITopBar>().Init();
            // Invoke calls by method name, so renaming DelayUA also needs this string changed; the
            // half-second delay runs after the refreshes above.
            Invoke("DelayUA", 0.5f);
        }
    }

    private void DelayUA()
    {
        UIManager.Instance.ShowPopup(PopupInEffects.Top, UIPopupType.OneButtonPopup, "Congratulations", "You have successfully purchased Unlock All pack.", new KeyValuePair<string, System.Action>("OK", OnNo));
    }

    private void InitUnlockAllStatus()
    {
        // Only hides the button; while unpurchased, its active state in the scene decides whether
        // it shows.
        if (GameConfiguration.GetIntegerGameKeyValue("unlock_all").Equals(1))
        {
            btn_UnlockAll.gameObject.SetActive(false);
        }
    }

    private void OnBuyUnLockAll()
    {
        GameConfiguration.PlayButtonSound();
        // The panel and fade are cleared right after the request, before any result;
        // PurchaseCallBack runs only if the integration invokes this lambda.
        IntegrationManager.Instance.PurchaseProduct("unlock_all", () => { PurchaseCallBack("unlock_all"); });
        UIManager.Instance.fade.SetAlpha(0, 0);
        popup_UnockALl.SetActive(false);
    }

    #endregion
}
