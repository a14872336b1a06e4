/// <summary>
/// A helmet shop category and its items.
/// </summary>
[System.Serializable]
public class CustomizationCategories
{
    public string name;
    public bool haveSubCategories;
    public CustomizationItemAttributes[] items;
}
