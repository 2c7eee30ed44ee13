/*
 * Declares the clinic scene's signal types; each generic argument is a payload sent on dispatch,
 * and the last two carry none.
 */
using strange.extensions.signal.impl;

public class ClinicTipsSignal : Signal<GameClinicItemId,bool>
{
}

public class ClinicHandSignal : Signal<bool>
{
}
public class ClinicResetAnim : Signal<bool>
{
}

public class ClinicPlayAnim : Signal<GameClinicItemId>
{
}

public class ClinicItemDragSingal : Signal<bool>
{
}

public class ClinicPlayWinAnim : Signal
{
}
public class ClinicItemComplete : Signal
{
}
