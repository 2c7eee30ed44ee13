/*
 * Uneven bars animation clips numbered implicitly: Start is 1, Lower 2 to 4, Higher 5 to 7, Change
 * 8 to 11, Turn 12 to 15, End 16 and In 19.
 */
namespace Game
{
    public enum UnevenBarAnimType
    {
        None,
        Start,
        Lower01,
        Lower02,
        Lower03,
        Higher01,
        Higher02,
        Higher03,
        Change01,
        Change02,
        Change03,
        Change04,
        Turn01,
        Turn02,
        Turn03,
        Turn04,
        End,
        Over01,
        Over02,
        In
    }
}
