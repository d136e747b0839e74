// Stand-in for Easy Save 3's built-in types (the real library is not available here): the public
// singletons that the generated ES3UserType classes name (int, bool, string, int[], bool[]).
using ES3Internal;
using Newtonsoft.Json.Linq;

namespace ES3Types
{
    public class ES3Type_int : ES3Type
    {
        private static ES3Type instance;
        /// <summary>
        /// In this stub Instance is a property that runs ES3TypeMgr.Init first, so the singleton
        /// exists on first read. In Easy Save 3 it is a static field that stays null until the type
        /// is constructed.
        /// </summary>
        public static ES3Type Instance { get { ES3TypeMgr.Init(); return instance; } }

        public ES3Type_int() : base(typeof(int)) { instance = this; }

        public override void Write(object obj, ES3Writer writer) { writer.WriteToken(new JValue((int)obj)); }

        public override object Read<T>(ES3Reader reader) { return reader.token.ToObject<int>(); }
    }

    public class ES3Type_bool : ES3Type
    {
        private static ES3Type instance;
        public static ES3Type Instance { get { ES3TypeMgr.Init(); return instance; } }

        public ES3Type_bool() : base(typeof(bool)) { instance = this; }

        public override void Write(object obj, ES3Writer writer) { writer.WriteToken(new JValue((bool)obj)); }

        public override object Read<T>(ES3Reader reader) { return reader.token.ToObject<bool>(); }
    }

    public class ES3Type_string : ES3Type
    {
        private static ES3Type instance;
        public static ES3Type Instance { get { ES3TypeMgr.Init(); return instance; } }

        public ES3Type_string() : base(typeof(string)) { instance = this; }

        public override void Write(object obj, ES3Writer writer) { writer.WriteToken(new JValue((string)obj)); }

        public override object Read<T>(ES3Reader reader) { return reader.token.ToObject<string>(); }
    }

    public class ES3Type_intArray : ES3ArrayType
    {
        private static ES3Type instance;
        public static ES3Type Instance { get { ES3TypeMgr.Init(); return instance; } }

        public ES3Type_intArray() : base(typeof(int[]), ES3Type_int.Instance) { instance = this; }
    }

    public class ES3Type_boolArray : ES3ArrayType
    {
        private static ES3Type instance;
        public static ES3Type Instance { get { ES3TypeMgr.Init(); return instance; } }

        public ES3Type_boolArray() : base(typeof(bool[]), ES3Type_bool.Instance) { instance = this; }
    }
}
