namespace ZenmeNia
{
    /// <summary>
    /// The framework's global play record. Nothing binds it yet, so CocoRoot.GetInstance gives null;
    /// its callers only look it up.
    /// </summary>
    public class CocoGlobalRecordModel
    {
    }
}
