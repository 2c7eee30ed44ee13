/*
 * A strange signal that carries a single DanceDialogType value to its listeners.
 */
using UnityEngine;
using strange.extensions.signal.impl;

public class GameTalkDialogCloseSignal : Signal<DanceDialogType>
{

}
