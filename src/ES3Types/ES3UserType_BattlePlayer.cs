/*
 * Saves and loads a BattlePlayer component with eight named properties. InitialBattleParameter is
 * written as a reference to a BattleParameter asset, while BattleParameter is written in full as a
 * BattleParameterBase value, so the live stats are stored in the save and the starting parameters
 * only as a link. Reading goes through ReadComponent, which fills the existing component by
 * property name.
 */
using UnityEngine;
using System;
using ES3Internal;

namespace ES3Types
{
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[] { "InitialBattleParameter", "BattleParameter", "charaName", "ImageNumber", "isMainCharacter", "IsSecondCharacter", "IsThirdCharacter", "PreInputCommand" })]
	public class ES3UserType_BattlePlayer : ES3ComponentType
	{
		public static ES3Type Instance = null;

		public ES3UserType_BattlePlayer() : base(typeof(BattlePlayer))
		{ Instance = this; priority = 1;}


		protected override void WriteComponent(object obj, ES3Writer writer)
		{
			var instance = (BattlePlayer)obj;
			// This by-reference write is paired with a read through ES3UserType_BattleParameter,
			// the scriptable-object handler for that type.
			writer.WritePropertyByRef("InitialBattleParameter", instance.InitialBattleParameter);
			writer.WriteProperty("BattleParameter", instance.BattleParameter, ES3UserType_BattleParameterBase.Instance);
			writer.WriteProperty("charaName", instance.charaName, ES3Type_string.Instance);
			writer.WriteProperty("ImageNumber", instance.ImageNumber, ES3Type_int.Instance);
			writer.WriteProperty("isMainCharacter", instance.isMainCharacter, ES3Type_bool.Instance);
			writer.WriteProperty("IsSecondCharacter", instance.IsSecondCharacter, ES3Type_bool.Instance);
			writer.WriteProperty("IsThirdCharacter", instance.IsThirdCharacter, ES3Type_bool.Instance);
			// PreInputCommand goes through ES3UserType_InputCommand, whose Read builds a new
			// InputCommand, so on load the field gets a new object instead of an updated one.
			writer.WriteProperty("PreInputCommand", instance.PreInputCommand, ES3UserType_InputCommand.Instance);
		}

		protected override void ReadComponent<T>(ES3Reader reader, object obj)
		{
			var instance = (BattlePlayer)obj;
			// Properties missing from the data leave the matching fields as the component already
			// holds them; unknown names are skipped.
			foreach(var propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					case "InitialBattleParameter":
						instance.InitialBattleParameter = reader.Read<BattleParameter>(ES3UserType_BattleParameter.Instance);
						break;
					case "BattleParameter":
						instance.BattleParameter = reader.Read<BattleParameterBase>(ES3UserType_BattleParameterBase.Instance);
						break;
					case "charaName":
						instance.charaName = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "ImageNumber":
						instance.ImageNumber = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "isMainCharacter":
						instance.isMainCharacter = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "IsSecondCharacter":
						instance.IsSecondCharacter = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "IsThirdCharacter":
						instance.IsThirdCharacter = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "PreInputCommand":
						instance.PreInputCommand = reader.Read<InputCommand>(ES3UserType_InputCommand.Instance);
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}
	}


	public class ES3UserType_BattlePlayerArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Relies on ES3UserType_BattlePlayer having been constructed first so that its Instance is
		/// set.
		/// </summary>
		public ES3UserType_BattlePlayerArray() : base(typeof(BattlePlayer[]), ES3UserType_BattlePlayer.Instance)
		{
			Instance = this;
		}
	}
}
