/*
 * Tells Easy Save 3 how to store Weapon assets, using an empty property list. Writing adds no
 * fields of its own, and reading applies nothing from the stored data.
 */
using UnityEngine;
using ES3Internal;

namespace ES3Types
{
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{})]
	public class ES3UserType_Weapon : ES3ScriptableObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_Weapon() : base(typeof(Weapon))
		{ Instance = this; priority = 1;}


		protected override void WriteScriptableObject(object obj, ES3Writer writer)
		{
			var instance = (Weapon)obj;
			
		}

		protected override void ReadScriptableObject<T>(ES3Reader reader, object obj)
		{
			var instance = (Weapon)obj;
			foreach(var propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					// Every stored name lands here. Skip moves past its value, so the reader stays
					// in step for the next name.
					default:
						reader.Skip();
						break;
				}
			}
		}
	}


	public class ES3UserType_WeaponArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Needs ES3UserType_Weapon.Instance already set when this runs, or the element type is
		/// null.
		/// </summary>
		public ES3UserType_WeaponArray() : base(typeof(Weapon[]), ES3UserType_Weapon.Instance)
		{
			Instance = this;
		}
	}
}
