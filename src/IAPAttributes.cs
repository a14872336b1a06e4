/// <summary>
/// The store product id of an in-app item.
/// </summary>
[System.Serializable]
public class IAPAttributes
{
    public string itemSKU;
}
