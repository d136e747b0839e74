/*
 * Registers Enemy with Easy Save as a scriptable object that has no listed properties: writing
 * adds no fields, and reading skips each stored value. The paired array type covers Enemy[] using
 * the element handler's Instance.
 */
using UnityEngine;
using ES3Internal;

namespace ES3Types
{
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{})]
	public class ES3UserType_Enemy : ES3ScriptableObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_Enemy() : base(typeof(Enemy))
		{ Instance = this; priority = 1;}


		protected override void WriteScriptableObject(object obj, ES3Writer writer)
		{
			var instance = (Enemy)obj;
			
		}

		protected override void ReadScriptableObject<T>(ES3Reader reader, object obj)
		{
			var instance = (Enemy)obj;
			// All names reach the default branch, where reader.Skip moves past their values.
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


	public class ES3UserType_EnemyArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Reads ES3UserType_Enemy.Instance at construction, so that handler must be built first.
		/// </summary>
		public ES3UserType_EnemyArray() : base(typeof(Enemy[]), ES3UserType_Enemy.Instance)
		{
			Instance = this;
		}
	}
}
