/*
 * Three progress stages numbered 0 to 2, matching the digit in each name.
 */
namespace Game
{
    public enum SceneProgressType
    {
        Progress_0,
        Progress_1,
        Progress_2
    }
}
