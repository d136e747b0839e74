/*
 * Saves and loads a MapSaveData component: three lists of bool arrays, one bool, one int and a
 * list of Vector3Int positions. The list handlers come from the type manager on each write, and
 * reading uses generic Read<T> so the same list types are resolved from the type argument.
 * Properties are matched by name, and absent ones leave the component's fields as they were.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ES3Internal;

namespace ES3Types
{
	[UnityEngine.Scripting.PreserveAttribute]
	[ES3PropertiesAttribute(new string[] { "IsMapped", "IsBrokenEventMass", "IsOpenTrap", "IsVisibleTrap", "FloorMax", "PosNPC" })]
	public class ES3UserType_MapSaveData : ES3ComponentType
	{
		public static ES3Type Instance = null;

		public ES3UserType_MapSaveData() : base(typeof(MapSaveData))
		{ Instance = this; priority = 1;}


		protected override void WriteComponent(object obj, ES3Writer writer)
		{
			var instance = (MapSaveData)obj;
			// Each List<bool[]> is saved whole, so every inner array keeps its own length; nothing
			// here requires the rows to be the same size.
			writer.WriteProperty("IsMapped", instance.IsMapped, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(List<System.Boolean[]>), true));
			writer.WriteProperty("IsBrokenEventMass", instance.IsBrokenEventMass, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(List<System.Boolean[]>), true));
			writer.WriteProperty("IsOpenTrap", instance.IsOpenTrap, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(List<System.Boolean[]>), true));
			writer.WriteProperty("IsVisibleTrap", instance.IsVisibleTrap, ES3Type_bool.Instance);
			writer.WriteProperty("FloorMax", instance.FloorMax, ES3Type_int.Instance);
			writer.WriteProperty("PosNPC", instance.PosNPC, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(List<Vector3Int>), true));
		}

		protected override void ReadComponent<T>(ES3Reader reader, object obj)
		{
			var instance = (MapSaveData)obj;
			foreach(var propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					case "IsMapped":
						// Assignment replaces the component's list with the loaded one rather than
						// merging into it.
						instance.IsMapped = reader.Read<List<System.Boolean[]>>();
						break;
					case "IsBrokenEventMass":
						instance.IsBrokenEventMass = reader.Read<List<System.Boolean[]>>();
						break;
					case "IsOpenTrap":
						instance.IsOpenTrap = reader.Read<List<System.Boolean[]>>();
						break;
					case "IsVisibleTrap":
						instance.IsVisibleTrap = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "FloorMax":
						instance.FloorMax = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "PosNPC":
						// PosNPC is restored as a list of integer grid positions through the
						// library's Vector3Int handling.
						instance.PosNPC = reader.Read<List<Vector3Int>>();
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}
	}


	public class ES3UserType_MapSaveDataArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_MapSaveDataArray() : base(typeof(MapSaveData[]), ES3UserType_MapSaveData.Instance)
		{
			Instance = this;
		}
	}
}
