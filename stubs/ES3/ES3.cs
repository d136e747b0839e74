// Stand-in for Easy Save 3's static ES3 class (the real library is not available here).
// Each save file is one JSON object (Newtonsoft.Json) that maps a key to {"type": ..., "value": ...};
// relative paths are taken under UnityEngine.Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using ES3Internal;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class ES3
{
    public static void Save<T>(string key, T value, string filePath)
    {
        var es3Type = ES3TypeMgr.GetOrCreateES3Type(typeof(T), true);
        var root = ES3IO.ReadFile(filePath) ?? new JObject();
        var entry = new JObject();
        entry["type"] = ES3IO.TypeName(ES3Writer.IsNull(value) ? typeof(T) : value.GetType());
        entry["value"] = ES3Writer.ToToken(value, es3Type);
        root[key] = entry;
        ES3IO.WriteFile(filePath, root);
    }

    public static T Load<T>(string key, string filePath)
    {
        var root = ES3IO.ReadFile(filePath);
        if (root == null)
            throw new FileNotFoundException("File \"" + ES3IO.FullPath(filePath) + "\" could not be found.");
        var entry = root[key] as JObject;
        if (entry == null)
            throw new KeyNotFoundException("Key \"" + key + "\" was not found in file \"" + filePath + "\".");
        // The type name stored with the entry is never read back here, and the value is always
        // read as T. Easy Save 3 reads the stored type, so a value saved as a subclass of T comes
        // back as that subclass there but not in this stub.
        return ReadEntry<T>(entry);
    }

    public static T Load<T>(string key, string filePath, T defaultValue)
    {
        var entry = ES3IO.ReadFile(filePath)?[key] as JObject;
        return entry == null ? defaultValue : ReadEntry<T>(entry);
    }

    public static bool KeyExists(string key, string filePath)
    {
        return ES3IO.ReadFile(filePath)?[key] is JObject;
    }

    private static T ReadEntry<T>(JObject entry)
    {
        return ES3Reader.ReadValue<T>(entry["value"], ES3TypeMgr.GetOrCreateES3Type(typeof(T), true));
    }

    public static bool FileExists(string filePath)
    {
        return File.Exists(ES3IO.FullPath(filePath));
    }

    public static void DeleteFile(string filePath)
    {
        var path = ES3IO.FullPath(filePath);
        if (File.Exists(path))
            File.Delete(path);
    }
}

namespace ES3Internal
{
    /// <summary>Reads and writes the JSON save files.</summary>
    internal static class ES3IO
    {
        internal static string FullPath(string filePath)
        {
            if (Path.IsPathRooted(filePath))
                return filePath;
            return Path.Combine(UnityEngine.Application.persistentDataPath, filePath);
        }

        internal static string TypeName(Type type)
        {
            return type.FullName + ", " + type.Assembly.GetName().Name;
        }

        internal static JObject ReadFile(string filePath)
        {
            var path = FullPath(filePath);
            if (!File.Exists(path))
                return null;
            using (var text = new StreamReader(path))
            using (var json = new JsonTextReader(text))
            {
                json.DateParseHandling = DateParseHandling.None;
                json.FloatParseHandling = FloatParseHandling.Double;
                if (!json.Read())
                    return new JObject();
                var token = JToken.ReadFrom(json);
                if (token is JObject obj)
                    return obj;
                throw new FormatException("File \"" + path + "\" is not an Easy Save file.");
            }
        }

        internal static void WriteFile(string filePath, JObject root)
        {
            var path = FullPath(filePath);
            var dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            var temp = path + ".tmp";
            File.WriteAllText(temp, root.ToString(Formatting.Indented));
            File.Move(temp, path, true);
        }
    }
}
