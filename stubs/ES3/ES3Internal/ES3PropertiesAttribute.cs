// Stand-in for Easy Save 3's ES3PropertiesAttribute (the real library is not available here):
// the member list that the generated ES3UserType classes carry; not read at run time.
using System;

namespace ES3Internal
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ES3PropertiesAttribute : Attribute
    {
        public ES3PropertiesAttribute(params string[] members)
        {
        }
    }
}
