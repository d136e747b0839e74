/*
 * Handles NormalItem in Easy Save as a scriptable object with an empty property list, so writing
 * stores no fields and reading skips whatever is present. ES3UserType_NormalItemArray serialises
 * NormalItem[] with the element handler's Instance.
 */
using UnityEngine;
using ES3Internal;

namespace ES3Types
{
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{})]
	public class ES3UserType_NormalItem : ES3ScriptableObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_NormalItem() : base(typeof(NormalItem))
		{ Instance = this; priority = 1;}


		protected override void WriteScriptableObject(object obj, ES3Writer writer)
		{
			var instance = (NormalItem)obj;
			
		}

		protected override void ReadScriptableObject<T>(ES3Reader reader, object obj)
		{
			var instance = (NormalItem)obj;
			// No case matches a stored name, so reader.Skip advances past each value.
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


	public class ES3UserType_NormalItemArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Captures ES3UserType_NormalItem.Instance here; it is null unless that handler was
		/// constructed first.
		/// </summary>
		public ES3UserType_NormalItemArray() : base(typeof(NormalItem[]), ES3UserType_NormalItem.Instance)
		{
			Instance = this;
		}
	}
}
