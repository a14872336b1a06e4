/// <summary>
/// How a weapon is bought: cash or gold at weaponPrice, or in-app with iAP's product id.
/// </summary>
[System.Serializable]
public class PurchasingAttributes
{
    public PurchaseType purchaseType;
    public int weaponPrice;
    public IAPAttributes iAP;
}
