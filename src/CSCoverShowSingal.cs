/*
 * Declares two payload signals, one carrying a bool and one an int.
 */
using strange.extensions.signal.impl;

public class CSCoverShowSingal : Signal<bool>
{
	
}

public class CSStartSelectedSingal : Signal<int>
{
	
}
