/*
 * Lets Easy Save handle Armor as a scriptable object whose property list is empty, so writing adds
 * no fields and reading skips every stored value. ES3UserType_ArmorArray handles Armor[] by
 * passing in the element handler's Instance.
 */
using UnityEngine;
using ES3Internal;

namespace ES3Types
{
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{})]
	public class ES3UserType_Armor : ES3ScriptableObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_Armor() : base(typeof(Armor))
		{ Instance = this; priority = 1;}


		protected override void WriteScriptableObject(object obj, ES3Writer writer)
		{
			var instance = (Armor)obj;
			
		}

		protected override void ReadScriptableObject<T>(ES3Reader reader, object obj)
		{
			var instance = (Armor)obj;
			// Every name found lands in the default branch, where reader.Skip moves past its
			// value.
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


	public class ES3UserType_ArmorArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// ES3UserType_Armor.Instance is read here, so it is null unless the element handler was
		/// built first.
		/// </summary>
		public ES3UserType_ArmorArray() : base(typeof(Armor[]), ES3UserType_Armor.Instance)
		{
			Instance = this;
		}
	}
}
