using ZenmeNia;

public class NailStateData : TallenorLockableStateData
{
    public override string GetStateName()
    {
        // The name under which this scene's lockable state is stored.
        return "nailStateData";
    }

    public override TallenorLockableStateData Create()
    {
        return new NailStateData();
    }
}
public class NailStateModel : TallenorLockableStateModel<NailStateData>{ }
