// Stand-in of the iCloud key-value plugin JCloudData: a key-value store of ints kept beside the
// prefs file (FILE.cloud), its changes printed as "cloud:" lines.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class JCloudData : MonoBehaviour
{
    internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

    public static bool HasKey(string key) { return values.ContainsKey(key); }

    public static void DeleteKey(string key)
    {
        if (values.Remove(key)) Engine.Print("cloud", key + " deleted");
    }

    public static void SetInt(string key, int value)
    {
        values[key] = value;
        Engine.Print("cloud", key + " = " + value);
    }

    // The larger of the stored value and the default.
    public static int GetIntMax(string key, int defaultValue)
    {
        int value;
        return values.TryGetValue(key, out value) && value > defaultValue ? value : defaultValue;
    }

    internal static void Load(string prefsFile)
    {
        values.Clear();
        if (prefsFile == null || !File.Exists(prefsFile + ".cloud")) return;
        foreach (KeyValuePair<string, int> pair in JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(prefsFile + ".cloud")))
            values[pair.Key] = pair.Value;
    }

    internal static void Save(string prefsFile)
    {
        if (prefsFile != null) File.WriteAllText(prefsFile + ".cloud", JsonSerializer.Serialize(values));
    }
}
