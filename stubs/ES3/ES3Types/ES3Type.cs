// Stand-in for Easy Save 3's ES3Type base class (the real library is not available here): writes and
// reads one type's values; constructing one registers it with ES3Internal.ES3TypeMgr.
using System;
using ES3Internal;

namespace ES3Types
{
    public abstract class ES3Type
    {
        /// <summary>When two ES3Types serve one type, the one with the higher priority is used.</summary>
        public int priority = 0;

        internal readonly Type type;

        protected ES3Type(Type type)
        {
            this.type = type;
            ES3TypeMgr.Add(type, this);
        }

        public abstract void Write(object obj, ES3Writer writer);

        public abstract object Read<T>(ES3Reader reader);
    }
}
