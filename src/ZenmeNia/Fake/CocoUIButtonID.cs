namespace ZenmeNia.Fake
{
    /// <summary>
    /// Common_Back is 3 here and 1 in Game.CocoUIButtonID, so casts mismatch.
    /// </summary>
    public enum CocoUIButtonID
    {
        None,
        Fake_Back,        // 自定义
        Fake_Ok,          // 自定义
        Common_Back,      // 通用返回
        Popup_Close,      // 通用弹窗关闭
    }
}
