/*
 * Init must run before any click, because OnWeapon uses the store that Init keeps. Init fills the
 * tile from the weapon's data and the stored keys. OnWeapon plays the menu sound, passes this tile
 * to the store and then asks the store to select.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A weapon tile in an Arsenal showcase: name, price and whether it is selected, owned or to buy; a click selects or buys it.
/// </summary>
public class WeaponItem : MonoBehaviour
{
    public WeaponCategory category;
    public WeaponAttributes weaponAttributes;
    public string weaponCategory;
    [SerializeField] Text txt_Name, txt_Price, txt_State;
    [SerializeField] Image img_Price;
    [SerializeField] Button btn_Item;
    WeaponStoreManager store;

    void Awake()
    {
        btn_Item.onClick.AddListener(OnWeapon);
    }

    public void Init(WeaponCategory category, WeaponAttributes attributes, WeaponStoreManager store)
    {
        this.category = category;
        weaponAttributes = attributes;
        weaponCategory = category.weaponCategory;
        this.store = store;
        txt_Name.text = attributes.weaponName;
        // A weapon counts as owned when it is not for sale or when its name key reads 1. An owned
        // tile hides its price and shows Select or Selected.
        bool owned = !attributes.isWeaponPurchaseable || GameConfiguration.GetIntegerGameKeyValue(attributes.weaponName).Equals(1);
        img_Price.gameObject.SetActive(!owned);
        if (owned)
        {
            txt_State.text = GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameSelectedWeapon).Equals(attributes.weaponIndex) ? "Selected" : "Select";
            return;
        }
        txt_State.text = "Buy";
        PurchasingAttributes purchase = attributes.purchasingAttributes;
        img_Price.enabled = !purchase.purchaseType.Equals(PurchaseType.IAP);
        img_Price.sprite = purchase.purchaseType.Equals(PurchaseType.Gold) ? store.spr_Gold : store.spr_Cash;
        // This runs for every unowned weapon, so iAP must be set even for weapons bought with cash
        // or gold.
        string storePrice = IntegrationManager.Instance.GetLocalizedPrice(purchase.iAP.itemSKU);
        // A cash or gold weapon shows weaponPrice, for example 500. An IAP weapon shows the
        // store's localized price, or In-App when the store answers "0".
        txt_Price.text = img_Price.enabled ? purchase.weaponPrice.ToString() : storePrice.Equals("0") ? "In-App" : storePrice;
    }

    void OnWeapon()
    {
        GameConfiguration.PlayButtonSound();
        store.InitWeapon(weaponCategory, this);
        store.SelectWeapon();
    }
}
