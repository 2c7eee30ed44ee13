/*
 * Named balance points numbered from 1, with None as 0 and the default.
 */
namespace Game
{
    public enum BalancePoint
    {
        None,

        A,
        B,
        C,
        D,
        E,
        X,
    }
}
