/*
 * Here Button_Click_01 is 1, while in Game.CocoAudioID it is 2, so convert between the two by
 * name.
 */
namespace ZenmeNia.Fake
{
    public enum CocoAudioID
    {
        None,
        Button_Click_01,
    }
}
