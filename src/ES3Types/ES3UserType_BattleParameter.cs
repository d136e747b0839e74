/*
 * Saves and loads a BattleParameter scriptable object through one property, Data, which holds a
 * BattleParameterBase encoded by ES3UserType_BattleParameterBase. The array type wraps this
 * handler for BattleParameter[].
 */
using UnityEngine;
using ES3Internal;

namespace ES3Types
{
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[]{"Data"})]
	public class ES3UserType_BattleParameter : ES3ScriptableObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_BattleParameter() : base(typeof(BattleParameter))
		{ Instance = this; priority = 1;}


		protected override void WriteScriptableObject(object obj, ES3Writer writer)
		{
			var instance = (BattleParameter)obj;
			// The same handler instance is passed on read, so write and read agree on how Data is
			// encoded.
			writer.WriteProperty("Data", instance.Data, ES3UserType_BattleParameterBase.Instance);
		}

		protected override void ReadScriptableObject<T>(ES3Reader reader, object obj)
		{
			var instance = (BattleParameter)obj;
			foreach(var propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					case "Data":
						instance.Data = reader.Read<BattleParameterBase>(ES3UserType_BattleParameterBase.Instance);
						break;
					default:
						// Names other than Data are skipped, so data holding extra properties
						// still loads.
						reader.Skip();
						break;
				}
			}
		}
	}


	public class ES3UserType_BattleParameterArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_BattleParameterArray() : base(typeof(BattleParameter[]), ES3UserType_BattleParameter.Instance)
		{
			Instance = this;
		}
	}
}
