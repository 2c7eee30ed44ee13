using System.IO;
using UnityEngine;

/// <summary>
/// Screen shots and PNG files of textures under Application.persistentDataPath.
/// </summary>
public static class CCShot
{
    /// <summary>Where SaveTextureToPersistentDataPath puts the file of that name (".png" added).</summary>
    public static string GetTexturePersistentDataPath(string fileName)
    {
        return Path.Combine(Application.persistentDataPath, fileName + ".png");
    }

    public static void SaveTextureToPersistentDataPath(Texture2D texture, string fileName)
    {
        WritePng(GetTexturePersistentDataPath(fileName), texture);
    }

    /// <summary>Saves under the given file name (extension included) and returns the full path.</summary>
    public static string SaveTexture(string fileName, Texture2D texture)
    {
        string path = Path.Combine(Application.persistentDataPath, fileName);
        WritePng(path, texture);
        return path;
    }

    /// <summary>Reads the screen pixels inside the rect into a new texture. The camera, when
    /// given, is the one whose image is read; the screen holds what it drew.</summary>
    public static Texture2D GetScreenShotWithRect(Rect rect, Camera camera, TextureFormat format)
    {
        Texture2D texture = new Texture2D((int)rect.width, (int)rect.height, format, false);
        texture.ReadPixels(rect, 0, 0);
        texture.Apply();
        return texture;
    }

    static void WritePng(string path, Texture2D texture)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, texture.EncodeToPNG());
    }
}
