using ZenmeNia;

namespace Game
{
    /// <summary>The mini projector shadow of a replayed dancer outside the contest: keeps on the ground under its follow target.</summary>
    public class ContestProjectorShadow : CocoRoleShadow
    {
    }
}
