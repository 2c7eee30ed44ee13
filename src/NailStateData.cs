/*
 * Registers a lockable state record named "nailStateData"; Create makes fresh instances and
 * NailStateModel binds a model to that type.
 */
using ZenmeNia;

public class NailStateData : CocoLockableStateData
{
    public override string GetStateName()
    {
        return "nailStateData";
    }

    public override CocoLockableStateData Create()
    {
        return new NailStateData();
    }
}
public class NailStateModel : CocoLockableStateModel<NailStateData>{ }
