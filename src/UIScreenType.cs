/// <summary>
/// Menu screens, named by each UIScreen's screenID.
/// </summary>
public enum UIScreenType
{
    Main,
    Settings,
    DailyBonus,
    Arsenal,
    Store,
    Customization,
    Loading,
    UserProfile
}
