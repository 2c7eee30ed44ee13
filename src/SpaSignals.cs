/*
 * Two StrangeIoC signal types, each carrying a single SpaCategory value.
 */
using strange.extensions.signal.impl;

public class SpaCategorySignal : Signal<SpaCategory>
{

}

public class SpaNextSignal : Signal<SpaCategory>
{

}
