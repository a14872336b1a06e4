/// <summary>
/// How an item is paid for: a cash or gold icon with its price, or the store's price for IAP.
/// </summary>
public enum PurchaseType
{
    Cash,
    Gold,
    IAP
}
