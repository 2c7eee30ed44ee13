/*
 * Two test types after None at 0, which is the default.
 */
namespace ZenmeNia
{
    public enum GPType
    {
        None,
        Test_A,
        Test_B,
    }
}
