using strange.extensions.signal.impl;
using Game;

/// <summary>The rank popup's guide: go to the scene.</summary>
public class GuideToEnterSceneSignal : Signal<CocoSceneID>
{
}

/// <summary>The rank popup closed.</summary>
public class RankPopupCloseSignal : Signal
{
}
