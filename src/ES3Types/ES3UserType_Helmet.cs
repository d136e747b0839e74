/*
 * Gives Helmet an Easy Save scriptable-object handler with an empty property list; the writer
 * emits no fields and the reader skips each one found. ES3UserType_HelmetArray serialises Helmet[]
 * through the element handler's Instance.
 */
using UnityEngine;
using ES3Internal;

namespace ES3Types
{
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{})]
	public class ES3UserType_Helmet : ES3ScriptableObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_Helmet() : base(typeof(Helmet))
		{ Instance = this; priority = 1;}


		protected override void WriteScriptableObject(object obj, ES3Writer writer)
		{
			var instance = (Helmet)obj;
			
		}

		protected override void ReadScriptableObject<T>(ES3Reader reader, object obj)
		{
			var instance = (Helmet)obj;
			// Any stored name goes to the default branch and is passed over by reader.Skip.
			foreach(var propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					default:
						reader.Skip();
						break;
				}
			}
		}
	}


	public class ES3UserType_HelmetArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// The element handler's Instance is read here and stays null if ES3UserType_Helmet was not
		/// built first.
		/// </summary>
		public ES3UserType_HelmetArray() : base(typeof(Helmet[]), ES3UserType_Helmet.Instance)
		{
			Instance = this;
		}
	}
}
