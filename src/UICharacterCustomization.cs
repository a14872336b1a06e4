/*
 * Builds the helmet customization screen and tracks which helmets are owned, using integer game
 * keys set to 1 as the ownership flag. Start first creates showcases and item views and fills the
 * helmets list. It then counts owned helmets and decides whether the unlock-all button shows, and
 * this order matters because the count and the button check read that list. Buying one item with
 * cash or gold, or the unlock-all purchase callback, writes the ownership key and reruns the count
 * and the button refresh. Leaving the screen passes the selected helmet to UIManager before
 * switching to the main screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UICharacterCustomization : MonoBehaviour {
	[SerializeField]
	CustomizationCategories[] categories;
	[SerializeField]
	GameObject item_CustomizationShowcase;
	[SerializeField]
	GameObject item_Customization;
	[SerializeField]
	Transform pnl_CustomizationShowcase;
	[SerializeField]
	Button btn_Back;
	[SerializeField]
	Button btn_UnlockAll;
	Text txt_UnlockAll;
	/// <summary>
	/// Number of helmets whose item-name key equals 1; it is recomputed by
	/// InitPurchasedhelmetsCount and never incremented directly.
	/// </summary>
	int purchasedHelmetsCount = 0;
    public Sprite spr_Cash;
    public Sprite spr_Gold;
    /// <summary>
    /// Every item view built by InitCharacterCustomization across all qualifying categories; the
    /// ownership count, the unlock-all logic and the reselection redraw all iterate it.
    /// </summary>
    List<CustomizationItem> helmets = new List<CustomizationItem>();

    void Awake()
    {
		txt_UnlockAll = (btn_UnlockAll.transform.GetComponentInChildren<Text>(true) as Text);
        btn_Back.onClick.AddListener(OnBack);
        btn_UnlockAll.onClick.AddListener(OnUnlockAll);
	}
	
	void InitUnlockAllButton()
    {
		// Hidden once the unlock-all key is 1 or every helmet is owned; with an empty helmets
		// list, a count of 0 equals 0, so the button is hidden then too.
		if(GameConfiguration.GetIntegerGameKeyValue("unlock_all_helmets").Equals(1) || purchasedHelmetsCount.Equals(helmets.Count))
        {
			btn_UnlockAll.gameObject.SetActive(false);
		}
        else
        {
			btn_UnlockAll.gameObject.SetActive(true);
		}

		// The label is rewritten only when the store price isn't the string "0"; otherwise the
		// button keeps whatever text it already had.
		if(!IntegrationManager.Instance.GetLocalizedPrice("unlock_all_helmets").Equals("0"))
        {
			txt_UnlockAll.text = "Unlock All Helmets for " + IntegrationManager.Instance.GetLocalizedPrice("unlock_all_helmets");
		}
	}
	
	void OnUnlockAll()
    {
        GameConfiguration.PlayButtonSound();
		// PurchasedCallBack is passed as the completion callback, so ownership changes only when
		// the store calls it.
		IntegrationManager.Instance.PurchaseProduct("unlock_all_helmets", PurchasedCallBack);
	}

	public void PurchasedCallBack()
    {
        // Marks each helmet owned and redraws it with the third argument false, the same redraw
        // ItemSelected performs.
        foreach (var item in helmets)
        {
			GameConfiguration.SetIntegerGameKeyValue(item.itemAttributes.itemName, 1);
			item.Init(item.itemAttributes, this, false);
		}
		GameConfiguration.SetIntegerGameKeyValue("unlock_all_helmets", 1);
		// Recounts before refreshing the button, so the button check sees every helmet as owned.
		InitPurchasedhelmetsCount();
		InitUnlockAllButton();
	}
	
	void InitPurchasedhelmetsCount()
    {
		int purchasedItemsCount = 0;
		foreach (var item in helmets)
		{
			if(GameConfiguration.GetIntegerGameKeyValue(item.itemAttributes.itemName).Equals(1)) 
            {
				++purchasedItemsCount;
			}
		}
		// Replaces the total rather than adding to it, so repeated calls give the same count.
		purchasedHelmetsCount = purchasedItemsCount;
	}
	
	void Start()
    {
        InitCharacterCustomization();
		InitPurchasedhelmetsCount();
		InitUnlockAllButton();
    }
    void InitCharacterCustomization()
    {
        for (int catIndex = 0; catIndex < categories.Length; ++catIndex)
        {

            // Categories with haveSubCategories false or with no items get no showcase and add
            // nothing to helmets.
            if (categories[catIndex].haveSubCategories == true)
            {

                if (!categories[catIndex].items.Length.Equals(0))
                {
                    GameObject customizationShowcase = Instantiate(item_CustomizationShowcase) as GameObject;
                    customizationShowcase.name = categories[catIndex].name;
                    customizationShowcase.transform.SetParent(pnl_CustomizationShowcase, false);
                    // Items are parented to the ScrollRect's content transform so they scroll
                    // inside their showcase.
                    Transform customizationContentParent = (customizationShowcase.GetComponent<ScrollRect>().content.transform as Transform);
                    for (int itemIndex = 0; itemIndex < categories[catIndex].items.Length; ++itemIndex)
                    {
                        
                        GameObject item = Instantiate<GameObject>(item_Customization);
                        item.transform.SetParent(customizationContentParent, false);
                        CustomizationItem customizationItem = item.GetComponent<CustomizationItem>();
						// Every item from every qualifying category is added to helmets, whichever
						// category it came from.
						helmets.Add(customizationItem);
                        // Setting a component's name renames its GameObject, here to the item's
                        // name.
                        customizationItem.name = categories[catIndex].items[itemIndex].itemName;
                        customizationItem.Init(categories[catIndex].items[itemIndex], this, true);
                    }

                }

            }

        }
    }

    void OnBack()
    {
        GameConfiguration.PlayButtonSound();
		// With no helmets owned, helmet index 0 is applied with true; otherwise the index stored
		// under gameSelectedHelmet is applied with false.
		if(purchasedHelmetsCount.Equals(0))
        {
			UIManager.Instance.SetCharacterHelmet(0, true);
		}
        else
        {
			UIManager.Instance.SetCharacterHelmet(GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameSelectedHelmet), false);
		}
        UIManager.Instance.GoToScreen(UIScreenType.Main);
    }

    //Customization State
    public void BuyItem(CustomizationItem item)
    {
        // An item whose purchase type is neither Cash nor Gold falls through both branches and
        // nothing happens.
        int balanceValue = 0;
        int priceValue = 0;

        if (item.itemAttributes.purchaseType.Equals(PurchaseType.Cash))
        {
            balanceValue = GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameCashKey);
            priceValue = item.itemAttributes.itemPrice;

            // A price equal to the balance is allowed: price 300 with balance 300 buys, while
            // balance 299 shows the cash popup.
            if (priceValue <= balanceValue)
            {
                // The currency key is changed by the negated price, through the same call
                // OnCollectReward uses with a positive amount.
                GameConfiguration.SetVariableIntegerGameKeyValue(GameConfiguration.gameCashKey, -priceValue);
                GameConfiguration.SetIntegerGameKeyValue(item.itemAttributes.itemName, 1);
                // Refreshes the top bar so the shown balance matches the stored one.
                FindObjectOfType<UITopBar>().Init();
                item.OnSelectItem();
				InitPurchasedhelmetsCount();
				InitUnlockAllButton();
            }
            else
            {
                ShowMessagePopup("cash");
            }
        }
        else if (item.itemAttributes.purchaseType.Equals(PurchaseType.Gold))
        {
            balanceValue = GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameGoldKey);
            priceValue = item.itemAttributes.itemPrice;

            if (priceValue <= balanceValue)
            {
                GameConfiguration.SetVariableIntegerGameKeyValue(GameConfiguration.gameGoldKey, -priceValue);
                GameConfiguration.SetIntegerGameKeyValue(item.itemAttributes.itemName, 1);
                FindObjectOfType<UITopBar>().Init();
                item.OnSelectItem();
				InitPurchasedhelmetsCount();
				InitUnlockAllButton();
            }
            else
            {
                ShowMessagePopup("gold");
            }
        }
    }

    void ShowMessagePopup(string str)
    {
        // The currency word is inserted into the message, and the single OK button plays the click
        // sound and dismisses the popup.
        UIManager.Instance.ShowPopup
        (
                PopupInEffects.Bottom,
                UIPopupType.OneButtonPopup,
                "Message",
                "You don't have enough " + str + " to buy this item.",
                new KeyValuePair<string, Action>("OK",
                delegate
                {
                    GameConfiguration.PlayButtonSound();
                    UIManager.Instance.DismissPopup();
                })
        );
    }
	
	public void ItemSelected()
    {
		// Redraws every helmet from its attributes with false, as PurchasedCallBack does after
		// unlocking.
		foreach (var item in helmets)
		{
			item.Init(item.itemAttributes, this, false);
		}
	}
}
