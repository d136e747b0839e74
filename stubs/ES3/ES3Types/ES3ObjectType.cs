// Stand-in for Easy Save 3's ES3ObjectType (the real library is not available here): base of the
// types of plain C# objects, saved by value as their properties.
using System;

namespace ES3Types
{
    public abstract class ES3ObjectType : ES3Type
    {
        protected ES3ObjectType(Type type) : base(type)
        {
        }

        protected abstract void WriteObject(object obj, ES3Writer writer);

        protected abstract void ReadObject<T>(ES3Reader reader, object obj);

        protected abstract object ReadObject<T>(ES3Reader reader);

        public override void Write(object obj, ES3Writer writer)
        {
            WriteObject(obj, writer);
        }

        public override object Read<T>(ES3Reader reader)
        {
            return ReadObject<T>(reader);
        }
    }
}
