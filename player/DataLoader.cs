// Reads src/Data/*.csv into the assets the scenes reference, as Unity loads a scene's assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static class DataLoader
	{
		static string DataDir { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }

		/// Sheets 0 Tutorial, 1 Main, 2 Shop.
		public static Entity_Novel Novel()
		{
			var novel = ScriptableObject.CreateInstance<Entity_Novel>();
			foreach (var sheet in new[] { "Tutorial", "Main", "Shop" })
				novel.sheets.Add(new Entity_Novel.Sheet { name = sheet, list = Rows<Entity_Novel.Param>("Novel_" + novel.sheets.Count + ".csv") });
			return novel;
		}

		public static Entity_Pockle Pockle()
		{
			var pockle = ScriptableObject.CreateInstance<Entity_Pockle>();
			pockle.sheets.Add(new Entity_Pockle.Sheet { name = "Pockle", list = Rows<Entity_Pockle.Param>("Pockle.csv") });
			return pockle;
		}

		/// One row per line after the header; each column fills the field of the same name.
		static List<T> Rows<T>(string file) where T : new()
		{
			var lines = File.ReadAllLines(Path.Combine(DataDir, file));
			var fields = Array.ConvertAll(lines[0].Split(','), n => typeof(T).GetField(n.Trim()));
			var rows = new List<T>();
			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i] == "") continue;
				var cells = lines[i].Split(',');
				var row = new T();
				for (int c = 0; c < fields.Length; c++)
				{
					var value = c < cells.Length ? cells[c] : "";
					fields[c].SetValue(row, fields[c].FieldType == typeof(int) ? (object)(value == "" ? 0 : int.Parse(value)) : value);
				}
				rows.Add(row);
			}
			return rows;
		}
	}
}
