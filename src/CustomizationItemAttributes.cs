/// <summary>
/// One helmet for sale; helmetIndex is the stored helmet number (1 for the first helmet, 0 is none).
/// </summary>
[System.Serializable]
public class CustomizationItemAttributes
{
    public string itemName;
    public int itemPrice;
    public PurchaseType purchaseType;
    public int helmetIndex;
}
