/*
 * None is last at 6, so a default-initialised value reads as From_Done_Click, not None.
 */
namespace Game
{
    public enum SceneEntryFrom
    {
        From_Done_Click,
        From_Map_Click,
        From_Phone_Click,
        From_Invite_Click,
        From_Thought_Bubble_Click,
        From_Other,

        None,
    }
}
