/*
 * Runs the chest reward screen. InitChestScreen shows a silver or golden chest, tapping opens it
 * and rolls a random cash or gold reward, and collecting adds that reward to the stored balance
 * and hides everything again. Visibility comes from toggling Image components and button
 * GameObjects, and both Start and every new chest rely on ResetScreen to return them all to
 * hidden. The reward rolled when the box opens is held in giftReward until it is collected.
 * Pressing S or G opens a silver or golden chest directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIChestBoxScreen : MonoBehaviour {
    [SerializeField]
    Sprite spr_Cash;
    [SerializeField]
    Sprite spr_Gold;
    [SerializeField]
    Sprite spr_CashBg;
    [SerializeField]
    Sprite spr_GoldBg;
    [SerializeField]
    GameObject chestBox;
    Image img_ChestBox;
    [SerializeField]
    Image img_gift;
    [SerializeField]
    Image img_Ribbon;
    [SerializeField]
    Image img_Tittle;
    [SerializeField]
    Image img_StarBurst;
    [SerializeField]
    Image img_BgCount;
    [SerializeField]
    Text txt_RewardCount;
    [SerializeField]
    Button btn_TapToOpenBox;
    [SerializeField]
    Button btn_CollectReward;
    /// <summary>
    /// Key is a currency game key and Value the amount; ("empty", 0) means no reward has been
    /// rolled.
    /// </summary>
    KeyValuePair<string, int> giftReward;
    Animator animatorBox;
    bool isOpened = false;
    ChestType currentChestType = ChestType.None;
    [SerializeField]
    RuntimeAnimatorController anim_Silver;
    [SerializeField]
    RuntimeAnimatorController anim_Golden;
    [SerializeField]
    Sprite spr_GoldenChest;
    [SerializeField]
    Sprite spr_SilverChest;
    [SerializeField]
    Sprite spr_GoldenChestTittle;
    [SerializeField]
    Sprite spr_SilverChestTittle;

    void Awake()
    {
        // Cached here because ResetScreen, called from Start, uses both the image and the
        // animator.
        img_ChestBox = chestBox.GetComponent<Image>();
        animatorBox = chestBox.GetComponent<Animator>();
        btn_TapToOpenBox.onClick.AddListener(OnOpenBox);
        btn_CollectReward.onClick.AddListener(OnCollectReward);
    }

    void Start () {
        ResetScreen();
	}
    /// <summary>
    /// Not Unity's OnEnable; InitChestScreen starts it by name through Invoke, so renaming it
    /// breaks that call.
    /// </summary>
    void Enable()
    {
        animatorBox.enabled = true;
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            InitChestScreen(ChestType.Silver);
        }
        else if (Input.GetKeyDown(KeyCode.G))
        {
            InitChestScreen(ChestType.Golden);
        }
    }
    public void InitChestScreen(ChestType chest)
    {
        ResetScreen();
        currentChestType = chest;
        if (currentChestType.Equals(ChestType.Silver))
        {
            SetScreenAccordingSilverChest();
        }
        else if (currentChestType.Equals(ChestType.Golden))
        {
            SetScreenAccordingGoldenChest();
        }
        GetComponent<Image>().enabled = true;
        img_Ribbon.enabled = true;
        img_Tittle.enabled = true;
        // Enabling this controller runs its OnEnable, which snaps the chest to its start position
        // and slides it in; ResetScreen disabled it, so the slide replays for every chest.
        chestBox.GetComponent<UIElementAnimationController>().enabled = true;
        img_ChestBox.enabled = true;
        // The animator stays off for one second, so the chest's animation starts only after that
        // delay.
        Invoke("Enable", 1f);
        btn_TapToOpenBox.gameObject.SetActive(true);
    }
    void OnOpenBox()
    {
        // Hiding the tap button first stops a second tap from starting another roll.
        btn_TapToOpenBox.gameObject.SetActive(false);
        StartCoroutine(WaitBeforeGiveTimeBasedReward());

    }

    void OnCollectReward()
    {
        GameConfiguration.SetVariableIntegerGameKeyValue(giftReward.Key, giftReward.Value);
        FindObjectOfType<UITopBar>().Init();
        IntegrationManager.Instance.GameEvent(EventName.RewardCollected, 0);
        ResetScreen();
    }
    IEnumerator WaitBeforeGiveTimeBasedReward()
    {
        isOpened = true;
        // The reward is rolled before any animation, so it is fixed for this opening.
        giftReward = GetRandomGift(currentChestType);
        animatorBox.SetTrigger("Open");
        // Waits of 0.2, 0.3 and 0.1 seconds stage the starburst, then the gift icon, then the
        // count, about 0.6 seconds in all.
        yield return new WaitForSeconds(0.2f);
        img_StarBurst.enabled = true;
        yield return new WaitForSeconds(0.3f);
        if (giftReward.Key.Equals(GameConfiguration.gameCashKey))
        {
            img_gift.sprite = spr_Cash;
            img_BgCount.sprite = spr_CashBg;
        }
        else if (giftReward.Key.Equals(GameConfiguration.gameGoldKey))
        {
            img_gift.sprite = spr_Gold;
            img_BgCount.sprite = spr_GoldBg;
        }
        img_gift.enabled = true;
        img_BgCount.enabled = true;
        img_gift.GetComponent<UIElementAnimationController>().enabled = true;
        yield return new WaitForSeconds(0.1f);
        // The top bar's UpdateValue gets 0, the reward amount and this text field; the collect
        // button appears only after this call.
        FindObjectOfType<UITopBar>().UpdateValue(0, giftReward.Value, txt_RewardCount);
        btn_CollectReward.gameObject.SetActive(true);
        txt_RewardCount.enabled = true;
    }
    KeyValuePair<string, int> GetRandomGift(ChestType chest)
    {
        // A chest type other than Silver or Golden keeps this ("empty", 0) result.
        string key = "empty";
        int value = 0;
        if (chest.Equals(ChestType.Silver))
        {
            // Random.Range with integers excludes the maximum, so temp runs from 0 to 7 and values
            // below 6 give cash: 6 chances in 8, or 75%.
            int temp = Random.Range(0, 8);
            if (temp < 6)
            {
                key = GameConfiguration.gameCashKey;
                // Silver cash is 100 to 199, and silver gold is 5 to 12.
                value = Random.Range(100, 200);
            }
            else
            {
                key = GameConfiguration.gameGoldKey;
                value = Random.Range(5, 13);
            }
        }
        else if (chest.Equals(ChestType.Golden))
        {
            int temp = Random.Range(0, 8);
            if (temp < 6)
            {
                key = GameConfiguration.gameCashKey;
                // Golden cash is 3000 to 4999, and golden gold is 50 to 99.
                value = Random.Range(3000, 5000);
            }
            else
            {
                key = GameConfiguration.gameGoldKey;
                value = Random.Range(50, 100);
            }
        }
        KeyValuePair<string, int> giftReward = new KeyValuePair<string, int>(key, value);
        return giftReward;
    }

    void ResetScreen()
    {
        // Disabling the animator and both animation controllers lets the next enable start them
        // over from the beginning.
        animatorBox.enabled = false;
        img_ChestBox.GetComponent<UIElementAnimationController>().enabled = false;
        GetComponent<Image>().enabled = false;
        img_Ribbon.enabled = false;
        isOpened = false;
        currentChestType = ChestType.None;
        img_ChestBox.enabled = false;
        img_gift.enabled = false;
        img_gift.GetComponent<UIElementAnimationController>().enabled = false;
        img_Tittle.enabled = false;
        img_StarBurst.enabled = false;
        img_BgCount.enabled = false;
        txt_RewardCount.enabled = false;
        btn_TapToOpenBox.gameObject.SetActive(false);
        btn_CollectReward.gameObject.SetActive(false);
        giftReward = new KeyValuePair<string, int>("empty", 0);
    }
    void SetScreenAccordingSilverChest()
    {
        img_Tittle.sprite = spr_SilverChestTittle;
        animatorBox.runtimeAnimatorController = anim_Silver;
        img_ChestBox.sprite = spr_SilverChest;
    }
    void SetScreenAccordingGoldenChest()
    {
        img_Tittle.sprite = spr_GoldenChestTittle;
        animatorBox.runtimeAnimatorController = anim_Golden;
        img_ChestBox.sprite = spr_GoldenChest;
    }
}
