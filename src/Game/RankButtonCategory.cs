/*
 * None comes last at 3, so the default value is Gymnast, not None.
 */
namespace Game
{
    public enum RankButtonCategory
    {
        Gymnast,
        Country,
        Popular,
        None
    }
}
