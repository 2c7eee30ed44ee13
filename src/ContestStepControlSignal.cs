using UnityEngine;
using strange.extensions.signal.impl;
using Game;

/// <summary>
/// Contest步骤控制流程
/// </summary>
public class ContestStepControlSignal : Signal<ContestStep> { }
