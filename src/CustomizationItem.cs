using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A helmet tile in the helmet shop: name, price and state; a click buys the helmet or selects an owned one.
/// </summary>
public class CustomizationItem : MonoBehaviour
{
    public CustomizationItemAttributes itemAttributes;
    [SerializeField] Text txt_Name, txt_Price, txt_State;
    [SerializeField] Image img_Price;
    [SerializeField] Button btn_Item;
    UICharacterCustomization shop;

    public void Init(CustomizationItemAttributes attributes, UICharacterCustomization shop, bool first)
    {
        itemAttributes = attributes;
        this.shop = shop;
        if (first)
        {
            btn_Item.onClick.AddListener(OnItem);
        }
        txt_Name.text = attributes.itemName;
        bool owned = GameConfiguration.GetIntegerGameKeyValue(attributes.itemName).Equals(1);
        img_Price.gameObject.SetActive(!owned);
        img_Price.sprite = attributes.purchaseType.Equals(PurchaseType.Gold) ? shop.spr_Gold : shop.spr_Cash;
        txt_Price.text = attributes.itemPrice.ToString();
        txt_State.text = !owned ? "Buy" : GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.gameSelectedHelmet).Equals(attributes.helmetIndex) ? "Selected" : "Select";
    }

    void OnItem()
    {
        GameConfiguration.PlayButtonSound();
        if (GameConfiguration.GetIntegerGameKeyValue(itemAttributes.itemName).Equals(1))
        {
            OnSelectItem();
        }
        else
        {
            shop.BuyItem(this);
        }
    }

    public void OnSelectItem()
    {
        GameConfiguration.SetIntegerGameKeyValue(GameConfiguration.gameSelectedHelmet, itemAttributes.helmetIndex);
        UIManager.Instance.SetCharacterHelmet(itemAttributes.helmetIndex, false);
        shop.ItemSelected();
    }
}
