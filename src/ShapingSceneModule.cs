/*
 * Adds the shaping screen's signals to the base makeup scene module: category and item clicks,
 * makeup item click and drag start, and the ShapingData binding. CleanSignals unbinds the same set
 * before running the base cleanup, so teardown happens in the reverse order of setup.
 */
using ZenmeNia;

public class ShapingSceneModule : CocoMakeupSceneModule
{
    public ShapingSceneModule() : base() {}

    protected override void InitSignals()
    {
        base.InitSignals();

        Bind<ShapingCategoryClickSignal>();
        Bind<ShapingItemClickSignal>();
        Bind<Game.MakeupItemClickSignal>();
        Bind<Game.MakeupItemDragStartSignal>();
        Bind<ShapingData>();
    }

    protected override void CleanSignals()
    {
        Unbind<ShapingCategoryClickSignal>();
        Unbind<ShapingItemClickSignal>();
        Unbind<Game.MakeupItemClickSignal>();
        Unbind<Game.MakeupItemDragStartSignal>();
        Unbind<ShapingData>();

        base.CleanSignals();
    }

    protected override void InitDatas()
    {
        base.InitDatas();
    }

    protected override void CleanDatas()
    {
        base.CleanDatas();
    }
}
