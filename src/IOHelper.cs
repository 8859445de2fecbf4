using System;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// Reads and writes save data as plain JSON files.
/// </summary>
public static class IOHelper
{
    public static void CreateDirectory(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    public static void SetData(string path, object obj)
    {
        string json = JsonConvert.SerializeObject(obj);
        File.WriteAllText(path, json);
    }

    /// <summary>
    /// Returns null when the file does not exist or holds nothing.
    /// </summary>
    public static object GetData(string path, Type type)
    {
        if (!File.Exists(path))
        {
            return null;
        }
        string json = File.ReadAllText(path);
        if (string.IsNullOrWhiteSpace(json))
        {
            return null;
        }
        return JsonConvert.DeserializeObject(json, type);
    }
}
