/*
 * Strange signal carrying one int, the value of a coin reaching the bar.
 */
using strange.extensions.signal.impl;

public class GoldFlyToScoreBarFinishSignal : Signal<int>
{
    public GoldFlyToScoreBarFinishSignal() : base()
    {
    }
}
