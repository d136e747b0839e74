// Stand-in for Easy Save 3's ES3ArrayType (the real library is not available here): a
// one-dimensional array saved as a JSON array, each element through the element type.
using System;
using ES3Internal;
using Newtonsoft.Json.Linq;

namespace ES3Types
{
    public class ES3ArrayType : ES3Type
    {
        private ES3Type elementType;

        public ES3ArrayType(Type type, ES3Type elementType) : base(type)
        {
            this.elementType = elementType;
        }

        private ES3Type ElementType
        {
            get { return elementType ?? (elementType = ES3TypeMgr.GetOrCreateES3Type(type.GetElementType(), true)); }
        }

        public override void Write(object obj, ES3Writer writer)
        {
            writer.WriteToken(ES3Writer.ToArrayToken((Array)obj, ElementType));
        }

        public override object Read<T>(ES3Reader reader)
        {
            var items = reader.token as JArray ?? new JArray();
            var array = Array.CreateInstance(type.GetElementType(), items.Count);
            for (int i = 0; i < items.Count; i++)
                array.SetValue(ES3Reader.ReadValue<object>(items[i], ElementType), i);
            return array;
        }
    }
}
