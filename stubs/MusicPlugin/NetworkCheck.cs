// Stand-in for the music plug-in's network check (not the plug-in).

/// <summary>The device is offline unless a test sets Online.</summary>
public class NetworkCheck
{
    public static bool Online;

    public bool HasInternetConnection()
    {
        return Online;
    }
}
