/// <summary>
/// Kinds of popup: one, two or three buttons, or loading.
/// </summary>
public enum UIPopupType
{
    OneButtonPopup,
    TwoButtonPopup,
    ThreeButtonPopup,
    LoadingPopup
}
