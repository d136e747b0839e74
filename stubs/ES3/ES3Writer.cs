// Stand-in for Easy Save 3's ES3Writer (the real library is not available here): builds one saved
// value as a JSON token, property by property, for the ES3Type classes that write into it.
using System.Collections;
using ES3Internal;
using ES3Types;
using Newtonsoft.Json.Linq;

public class ES3Writer
{
    internal const string RefKey = "_ES3Ref";
    internal const string NameKey = "_ES3Name";

    private JToken result;

    internal ES3Writer()
    {
    }

    public virtual void WriteProperty(string name, object value, ES3Type type)
    {
        AsObject()[name] = ToToken(value, type);
    }

    /// <summary>Writes only the reference id of the object (registered with ES3ReferenceMgr).</summary>
    public virtual void WritePropertyByRef(string name, UnityEngine.Object value)
    {
        AsObject()[name] = RefToken(value);
    }

    internal JObject AsObject()
    {
        if (result is JObject obj)
            return obj;
        obj = new JObject();
        result = obj;
        return obj;
    }

    internal void WriteToken(JToken token)
    {
        result = token;
    }

    internal void WriteRef(string id)
    {
        AsObject()[RefKey] = id;
    }

    internal JToken Result
    {
        get { return result ?? new JObject(); }
    }

    internal static bool IsInternalKey(string name)
    {
        return name == RefKey || name == NameKey;
    }

    internal static bool IsNull(object value)
    {
        return value == null || (value is UnityEngine.Object obj && obj == null);
    }

    internal static JToken ToToken(object value, ES3Type type)
    {
        if (IsNull(value))
            return JValue.CreateNull();
        if (type == null)
            type = ES3TypeMgr.GetOrCreateES3Type(value.GetType(), true);
        var writer = new ES3Writer();
        type.Write(value, writer);
        return writer.Result;
    }

    internal static JArray ToArrayToken(IEnumerable items, ES3Type elementType)
    {
        var array = new JArray();
        foreach (var item in items)
            array.Add(ToToken(item, elementType));
        return array;
    }

    internal static JToken RefToken(UnityEngine.Object value)
    {
        if (IsNull(value))
            return JValue.CreateNull();
        var obj = new JObject();
        obj[RefKey] = ES3ReferenceMgr.Add(value);
        return obj;
    }
}
