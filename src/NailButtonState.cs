/// <summary>
/// The nail screen's zoom state: whole hand, finger targets shown, or zoomed on one finger.
/// </summary>
public enum NailButtonState
{
    Hand,
    Guide,
    Finger,
}
