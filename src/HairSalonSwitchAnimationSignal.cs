/*
 * Signal carrying an animation clip and a flag, dispatched by the shampoo view.
 */
using strange.extensions.signal.impl;
using UnityEngine;
public class HairSalonSwitchAnimationSignal : Signal<CCAnimationData, bool> { }
