/*
 * Treats Item as an Easy Save scriptable object with no listed properties; writes carry no fields
 * and reads skip every value. InputCommand.Item is read through this handler, and the array type
 * reuses it for Item[].
 */
using UnityEngine;
using ES3Internal;

namespace ES3Types
{
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{})]
	public class ES3UserType_Item : ES3ScriptableObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_Item() : base(typeof(Item))
		{ Instance = this; priority = 1;}


		protected override void WriteScriptableObject(object obj, ES3Writer writer)
		{
			var instance = (Item)obj;
			
		}

		protected override void ReadScriptableObject<T>(ES3Reader reader, object obj)
		{
			var instance = (Item)obj;
			// Each stored name falls to the default branch and is skipped.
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


	public class ES3UserType_ItemArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// ES3UserType_Item.Instance must already be set when this runs.
		/// </summary>
		public ES3UserType_ItemArray() : base(typeof(Item[]), ES3UserType_Item.Instance)
		{
			Instance = this;
		}
	}
}
