using UnityEngine;
using strange.extensions.signal.impl;

/// <summary>
/// Contest步骤控制流程
/// </summary>
public class ContestStepControlSignal : Signal<ContestStep> { }
