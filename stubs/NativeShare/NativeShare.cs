// Stand-in for the NativeShare plug-in (the phone's share sheet; not the plug-in).
using UnityEngine;

/// <summary>Prints what would be shared; nothing is sent.</summary>
public static class NativeShare
{
    public static void Share(string body, string filePath, string url, string subject, string mimeType, bool chooser, string chooserText)
    {
        Debug.Log("[share] " + subject + ": " + filePath);
    }
}
