/// <summary>
/// Whether the role's hand is closed (whole-hand view) or open (one-finger zoom).
/// </summary>
public enum NailHandState
{
    Close,
    Open,
}
