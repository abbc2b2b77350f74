/// <summary>
/// What a game button is doing; only none is used.
/// </summary>
public enum ButtonEvent
{
    none
}
