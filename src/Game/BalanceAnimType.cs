/*
 * Balance animation clips in groups, numbered implicitly from None at 0, so Start01 is 1, Spot01
 * is 3, End01 is 25 and Landing02 is 28; inserting a member renumbers everything after it.
 */
namespace Game
{
    public enum BalanceAnimType
    {
        None,

        Start01,
        Start02,

        Spot01,
        Spot02,
        Spot03,
        Spot04,
        Spot05,
        Spot06,

        Tween01,
        Tween02,
        Tween03,
        Tween04,
        Tween05,
        Tween06,

        Short01,
        Short02,
        Short03,
        Short04,
        Short05,

        Long01,
        Long02,
        Long03,
        Long04,
        Long05,

        End01,
        End02,

        Landing01,
        Landing02,
    }
}
