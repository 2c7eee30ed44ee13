/*
 * Strange signal carrying an int percent, sent after a progress fill ends.
 */
using strange.extensions.signal.impl;

public class ProgressBarSignal : Signal<int>
{
}
