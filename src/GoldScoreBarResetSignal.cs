/*
 * Parameterless strange signal; GoldScoreBarView answers it by zeroing its bar and score.
 */
using strange.extensions.signal.impl;

public class GoldScoreBarResetSignal : Signal
{
    public GoldScoreBarResetSignal() : base()
    {
    }
}
