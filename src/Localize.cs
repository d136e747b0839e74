/*
 * Loads a CSV text resource of translations into a static table, keyed first by text key and then
 * by language column header, and looks strings up in it. Awake loads the table and reapplies the
 * current language key. It then swaps JP-font texts to ENFont when the language is not JP, and
 * replaces every TextMeshProUGUI text with its lookup result. Get resolves a key for a Local
 * value, using the current language for OTHER and returning the key itself when no entry exists.
 * The resolved Local is saved and loaded with ES3.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;

public class Localize : MonoBehaviour
{
    /// <summary>
    /// These strings must match the CSV header row exactly, since Get looks values up by them.
    /// </summary>
    public const string JP = "JAPANESE";
    public const string EN = "ENGLISH";
    public const string ZH_CN = "KANTAI";
    public const string ZH_TW = "HANTAI";
    public const string FR = "FRENCH";
    public const string DE = "GERMAN";
    public const string ES = "SPANISH";
    public const string KO = "KOREAN";

    [SerializeField] private TMP_FontAsset JPFont;
    [SerializeField] private TMP_FontAsset ENFont;

    private const string _localizeCSVPath = "Localize";

    /// <summary>
    /// Static, so the language is shared by every instance and kept across scene changes; it starts
    /// as JP.
    /// </summary>
    private static string _localizeKey = JP;
    private static Dictionary<string, Dictionary<string, string>> _localizeData = new Dictionary<string, Dictionary<string, string>>();

    public static bool[] IsEnableLocalize = new bool[] { true, true, false, false, true, true, false };

    public static Local Local
    {
        get
        {
            switch (_localizeKey)
            {
                case JP:
                    return global::Local.JP;
                case EN:
                    return global::Local.EN;
                case ZH_CN:
                    return global::Local.ZH_CN;
                case ZH_TW:
                    return global::Local.ZH_TW;
                case FR:
                    return global::Local.FR;
                case DE:
                    return global::Local.DE;
                case ES:
                    return global::Local.ES;
                case KO:
                    return global::Local.KO;
                default:
                    return global::Local.OTHER;
            }
        }
    }

    /// <summary>
    /// Converts a Local to its column header. OTHER, or any value without a case, yields the
    /// current _localizeKey, which is how Get(key, Local.OTHER) follows the active language.
    /// </summary>
    public static string LocalizeKey(Local local)
    {
        switch (local)
        {
            case global::Local.JP:
                return JP;
            case global::Local.EN:
                return EN;
            case global::Local.ZH_CN:
                return ZH_CN;
            case global::Local.ZH_TW:
                return ZH_TW;
            case global::Local.FR:
                return FR;
            case global::Local.DE:
                return DE;
            case global::Local.ES:
                return ES;
            case global::Local.KO:
                return KO;
            default:
                return _localizeKey;
        }
    }

    private void Awake()
    {
        _LoadLocalizeData();
        SetLocalizeKey(_localizeKey);

        // FindObjectsOfTypeAll also returns inactive objects, so texts in hidden UI are converted
        // as well.
        foreach (TextMeshProUGUI text in Resources.FindObjectsOfTypeAll(typeof(TextMeshProUGUI)))
        {
            // JP font texts are switched to ENFont unless the language is JP.
            if (_localizeKey != JP)
            {
                if (text.font == JPFont)
                {
                    text.font = ENFont;
                }
            }
            // Each text's current content is used as its key, and text with no entry stays
            // unchanged because Get returns the key.
            text.text = Get(text.text, global::Local.OTHER);
        }
    }

    private static void _LoadLocalizeData()
    {
        // Clearing first lets a reload rebuild the table from scratch.
        if (_localizeData.Count != 0)
        {
            _localizeData.Clear();
        }

        // lines[0] must be the header row, with the key column first. CRLF line ends leave blank
        // lines between rows, and each blank line becomes an entry with no translations.
        string[] lines = Resources.Load<TextAsset>(_localizeCSVPath).ToString().Split(new char[] { '\r', '\n' });
        string[] headers = lines[0].Split(',');

        for (int i = 1; i < lines.Length; i++)
        {
            // Splits only on commas followed by an even number of quotes, meaning commas outside
            // quoted fields, so key,"a, b" gives two columns: key and "a, b".
            string[] columns = new Regex(",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)").Split(lines[i]);
            for (int j = 0; j < columns.Length; j++)
            {
                // Trim strips every leading and trailing quote from a field, but quotes inside it
                // stay.
                columns[j] = columns[j].Trim('"');
            }

            // A later row with the same key replaces the earlier one.
            _localizeData[columns[0]] = new Dictionary<string, string>();
            for (int j = 1; j < columns.Length; j++)
            {
                _localizeData[columns[0]][headers[j]] = columns[j];
            }
        }
    }

    public static void SetLocalize(Local local)
    {
        SetLocalizeKey(LocalizeKey(local));
    }

    public static void SetLocalizeKey(string key)
    {
        _localizeKey = key;
    }

    /// <summary>
    /// Only JP gets JPFont; every other language, EN included, gets ENFont.
    /// </summary>
    public TMP_FontAsset GetLocalizeFont()
    {
        switch (_localizeKey)
        {
            case JP:
                return JPFont;
            case EN:
                return ENFont;
            default:
                return ENFont;
        }
    }

    public static string Get(string key, Local local = global::Local.OTHER)
    {
        string localizeKey = LocalizeKey(local);
        // The key is tried first with spaces and line breaks removed, then as given, so "HELLO
        // WORLD" can match a CSV key HELLOWORLD.
        string lookupKey = key.Replace(" ", "").Replace("\r", "").Replace("\n", "");

        Dictionary<string, string> values;
        if (_localizeData.TryGetValue(lookupKey, out values) || _localizeData.TryGetValue(key, out values))
        {
            string value;
            // If the key exists but has no column for the language, the key itself is returned,
            // the same as for an unknown key.
            if (!values.TryGetValue(localizeKey, out value))
            {
                return key;
            }
            return value;
        }
        return key;
    }

    public static void SaveLocalizeData()
    {
        // Only the resolved Local is stored, so a current key that maps to no Local case is saved
        // as OTHER.
        string path = "SaveData/Localize.es3";
        ES3.Save<Local>("LocalKey", Local, path);
    }

    public static Local LoadLocalizeData()
    {
        string path = "SaveData/Localize.es3";
        // Local.OTHER is the default ES3 returns when nothing has been saved yet.
        return ES3.Load<Local>("LocalKey", path, global::Local.OTHER);
    }
}
