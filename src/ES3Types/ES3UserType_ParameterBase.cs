/*
 * Serialises a plain ParameterBase object as ten properties: Condition through the type manager
 * and nine int stats, including HP and MaxHP. These are the same keys BattleParameterBase uses for
 * its matching fields, but each handler reads only into its own type. The reader-only ReadObject
 * builds a new ParameterBase and fills it through the two-argument overload.
 */
using UnityEngine;
using System;
using ES3Internal;

namespace ES3Types
{
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[] { "Condition", "MaxHP", "str", "vit", "agi", "iq", "pie", "luc", "Exp", "HP" })]
	public class ES3UserType_ParameterBase : ES3ObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_ParameterBase() : base(typeof(ParameterBase)){ Instance = this; priority = 1; }

		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (ParameterBase)obj;
			
			
			// Condition is written first here but near the end in the BattleParameterBase handler;
			// since reading matches names, the order has no effect on loading.
			writer.WriteProperty("Condition", instance.Condition, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(Condition), true));
			writer.WriteProperty("MaxHP", instance.MaxHP, ES3Type_int.Instance);
			writer.WriteProperty("str", instance.str, ES3Type_int.Instance);
			writer.WriteProperty("vit", instance.vit, ES3Type_int.Instance);
			writer.WriteProperty("agi", instance.agi, ES3Type_int.Instance);
			writer.WriteProperty("iq", instance.iq, ES3Type_int.Instance);
			writer.WriteProperty("pie", instance.pie, ES3Type_int.Instance);
			writer.WriteProperty("luc", instance.luc, ES3Type_int.Instance);
			writer.WriteProperty("Exp", instance.Exp, ES3Type_int.Instance);
			// HP and MaxHP are stored independently and loaded exactly as held, with no range
			// check between them.
			writer.WriteProperty("HP", instance.HP, ES3Type_int.Instance);
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (ParameterBase)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "Condition":
						instance.Condition = reader.Read<Condition>();
						break;
					case "MaxHP":
						instance.MaxHP = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "str":
						instance.str = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "vit":
						instance.vit = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "agi":
						instance.agi = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "iq":
						instance.iq = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "pie":
						instance.pie = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "luc":
						instance.luc = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "Exp":
						instance.Exp = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "HP":
						instance.HP = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					default:
						// Unrecognised keys are skipped, and keys missing from the data leave
						// fields unchanged.
						reader.Skip();
						break;
				}
			}
		}

		protected override object ReadObject<T>(ES3Reader reader)
		{
			// Requires a parameterless ParameterBase constructor, whose defaults remain for any
			// absent key.
			var instance = new ParameterBase();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}


	public class ES3UserType_ParameterBaseArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Captures ES3UserType_ParameterBase.Instance when constructed, so that handler must exist
		/// first.
		/// </summary>
		public ES3UserType_ParameterBaseArray() : base(typeof(ParameterBase[]), ES3UserType_ParameterBase.Instance)
		{
			Instance = this;
		}
	}
}
