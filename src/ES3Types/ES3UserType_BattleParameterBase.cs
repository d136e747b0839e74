/*
 * Serialises a plain BattleParameterBase object as 25 named properties: stats and HP as ints, MP
 * tables as int arrays, spell flags as bool arrays, enums and skill lists through type-manager
 * handlers, and the four equipment slots as references. ReadObject with only a reader creates a
 * new instance and passes it to the overload that fills an existing object, so both paths share
 * one switch. Reading matches by name, so property order in the data does not matter, but each key
 * must be spelled the same in WriteObject and in its case label.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ES3Internal;

namespace ES3Types
{
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[] { "ClassJob", "Race", "Skills", "SkillsKeisho", "ExpDrain", "MP", "MaxMP", "AttackWeapon", "Shield", "Armor", "Helmet", "CursedItem", "MageMagic", "PriestMagic", "HeroMagic", "MaxHP", "str", "vit", "agi", "iq", "pie", "luc", "Exp", "Condition", "HP" })]
	public class ES3UserType_BattleParameterBase : ES3ObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_BattleParameterBase() : base(typeof(BattleParameterBase)){ Instance = this; priority = 1; }

		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (BattleParameterBase)obj;
			
			
			// Enum and list handlers come from ES3TypeMgr.GetOrCreateES3Type on every call instead
			// of a cached Instance field.
			writer.WriteProperty("ClassJob", instance.ClassJob, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(ClassJob), true));
			writer.WriteProperty("Race", instance.Race, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(Race), true));
			writer.WriteProperty("Skills", instance.Skills, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(List<Skill>), true));
			writer.WriteProperty("SkillsKeisho", instance.SkillsKeisho, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(List<Skill>), true));
			writer.WriteProperty("ExpDrain", instance.ExpDrain, ES3Type_int.Instance);
			writer.WriteProperty("MP", instance.MP, ES3Type_intArray.Instance);
			writer.WriteProperty("MaxMP", instance.MaxMP, ES3Type_intArray.Instance);
			// The four equipment slots are written by reference; on read they come back through
			// the Weapon, Shield, Armor and Helmet handlers, and the Armor and Helmet handlers
			// write and read no fields of their own.
			writer.WritePropertyByRef("AttackWeapon", instance.AttackWeapon);
			writer.WritePropertyByRef("Shield", instance.Shield);
			writer.WritePropertyByRef("Armor", instance.Armor);
			writer.WritePropertyByRef("Helmet", instance.Helmet);
			writer.WriteProperty("CursedItem", instance.CursedItem, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(ItemKind), true));
			writer.WriteProperty("MageMagic", instance.MageMagic, ES3Type_boolArray.Instance);
			writer.WriteProperty("PriestMagic", instance.PriestMagic, ES3Type_boolArray.Instance);
			writer.WriteProperty("HeroMagic", instance.HeroMagic, ES3Type_boolArray.Instance);
			writer.WriteProperty("MaxHP", instance.MaxHP, ES3Type_int.Instance);
			writer.WriteProperty("str", instance.str, ES3Type_int.Instance);
			writer.WriteProperty("vit", instance.vit, ES3Type_int.Instance);
			writer.WriteProperty("agi", instance.agi, ES3Type_int.Instance);
			writer.WriteProperty("iq", instance.iq, ES3Type_int.Instance);
			writer.WriteProperty("pie", instance.pie, ES3Type_int.Instance);
			writer.WriteProperty("luc", instance.luc, ES3Type_int.Instance);
			writer.WriteProperty("Exp", instance.Exp, ES3Type_int.Instance);
			writer.WriteProperty("Condition", instance.Condition, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(Condition), true));
			writer.WriteProperty("HP", instance.HP, ES3Type_int.Instance);
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (BattleParameterBase)obj;
			// Each stored name selects one field; a field whose name is absent keeps the value it
			// already had, which for the reader-only overload is whatever new
			// BattleParameterBase() sets.
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "ClassJob":
						instance.ClassJob = reader.Read<ClassJob>();
						break;
					case "Race":
						instance.Race = reader.Read<Race>();
						break;
					case "Skills":
						instance.Skills = reader.Read<List<Skill>>();
						break;
					case "SkillsKeisho":
						instance.SkillsKeisho = reader.Read<List<Skill>>();
						break;
					case "ExpDrain":
						instance.ExpDrain = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "MP":
						// Assignment puts the array returned by the reader into the field, so MP
						// and MaxMP take the saved arrays instead of keeping the current ones.
						instance.MP = reader.Read<System.Int32[]>(ES3Type_intArray.Instance);
						break;
					case "MaxMP":
						instance.MaxMP = reader.Read<System.Int32[]>(ES3Type_intArray.Instance);
						break;
					case "AttackWeapon":
						instance.AttackWeapon = reader.Read<Weapon>(ES3UserType_Weapon.Instance);
						break;
					case "Shield":
						instance.Shield = reader.Read<Shield>(ES3UserType_Shield.Instance);
						break;
					case "Armor":
						instance.Armor = reader.Read<Armor>(ES3UserType_Armor.Instance);
						break;
					case "Helmet":
						instance.Helmet = reader.Read<Helmet>(ES3UserType_Helmet.Instance);
						break;
					case "CursedItem":
						// CursedItem uses the generic overload, so the ItemKind handler is
						// resolved from the type argument, as the type-manager lookup does on
						// write.
						instance.CursedItem = reader.Read<ItemKind>();
						break;
					case "MageMagic":
						instance.MageMagic = reader.Read<System.Boolean[]>(ES3Type_boolArray.Instance);
						break;
					case "PriestMagic":
						instance.PriestMagic = reader.Read<System.Boolean[]>(ES3Type_boolArray.Instance);
						break;
					case "HeroMagic":
						instance.HeroMagic = reader.Read<System.Boolean[]>(ES3Type_boolArray.Instance);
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
					case "Condition":
						// Condition is written near the end, just before HP, but its position in
						// the data has no effect on which field receives it.
						instance.Condition = reader.Read<Condition>();
						break;
					case "HP":
						instance.HP = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					// A property renamed in WriteObject but not here would arrive under a name
					// with no case, be skipped, and leave its field at its previous value.
					default:
						reader.Skip();
						break;
				}
			}
		}

		protected override object ReadObject<T>(ES3Reader reader)
		{
			// Needs a parameterless BattleParameterBase constructor; the new object is filled in
			// place by the overload above.
			var instance = new BattleParameterBase();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}


	public class ES3UserType_BattleParameterBaseArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// The element handler's Instance is captured when this constructor runs, so
		/// ES3UserType_BattleParameterBase must already exist for it to be non-null.
		/// </summary>
		public ES3UserType_BattleParameterBaseArray() : base(typeof(BattleParameterBase[]), ES3UserType_BattleParameterBase.Instance)
		{
			Instance = this;
		}
	}
}
