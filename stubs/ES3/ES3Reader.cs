// Stand-in for Easy Save 3's ES3Reader (the real library is not available here): reads one saved
// value back from its JSON token, property by property, for the ES3Type classes that read from it.
using System.Collections.Generic;
using System.Linq;
using ES3Internal;
using ES3Types;
using Newtonsoft.Json.Linq;

public class ES3Reader
{
    internal readonly JToken token;
    private List<JProperty> properties;
    private int index = -1;

    internal ES3Reader(JToken token)
    {
        this.token = token;
    }

    /// <summary>The property names of the object being read, in saved order; read or Skip each value.</summary>
    public virtual IEnumerable<string> Properties
    {
        get
        {
            string name;
            while ((name = ReadPropertyName()) != null)
                yield return name;
        }
    }

    /// <summary>The next property name of the object being read, or null at its end.</summary>
    public virtual string ReadPropertyName()
    {
        if (properties == null)
        {
            var obj = token as JObject;
            properties = obj == null
                ? new List<JProperty>()
                : obj.Properties().Where(p => !ES3Writer.IsInternalKey(p.Name)).ToList();
        }
        if (index < properties.Count)
            index++;
        return index < properties.Count ? properties[index].Name : null;
    }

    public virtual void Skip()
    {
    }

    public virtual T Read<T>()
    {
        return ReadValue<T>(CurrentValue, ES3TypeMgr.GetOrCreateES3Type(typeof(T), true));
    }

    public virtual T Read<T>(ES3Type type)
    {
        return ReadValue<T>(CurrentValue, type);
    }

    /// <summary>The value of the current property, or the whole value when no property was read.</summary>
    internal JToken CurrentValue
    {
        get
        {
            if (properties != null && index >= 0 && index < properties.Count)
                return properties[index].Value;
            return token;
        }
    }

    internal string ReadInternal(string key)
    {
        var obj = token as JObject;
        var value = obj == null ? null : obj[key] as JValue;
        return value == null || value.Type == JTokenType.Null ? null : (string)value;
    }

    /// <summary>The registered object of the given type that the value refers to by id, or null.</summary>
    internal UnityEngine.Object ReadRef(System.Type type)
    {
        var obj = ES3ReferenceMgr.Get(ReadInternal(ES3Writer.RefKey));
        return type.IsInstanceOfType(obj) ? obj : null;
    }

    internal static T ReadValue<T>(JToken value, ES3Type type)
    {
        if (value == null || value.Type == JTokenType.Null)
            return default(T);
        if (type == null)
            type = ES3TypeMgr.GetOrCreateES3Type(typeof(T), true);
        var result = type.Read<T>(new ES3Reader(value));
        return result == null ? default(T) : (T)result;
    }
}
