/*
 * Both signals carry the finished step's category; the scene manager listens for the next-step
 * one.
 */
using strange.extensions.signal.impl;
public class HairSalonToNextStepSignal : Signal<HairsalonCategory>{}
public class HairSalonPlayCompletePSSignal : Signal<HairsalonCategory> { }
