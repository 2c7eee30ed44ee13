/*
 * Role identifiers with no None member, so the default value is Ava.
 */
namespace Game
{
    public enum GameRoleID
    {
        Ava,
        ClinicModel,
        Mary,
        Judi,
        Cate,
        Coach,
    }
}
