/// <summary>
/// One Arsenal tab: its name and the weapons it sells.
/// </summary>
[System.Serializable]
public class WeaponCategory
{
    public string weaponCategory;
    public WeaponAttributes[] weapons;
}
