/*
 * Parameterless strange signal; dispatching it calls each listener with no arguments.
 */
using strange.extensions.signal.impl;

public class FinishedStarCompleteSignal : Signal
{
    public FinishedStarCompleteSignal():base()
    {
    }
}
