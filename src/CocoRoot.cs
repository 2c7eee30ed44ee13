using ZenmeNia;

/// <summary>
/// Looks up bound objects from code that is not injected: the current scene module's binder,
/// which falls back to the global one.
/// </summary>
public static class CocoRoot
{
    public static T GetInstance<T>()
    {
        return CocoSceneModuleBase.GetContextBinder(null).GetInstance<T>();
    }
}
