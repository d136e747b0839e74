/*
 * Stores an EventFlag object for Easy Save as eighteen bool properties, each written with
 * ES3Type_bool and read back under the same name. ReadObject with only a reader makes a new
 * EventFlag and passes it to the filling overload, so loading into a new object and into an
 * existing one share the same switch. Flags missing from the data keep their current values, and
 * names the switch does not know are skipped.
 */
using UnityEngine;
using System;
using ES3Internal;

namespace ES3Types
{
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[] { "IsAddedSecondPlayer", "IsAddedThirdPlayer", "HasBrokenRubble", "HasBrokenBarrier", "IsPlayingInsertMovie", "IsPlaying9FMovie", "IsOpenGuild", "IsEnableUseElevator", "IsOpenFloor6Stair", "IsBeatBossFloor7", "IsBeatBossFloor8", "IsClearFloor10Event", "IsClear", "IsBeatAvalon", "HasBraveSword", "HasBraveShield", "HasBraveArmor", "HasBraveHelmet" })]
	public class ES3UserType_EventFlag : ES3ObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_EventFlag() : base(typeof(EventFlag)){ Instance = this; priority = 1; }

		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (EventFlag)obj;
			
			
			// Write order sets the order in the data but not how it loads, because reading matches
			// names, not positions.
			writer.WriteProperty("IsAddedSecondPlayer", instance.IsAddedSecondPlayer, ES3Type_bool.Instance);
			writer.WriteProperty("IsAddedThirdPlayer", instance.IsAddedThirdPlayer, ES3Type_bool.Instance);
			writer.WriteProperty("HasBrokenRubble", instance.HasBrokenRubble, ES3Type_bool.Instance);
			writer.WriteProperty("HasBrokenBarrier", instance.HasBrokenBarrier, ES3Type_bool.Instance);
			writer.WriteProperty("IsPlayingInsertMovie", instance.IsPlayingInsertMovie, ES3Type_bool.Instance);
			// The key must match its case label exactly, including the 9F characters, or the value
			// written here is skipped on load.
			writer.WriteProperty("IsPlaying9FMovie", instance.IsPlaying9FMovie, ES3Type_bool.Instance);
			writer.WriteProperty("IsOpenGuild", instance.IsOpenGuild, ES3Type_bool.Instance);
			writer.WriteProperty("IsEnableUseElevator", instance.IsEnableUseElevator, ES3Type_bool.Instance);
			writer.WriteProperty("IsOpenFloor6Stair", instance.IsOpenFloor6Stair, ES3Type_bool.Instance);
			writer.WriteProperty("IsBeatBossFloor7", instance.IsBeatBossFloor7, ES3Type_bool.Instance);
			writer.WriteProperty("IsBeatBossFloor8", instance.IsBeatBossFloor8, ES3Type_bool.Instance);
			writer.WriteProperty("IsClearFloor10Event", instance.IsClearFloor10Event, ES3Type_bool.Instance);
			writer.WriteProperty("IsClear", instance.IsClear, ES3Type_bool.Instance);
			writer.WriteProperty("IsBeatAvalon", instance.IsBeatAvalon, ES3Type_bool.Instance);
			writer.WriteProperty("HasBraveSword", instance.HasBraveSword, ES3Type_bool.Instance);
			writer.WriteProperty("HasBraveShield", instance.HasBraveShield, ES3Type_bool.Instance);
			writer.WriteProperty("HasBraveArmor", instance.HasBraveArmor, ES3Type_bool.Instance);
			writer.WriteProperty("HasBraveHelmet", instance.HasBraveHelmet, ES3Type_bool.Instance);
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (EventFlag)obj;
			// The loop runs once per stored property; an object with no properties leaves every
			// flag unchanged.
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					// Each case reads one bool and assigns it directly, with no check across
					// flags, so any combination such as IsClear without IsBeatAvalon loads as
					// stored.
					case "IsAddedSecondPlayer":
						instance.IsAddedSecondPlayer = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "IsAddedThirdPlayer":
						instance.IsAddedThirdPlayer = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "HasBrokenRubble":
						instance.HasBrokenRubble = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "HasBrokenBarrier":
						instance.HasBrokenBarrier = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "IsPlayingInsertMovie":
						instance.IsPlayingInsertMovie = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "IsPlaying9FMovie":
						instance.IsPlaying9FMovie = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "IsOpenGuild":
						instance.IsOpenGuild = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "IsEnableUseElevator":
						instance.IsEnableUseElevator = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "IsOpenFloor6Stair":
						instance.IsOpenFloor6Stair = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "IsBeatBossFloor7":
						instance.IsBeatBossFloor7 = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "IsBeatBossFloor8":
						instance.IsBeatBossFloor8 = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "IsClearFloor10Event":
						instance.IsClearFloor10Event = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "IsClear":
						instance.IsClear = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "IsBeatAvalon":
						instance.IsBeatAvalon = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "HasBraveSword":
						instance.HasBraveSword = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "HasBraveShield":
						instance.HasBraveShield = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "HasBraveArmor":
						instance.HasBraveArmor = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					// Adding a flag needs both a WriteProperty line and a case here with the same
					// key; with only the write, the value is saved but skipped when loading.
					case "HasBraveHelmet":
						instance.HasBraveHelmet = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					default:
						// Skip consumes the value of an unknown key so the reader is positioned at
						// the next property name.
						reader.Skip();
						break;
				}
			}
		}

		protected override object ReadObject<T>(ES3Reader reader)
		{
			// EventFlag needs a parameterless constructor, and its initial flag values are what
			// any absent key leaves in place.
			var instance = new EventFlag();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}


	public class ES3UserType_EventFlagArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Takes ES3UserType_EventFlag.Instance at construction time, which is null until that
		/// handler has been built.
		/// </summary>
		public ES3UserType_EventFlagArray() : base(typeof(EventFlag[]), ES3UserType_EventFlag.Instance)
		{
			Instance = this;
		}
	}
}
