/*
 * Strange signal carrying two ints: coin count, then total value to split.
 */
using strange.extensions.signal.impl;

public class GenerateStarSingal : Signal<int, int>
{
    public GenerateStarSingal() : base()
    {
    }
}
