// Stand-in of the Google Play expansion-file (OBB) downloader plugin. It runs on Android only
// (Application.platform); the expansion folder is the setting EXPANSION_FILES_PATH (environment),
// which a run points at a folder on this machine.
using System;
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
    public static bool RunningOnAndroid() { return Application.platform == RuntimePlatform.Android; }

    // The folder that holds the expansion files, or null when storage is not there.
    public static string GetExpansionFilePath()
    {
        string path = Environment.GetEnvironmentVariable("EXPANSION_FILES_PATH") ?? "/sdcard/Android/obb";
        return Directory.Exists(path) ? path : null;
    }

    // The main expansion file (main.VERSION.PACKAGE.obb) in that folder, or null if it is not there yet.
    public static string GetMainOBBPath(string expansionFilePath)
    {
        if (expansionFilePath == null || !Directory.Exists(expansionFilePath)) return null;
        string[] found = Directory.GetFiles(expansionFilePath, "main.*.obb");
        return found.Length > 0 ? found[0] : null;
    }

    public static void FetchOBB() { Engine.Print("log", "expansion file requested"); }
}
