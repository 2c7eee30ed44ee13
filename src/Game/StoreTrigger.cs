/*
 * Store trigger kinds; offerTimer is 0 and so the default value.
 */
namespace Game
{
    public enum StoreTrigger
    {
        offerTimer,
        uncontrolled,
        click,
        sceneEntry,
    }
}
