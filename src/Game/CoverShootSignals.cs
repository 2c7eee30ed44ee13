using System;
using strange.extensions.signal.impl;

namespace Game
{
    /// <summary>The result popup's retry: the shoot starts over.</summary>
    public class CSRetrySingal : Signal
    {
    }

    /// <summary>Coin count, fans won, and a callback given the fans added.</summary>
    public class CSCreateStarSignal : Signal<int, int, Action<int>>
    {
    }

    /// <summary>Saves the photo file at the path; the callback says whether it was saved.</summary>
    public class SaveImageSignal : Signal<string, Action<bool>>
    {
    }
}
