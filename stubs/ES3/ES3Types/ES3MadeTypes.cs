// Stand-in for the types Easy Save 3 makes on demand for types without a class of their own (the
// real library is not available here): enums, List<T>, DateTime, Vector3Int, references to
// UnityEngine.Object assets, and other plain values (through Newtonsoft.Json).
using System;
using System.Collections;
using ES3Internal;
using Newtonsoft.Json.Linq;

namespace ES3Types
{
    /// <summary>An enum, saved as its integer value.</summary>
    internal class ES3Type_enum : ES3Type
    {
        public ES3Type_enum(Type type) : base(type) { }

        public override void Write(object obj, ES3Writer writer)
        {
            writer.WriteToken(new JValue(Convert.ToInt64(obj)));
        }

        public override object Read<T>(ES3Reader reader)
        {
            return Enum.ToObject(type, reader.token.ToObject<long>());
        }
    }

    /// <summary>A List&lt;T&gt;, saved as a JSON array, each element through the element type.</summary>
    internal class ES3ListType : ES3Type
    {
        private readonly ES3Type elementType;

        public ES3ListType(Type type, ES3Type elementType) : base(type)
        {
            this.elementType = elementType;
        }

        public override void Write(object obj, ES3Writer writer)
        {
            writer.WriteToken(ES3Writer.ToArrayToken((IList)obj, elementType));
        }

        public override object Read<T>(ES3Reader reader)
        {
            var list = (IList)Activator.CreateInstance(type);
            var items = reader.token as JArray ?? new JArray();
            var itemType = type.GetGenericArguments()[0];
            foreach (var item in items)
            {
                var value = ES3Reader.ReadValue<object>(item, elementType);
                list.Add(value == null && itemType.IsValueType ? Activator.CreateInstance(itemType) : value);
            }
            return list;
        }
    }

    /// <summary>A DateTime, saved as its binary form (ticks and kind), so it comes back exactly.</summary>
    internal class ES3Type_DateTime : ES3Type
    {
        public ES3Type_DateTime() : base(typeof(DateTime)) { }

        public override void Write(object obj, ES3Writer writer)
        {
            writer.WriteToken(new JValue(((DateTime)obj).ToBinary()));
        }

        public override object Read<T>(ES3Reader reader)
        {
            return DateTime.FromBinary(reader.token.ToObject<long>());
        }
    }

    /// <summary>A Vector3Int, saved as {"x","y","z"}.</summary>
    internal class ES3Type_Vector3Int : ES3Type
    {
        public ES3Type_Vector3Int() : base(typeof(UnityEngine.Vector3Int)) { }

        public override void Write(object obj, ES3Writer writer)
        {
            var v = (UnityEngine.Vector3Int)obj;
            var o = writer.AsObject();
            o["x"] = v.x;
            o["y"] = v.y;
            o["z"] = v.z;
        }

        public override object Read<T>(ES3Reader reader)
        {
            var o = reader.token as JObject ?? new JObject();
            return new UnityEngine.Vector3Int((int?)o["x"] ?? 0, (int?)o["y"] ?? 0, (int?)o["z"] ?? 0);
        }
    }

    /// <summary>A UnityEngine.Object without a type of its own (an asset such as a Sprite, Skill or
    /// command), saved by reference only.</summary>
    internal class ES3Type_ObjectRef : ES3Type
    {
        public ES3Type_ObjectRef(Type type) : base(type) { }

        public override void Write(object obj, ES3Writer writer)
        {
            var asset = (UnityEngine.Object)obj;
            writer.WriteRef(ES3ReferenceMgr.Add(asset));
        }

        public override object Read<T>(ES3Reader reader)
        {
            return reader.ReadRef(type);
        }
    }

    /// <summary>Any other value (float, double, long, ...), through Newtonsoft.Json.</summary>
    internal class ES3Type_value : ES3Type
    {
        public ES3Type_value(Type type) : base(type) { }

        public override void Write(object obj, ES3Writer writer)
        {
            writer.WriteToken(JToken.FromObject(obj));
        }

        public override object Read<T>(ES3Reader reader)
        {
            return reader.token.ToObject(type);
        }
    }
}
