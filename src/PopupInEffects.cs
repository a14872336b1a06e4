/// <summary>
/// Side the message panel slides in from, one canvas width or height away.
/// </summary>
public enum PopupInEffects
{
    Left,
    Right,
    Top,
    Bottom
}
