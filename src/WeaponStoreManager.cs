/*
 * Builds a weapon store screen: Start instantiates one tab per configured category and, for
 * categories that have weapons, a scrolling showcase of WeaponItem entries. Switching category
 * dims the other tabs, shows only the matching showcase, makes its first weapon current and
 * refreshes the unlock-all button. Ownership is an integer game key per weapon name, set to 1 by
 * cash, gold or in-app purchase, after which items are re-initialized and the weapon is selected.
 * currentWeapon, currentWeaponAttributes and currentCategory are shared by the select, buy and
 * unlock paths, so InitWeaponStore must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class WeaponStoreManager : MonoBehaviour
    {
        public Sprite spr_Cash;
        public Sprite spr_Gold;

        /// <summary>
        /// Tabs are built in this order. UnlockAllWeapons and PurchaseCallBack look up showcases by
        /// a category's position in this array.
        /// </summary>
        [SerializeField]
        private WeaponCategory[] weaponCategories;

        /// <summary>
        /// Every tab gets this background when it is created; the selected tab is then marked by
        /// canvas alpha.
        /// </summary>
        [SerializeField]
        private Sprite spr_unSelectedCategoryBG;

        [SerializeField]
        private Sprite spr_selectedCategoryBG;

        /// <summary>
        /// Instantiated once per category and must carry a CategoryItem.
        /// </summary>
        [SerializeField]
        private GameObject item_WeaponCategory;

        /// <summary>
        /// Instantiated per non-empty category and needs a ScrollRect whose item container is child
        /// 0 of child 0.
        /// </summary>
        [SerializeField]
        private GameObject item_WeaponShowcase;

        /// <summary>
        /// Instantiated once per weapon and must carry a WeaponItem.
        /// </summary>
        [SerializeField]
        private GameObject item_Weapon;

        [SerializeField]
        private Transform pnl_WeaponCategory;

        [SerializeField]
        private Transform pnl_WeaponShowcase;

        [SerializeField]
        private Button btn_Back;

        /// <summary>
        /// Hidden once every weapon in the current category is owned or free.
        /// </summary>
        [SerializeField]
        private Button btn_Unlock;

        //// Weapon Upgrade Panel
        private GameObject pnl_UpgradePrice;

        // Showcase Weapon
        private WeaponItem currentWeapon;

        /// <summary>
        /// Cached by InitWeapon from currentWeapon; SelectWeapon and the purchase methods read it.
        /// </summary>
        private WeaponAttributes currentWeaponAttributes;

        /// <summary>
        /// Set on every category switch; it decides the unlock-all label, product id and owned
        /// count.
        /// </summary>
        private WeaponCategory currentCategory;

        /// <summary>
        /// Label of btn_Unlock, found in Awake even if inactive.
        /// </summary>
        private Text txt_UnlockAll;

        /// <summary>
        /// Owned-or-free weapons in currentCategory, compared with its weapon count to show or hide
        /// btn_Unlock.
        /// </summary>
        private int count_PurchaseCategoryWeapons = 0;
        /// <summary>
        /// Both buttons must be assigned in the inspector, since Awake dereferences them before the
        /// store is built.
        /// </summary>
        private void Awake()
        {
            this.txt_UnlockAll = this.btn_Unlock.GetComponentInChildren<Text>(true);
            this.btn_Unlock.onClick.AddListener(OnUnLock);
            this.btn_Back.onClick.AddListener(OnBack);
        }

        private void OnBack()
        {
            GameConfiguration.PlayButtonSound();
            UIManager.Instance.GoToScreen(UIScreenType.Main);
        }
        #region Buy/Select

        /// <summary>
        /// If the weapon is free, or its key is 1, it is stored as the selected weapon; otherwise a
        /// purchase starts. The saved value is weaponIndex itself, while the preview below uses
        /// weaponIndex minus 1.
        /// </summary>
        public void SelectWeapon()
        {
            //The weapon is purchaseable.
            if (currentWeaponAttributes.isWeaponPurchaseable)
            {
                //The weapon is purchased by the player.
                if (GameConfiguration.GetIntegerGameKeyValue(currentWeaponAttributes.weaponName).Equals(1))
                {
                    //Select the weapon.
                    GameConfiguration.SetIntegerGameKeyValue(GameConfiguration.gameSelectedWeapon, currentWeaponAttributes.weaponIndex);

                    //Initializes the select or buy button on each weapon.
                    InitCategoryWeaponSelectButton();
                }
                //The player doesn't have this weapon.
                else
                {
                    //Buy the weapon with its pricing type.
                    BuyWeapon();
                }
            }
            //The weapon is not purchaseable.
            else
            {
                //Select the weapon.
                GameConfiguration.SetIntegerGameKeyValue(GameConfiguration.gameSelectedWeapon, currentWeaponAttributes.weaponIndex);

                //Initializes the select or buy button on each weapon.
                InitCategoryWeaponSelectButton();
            }

            // Runs even when a purchase was only started or refused. Example: weaponIndex 3
            // previews gun 2.
            UIManager.Instance.SetCharacterGun(currentWeaponAttributes.weaponIndex - 1);
        }

        /// <summary>
        /// Re-runs Init on every item in every showcase so each one redraws its select or buy state
        /// after the selected weapon changes.
        /// </summary>
        private void InitCategoryWeaponSelectButton()
        {
            foreach(ScrollRect weaponShowcase in ref_WeaponShowcases)
            {
                Transform container = weaponShowcase.transform.GetChild(0).GetChild(0);

                foreach(Transform child in container.transform)
                {
                    WeaponItem weaponItem = child.GetComponent<WeaponItem>();
                    weaponItem.Init(weaponItem.category, weaponItem.weaponAttributes, this);
                }
            }
        }

        /// <summary>
        /// Chooses the payment path from the weapon's purchase type; a type not listed here does
        /// nothing.
        /// </summary>
        public void BuyWeapon()
        {
            switch (currentWeaponAttributes.purchasingAttributes.purchaseType)
            {
                case PurchaseType.Cash:
                    {
                        PurchaseWeaponByCash();
                    }
                    break;
                case PurchaseType.Gold:
                    {
                        PurchaseWeaponByGold();
                    }
                    break;
                case PurchaseType.IAP:
                    {
                        DoInApp(currentWeaponAttributes.purchasingAttributes.iAP.itemSKU);
                    }
                    break;
            }
        }

        /// <summary>
        /// Spends cash only when the price is at most the balance, so a price of 500 with 500 cash
        /// succeeds and leaves 0.
        /// </summary>
        private void PurchaseWeaponByCash()
        {
            int playerCash = GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameCashKey);

            int weaponPrice = currentWeaponAttributes.purchasingAttributes.weaponPrice;

            if (weaponPrice <= playerCash)
            {
                // Passes the negated price as an adjustment to the stored cash.
                GameConfiguration.SetVariableIntegerGameKeyValue(GameConfiguration.gameCashKey, -weaponPrice);
                // Ownership must be written before SelectWeapon below, or SelectWeapon would route
                // back into BuyWeapon.
                GameConfiguration.SetIntegerGameKeyValue(currentWeaponAttributes.weaponName, 1);

                currentWeapon.Init(currentWeapon.category, currentWeaponAttributes, this);
                InitWeapon(currentWeapon.weaponCategory, currentWeapon);
                // Refreshes the top bar so the new balance is shown.
                GameObject.FindObjectOfType<UITopBar>().Init();
                // The key is now 1, so this selects the weapon instead of buying it again.
                SelectWeapon();

                InitCountPurchaseCategoryWeapons();
                InitUnlockAllButton();
            }
            else
            {
                UIManager.Instance.ShowPopup(PopupInEffects.Top, UIPopupType.OneButtonPopup, "Message", "You don't have enough cash to buy this weapon.",
                           new KeyValuePair<string, System.Action>("OK", delegate
                           {
                               GameConfiguration.PlayButtonSound();
                               UIManager.Instance.DismissPopup();
                           }));
            }
        }

        /// <summary>
        /// Same flow as the cash purchase, using the gold balance and gold key.
        /// </summary>
        private void PurchaseWeaponByGold()
        {
            int playerGold = GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameGoldKey);
            int weaponPrice = currentWeaponAttributes.purchasingAttributes.weaponPrice;

            if (weaponPrice <= playerGold)
            {
                GameConfiguration.SetVariableIntegerGameKeyValue(GameConfiguration.gameGoldKey, (-weaponPrice));
                GameConfiguration.SetIntegerGameKeyValue(currentWeaponAttributes.weaponName, 1);

                currentWeapon.Init(currentWeapon.category, currentWeaponAttributes, this);
                InitWeapon(currentWeapon.weaponCategory, currentWeapon);
                GameObject.FindObjectOfType<UITopBar>().Init();
                SelectWeapon();

                InitCountPurchaseCategoryWeapons();
                InitUnlockAllButton();
            }
            else
            {
                UIManager.Instance.ShowPopup(PopupInEffects.Top, UIPopupType.OneButtonPopup, "Message", "You don't have enough gold to buy this weapon.",
                           new KeyValuePair<string, System.Action>("OK", delegate
                           {
                               GameConfiguration.PlayButtonSound();
                               UIManager.Instance.DismissPopup();
                           }));
            }
        }

        /// <summary>
        /// Copies currentWeapon into a local before the purchase call, so the delegate grants the
        /// weapon that was current when buying began even if the player has moved on.
        /// </summary>
        private void DoInApp(string sku)
        {
            WeaponItem weapon = currentWeapon;
            IntegrationManager.Instance.PurchaseProduct(sku, delegate
            {
                GameConfiguration.SetIntegerGameKeyValue(weapon.weaponAttributes.weaponName, 1);
                // Makes the bought weapon current again so SelectWeapon, now seeing key 1, selects
                // it.
                InitWeapon(weapon.weaponCategory, weapon);
                SelectWeapon();
                InitCountPurchaseCategoryWeapons();
                InitUnlockAllButton();
            });
        }
        #endregion

        #region Init Store

        /// <summary>
        /// Runs after Awake has wired the buttons.
        /// </summary>
        public void Start()
        {
            InitWeaponStore();
        }

        /// <summary>
        /// One tab per entry of weaponCategories, in the same order.
        /// </summary>
        private List<CategoryItem> ref_WeaponCategories = new List<CategoryItem>();
        /// <summary>
        /// Holds only categories with weapons, so it can be shorter than ref_WeaponCategories.
        /// </summary>
        private List<ScrollRect> ref_WeaponShowcases = new List<ScrollRect>();
        /// <summary>
        /// Needs at least one category, since it ends by switching to ref_WeaponCategories[0].
        /// </summary>
        private void InitWeaponStore()
        {
            foreach (WeaponCategory category in weaponCategories)
            {
                GameObject tmp_Category = (GameObject)Instantiate(item_WeaponCategory);
                CategoryItem categoryItem = tmp_Category.GetComponent<CategoryItem>();
                ref_WeaponCategories.Add(categoryItem);
                categoryItem.InitCategory(spr_unSelectedCategoryBG, category.weaponCategory);
                // Tab clicks go through OnCategory, which plays the button sound before switching.
                categoryItem.onCategory += OnCategory;
                // The false argument keeps the prefab's local layout under the new parent.
                categoryItem.transform.SetParent(pnl_WeaponCategory, false);

                // A category with no weapons still gets a tab but no showcase.
                if (category.weapons.Length > 0)
                {
                    GameObject tmp_WeaponShowcase = (GameObject)Instantiate(item_WeaponShowcase);
                    // Naming the showcase after its category makes it identifiable in the
                    // hierarchy.
                    tmp_WeaponShowcase.name = category.weaponCategory;
                    tmp_WeaponShowcase.transform.SetParent(pnl_WeaponShowcase, false);
                    ref_WeaponShowcases.Add(tmp_WeaponShowcase.GetComponent<ScrollRect>());

                    Transform parent = tmp_WeaponShowcase.GetComponent<ScrollRect>().content.transform;
                    for (int i = 0; i < category.weapons.Length; i++)
                    {
                        GameObject tmp_Weapon = (GameObject)Instantiate(item_Weapon);
                        tmp_Weapon.transform.SetParent(parent, false);
                        WeaponItem weapon = tmp_Weapon.GetComponent<WeaponItem>();
                        weapon.name = category.weapons[i].weaponName;
                        // Passing the store lets each item call back into it.
                        weapon.Init(category, category.weapons[i], this);
                    }
                }
            }
            //Initializes the weapon store with the first category
            SwitchBetweenWeaponCategories(ref_WeaponCategories[0]);
        }

        /// <summary>
        /// Switches by tab position without the click sound; index must be within
        /// ref_WeaponCategories.
        /// </summary>
        public void GotoCategory(int index)
        {
            SwitchBetweenWeaponCategories(ref_WeaponCategories[index]);
        }

        private void OnCategory(CategoryItem cat)
        {
            GameConfiguration.PlayButtonSound();
            SwitchBetweenWeaponCategories(cat);
        }

        /// <summary>
        /// Dims every tab to 0.35 alpha and then raises the chosen one to 1. It shows only the
        /// showcase found by category name and makes that showcase's first weapon current. It then
        /// recomputes the owned count before the unlock button reads it.
        /// </summary>
        private void SwitchBetweenWeaponCategories(CategoryItem cat)
        {
            foreach(CategoryItem category in ref_WeaponCategories)
            {
                category.canvasGroup.alpha = 0.35f;
            }
            cat.canvasGroup.alpha = 1;

            int indexOfCategory = GetIndexOfCategory(cat.GetCategory());

            // The showcase index found above is also used to index weaponCategories.
            currentCategory = weaponCategories[indexOfCategory];

            foreach (ScrollRect showcase in ref_WeaponShowcases)
            {
                showcase.gameObject.SetActive(false);
            }
            ref_WeaponShowcases[indexOfCategory].gameObject.SetActive(true);

            // The first child of the showcase content becomes the default current weapon, which
            // also updates the gun preview.
            InitWeapon(cat.GetCategory(), ref_WeaponShowcases[indexOfCategory].content.GetChild(0).GetComponent<WeaponItem>());


            // The count must be recomputed before InitUnlockAllButton compares it.
            InitCountPurchaseCategoryWeapons();
            InitUnlockAllButton();
        }

        /// <summary>
        /// Compares each showcase's first WeaponItem category, inactive ones included, with the
        /// name. Showcases Pistol, Assault, Sniper and name Sniper give 2; an unmatched name
        /// returns 0.
        /// </summary>
        private int GetIndexOfCategory(string category)
        {
            int indexOfCategory = 0;
            int count = 0;
            foreach (ScrollRect weaponShow in ref_WeaponShowcases)
            {
                string weaponCategory = weaponShow.content.transform.GetComponentInChildren<WeaponItem>(true).weaponCategory;
                if (weaponCategory.Equals(category))
                {
                    indexOfCategory = count;
                    break;
                }
                count++;
            }
            return indexOfCategory;
        }


        #endregion

        /// <summary>
        /// Makes the item current and previews its gun at weaponIndex minus 1 without changing the
        /// saved selection.
        /// </summary>
        public void InitWeapon(string category, WeaponItem weapon)
        {
            currentWeapon = weapon;
            currentWeaponAttributes = weapon.weaponAttributes;

            UIManager.Instance.SetCharacterGun(weapon.weaponAttributes.weaponIndex - 1);
        }



        /// <summary>
        /// Marks every weapon in every category owned and re-initializes its item. Item i is taken
        /// as child i of the showcase container, so item order must match category.weapons.
        /// </summary>
        public void UnlockAllWeapons()
        {
            int category_Index = 0;
            int i = 0;
            foreach (WeaponCategory category in weaponCategories)
            {
                // The child index restarts for each category.
                i = 0;
                foreach (WeaponAttributes weapon in category.weapons)
                {
                    GameConfiguration.SetIntegerGameKeyValue(weapon.weaponName, 1);
                    ref_WeaponShowcases[category_Index].transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<WeaponItem>().Init(category, weapon, this);
                    i++;
                }
                category_Index++;
            }

            InitCountPurchaseCategoryWeapons();
            InitUnlockAllButton();
        }

        /// <summary>
        /// Starts the unlock product purchase for the current category; names other than Pistol,
        /// Assault and Sniper start nothing.
        /// </summary>
        private void OnUnLock()
        { 
            switch (currentCategory.weaponCategory)
            {
                case "Pistol":
                    IntegrationManager.Instance.PurchaseProduct("unlock_all_pistols", delegate
                    {
                        PurchaseCallBack("Pistol");
                    });
                    break;
                case "Assault":
                    IntegrationManager.Instance.PurchaseProduct("unlock_all_assaults", delegate
                    {
                        PurchaseCallBack("Assault");
                    });
                    break;
                case "Sniper":
                    IntegrationManager.Instance.PurchaseProduct("unlock_all_snipers", delegate
                    {
                        PurchaseCallBack("Sniper");
                    });
                    break;
            }
        }

        /// <summary>
        /// category_Index is str's position in weaponCategories. Weapons are granted only while str
        /// is still the current category; the popup and the count and button refresh always run.
        /// </summary>
        private void PurchaseCallBack(string str)
        {
            int category_Index = 0;
            int i = 0;
            foreach (WeaponCategory category in weaponCategories)
            {
                if (str.Equals(category.weaponCategory))
                {
                    break;
                }
                category_Index++;
            }

            // Grants only if the player is still viewing the purchased category.
            if (currentCategory.weaponCategory.Equals(str))
            {
                foreach (WeaponAttributes weapon in currentCategory.weapons)
                {
                    GameConfiguration.SetIntegerGameKeyValue(weapon.weaponName, 1);
                    ref_WeaponShowcases[category_Index].transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<WeaponItem>().Init(currentCategory, weapon, this);
                    i++;
                }
            }
            UIManager.Instance.ShowPopup(PopupInEffects.Top, UIPopupType.OneButtonPopup, "Congratulations", "You have successfully unlock all " + currentCategory.weaponCategory + " weapons.",
               new KeyValuePair<string, System.Action>("OK", delegate
               {
                   UIManager.Instance.DismissPopup();

               }));

            InitCountPurchaseCategoryWeapons();
            InitUnlockAllButton();
        }

        /// <summary>
        /// Builds the label from the store's localized price, using fixed text when the price comes
        /// back as "0".
        /// </summary>
        private void InitUnlockAllButton()
        {
            switch (currentCategory.weaponCategory)
            {
                case "Pistol":
                    if (IntegrationManager.Instance.GetLocalizedPrice("unlock_all_pistols").Equals("0"))
                    {
                        txt_UnlockAll.text = "Unlock All Pistols $ 2.99";
                    }
                    else
                    {
                        txt_UnlockAll.text = "Unlock All Pistols " + IntegrationManager.Instance.GetLocalizedPrice("unlock_all_pistols");
                    }
                    break;
                case "Assault":
                    if (IntegrationManager.Instance.GetLocalizedPrice("unlock_all_assaults").Equals("0"))
                    {
                        txt_UnlockAll.text = "Unlock All Assaults $ 4.99";
                    }
                    else
                    {
                        txt_UnlockAll.text = "Unlock All Assaults " + IntegrationManager.Instance.GetLocalizedPrice("unlock_all_assaults");
                    }
                    break;
                case "Sniper":
                    if (IntegrationManager.Instance.GetLocalizedPrice("unlock_all_snipers").Equals("0"))
                    {
                        txt_UnlockAll.text = "Unlock All Snipers $ 6.99";
                    }
                    else
                    {
                        txt_UnlockAll.text = "Unlock All Snipers " + IntegrationManager.Instance.GetLocalizedPrice("unlock_all_snipers");
                    }
                    break;
            }

            // Example: 5 weapons with 5 owned or free hides the button, while 4 shows it.
            if (count_PurchaseCategoryWeapons.Equals(currentCategory.weapons.Length))
            {
                btn_Unlock.gameObject.SetActive(false);
            }
            else
            {
                btn_Unlock.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Free weapons count as owned because they need no unlock. Example: 4 weapons, one free
        /// and two bought, gives 3.
        /// </summary>
        private void InitCountPurchaseCategoryWeapons()
        {
            count_PurchaseCategoryWeapons = 0;
            foreach (WeaponAttributes weapon in currentCategory.weapons)
            {
                if (GameConfiguration.GetIntegerGameKeyValue(weapon.weaponName).Equals(1) || !weapon.isWeaponPurchaseable)
                {
                    count_PurchaseCategoryWeapons++;
                }
            }
        }
    }
