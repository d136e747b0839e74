/*
 * Serialises InputCommand on ES3Type directly, overriding Write and Read itself instead of the
 * object or component hooks used by the other handlers. Write emits seven properties, with Item
 * stored as a reference; Read builds a new InputCommand on every call and pulls property names
 * from the reader until it returns null.
 */
using UnityEngine;
using System;
using ES3Internal;

namespace ES3Types
{
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[] { "SelectedCommand", "Target", "TargetParty", "TargetEnemy", "MagicClass", "Number", "Item" })]
	public class ES3UserType_InputCommand : ES3Type
	{
		public static ES3Type Instance = null;

		public ES3UserType_InputCommand() : base(typeof(InputCommand)){ Instance = this; priority = 1; }

		public override void Write(object obj, ES3Writer writer)
		{
			var instance = (InputCommand)obj;
			
			
			// Enum handlers for SelectedCommand and MagicClass are fetched from the type manager
			// on every write.
			writer.WriteProperty("SelectedCommand", instance.SelectedCommand, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(SelectedCommand), true));
			writer.WriteProperty("Target", instance.Target, ES3Type_int.Instance);
			writer.WriteProperty("TargetParty", instance.TargetParty, ES3Type_int.Instance);
			writer.WriteProperty("TargetEnemy", instance.TargetEnemy, ES3Type_int.Instance);
			writer.WriteProperty("MagicClass", instance.MagicClass, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(MagicClass), true));
			writer.WriteProperty("Number", instance.Number, ES3Type_int.Instance);
			writer.WritePropertyByRef("Item", instance.Item);
		}

		public override object Read<T>(ES3Reader reader)
		{
			var instance = new InputCommand();
			string propertyName;
			// A null from ReadPropertyName ends the object; the property count is not known in
			// advance, so an empty object yields an InputCommand with its constructor defaults.
			while((propertyName = reader.ReadPropertyName()) != null)
			{
				switch(propertyName)
				{
					
					case "SelectedCommand":
						instance.SelectedCommand = reader.Read<SelectedCommand>();
						break;
					case "Target":
						instance.Target = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "TargetParty":
						instance.TargetParty = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "TargetEnemy":
						instance.TargetEnemy = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "MagicClass":
						instance.MagicClass = reader.Read<MagicClass>();
						break;
					case "Number":
						instance.Number = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "Item":
						// Item is read with ES3UserType_Item, paired with the WritePropertyByRef
						// call in Write; that handler reads no fields of its own.
						instance.Item = reader.Read<Item>(ES3UserType_Item.Instance);
						break;
					default:
						reader.Skip();
						break;
				}
			}
			return instance;
		}
	}


	public class ES3UserType_InputCommandArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Needs ES3UserType_InputCommand constructed first so the element handler passed here is
		/// not null.
		/// </summary>
		public ES3UserType_InputCommandArray() : base(typeof(InputCommand[]), ES3UserType_InputCommand.Instance)
		{
			Instance = this;
		}
	}
}
