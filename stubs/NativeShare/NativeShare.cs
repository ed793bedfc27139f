// Stands in for the NativeShare Android plugin: logs what would be shared.
using System.IO;
using UnityEngine;

public static class NativeShare
{
    public static void Share(string body, string filePath, string url, string subject, string mimeType)
    {
        Debug.Log("NativeShare: body \"" + body + "\", file " + filePath + " (exists: " + File.Exists(filePath)
            + "), url \"" + url + "\", subject \"" + subject + "\", type " + mimeType);
    }
}
