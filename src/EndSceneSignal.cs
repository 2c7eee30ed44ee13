/*
 * Strange signal whose dispatch passes one CocoSceneID to each added listener.
 */
using Game;
using strange.extensions.signal.impl;

public class EndSceneSignal : Signal<CocoSceneID>
{
    public EndSceneSignal() : base()
    {
    }
}
