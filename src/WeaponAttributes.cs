/// <summary>
/// One Arsenal weapon; weaponIndex is its slot in the player's weapons (1..n).
/// </summary>
[System.Serializable]
public class WeaponAttributes
{
    public string weaponName;
    public int weaponIndex;
    public bool isWeaponPurchaseable;
    public PurchasingAttributes purchasingAttributes;
}
