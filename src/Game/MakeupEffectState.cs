/*
 * Two makeup view states; Far is 0 and so the default.
 */
namespace Game
{
    public enum MakeupEffectState
    {
        Far,
        Near,
    }
}
