// Stand-in for the NativeGallery plug-in: there is no device gallery, so the gallery is the folder
// Gallery/ under Application.persistentDataPath, one folder an album.
using System;
using System.IO;
using UnityEngine;

public static class NativeGallery
{
    /// <summary>Writes the picture's PNG bytes to the album and hands the callback the file's path.</summary>
    public static void SaveImageToGallery(Texture2D image, string album, string filename, Action<string> callback)
    {
        string folder = Path.Combine(Application.persistentDataPath, "Gallery", album);
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, filename);
        File.WriteAllBytes(path, image.png);
        Console.WriteLine("Gallery: saved " + path);
        callback?.Invoke(path);
    }
}
