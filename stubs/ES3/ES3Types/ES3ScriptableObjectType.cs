// Stand-in for Easy Save 3's ES3ScriptableObjectType (the real library is not available here): base
// of the types of ScriptableObject assets. The asset is saved as its reference id (see
// ES3Internal.ES3ReferenceMgr) followed by the properties the subclass writes; loading resolves the id
// to the registered instance (null when it is not registered) and reads the properties into it.
using System;
using ES3Internal;

namespace ES3Types
{
    public abstract class ES3ScriptableObjectType : ES3Type
    {
        protected ES3ScriptableObjectType(Type type) : base(type)
        {
        }

        protected abstract void WriteScriptableObject(object obj, ES3Writer writer);

        protected abstract void ReadScriptableObject<T>(ES3Reader reader, object obj);

        public override void Write(object obj, ES3Writer writer)
        {
            var asset = (UnityEngine.Object)obj;
            writer.WriteRef(ES3ReferenceMgr.Add(asset));
            WriteScriptableObject(obj, writer);
        }

        public override object Read<T>(ES3Reader reader)
        {
            var obj = reader.ReadRef(type);
            if (obj == null)
                return null;
            ReadScriptableObject<T>(reader, obj);
            return obj;
        }
    }
}
