/*
 * Asset data holding named sheets of rows, each with a number, a heart count, names in two
 * languages and captions in four languages.
 */
using UnityEngine;
using System.Collections.Generic;

public class Entity_Pockle : ScriptableObject
{
	public List<Sheet> sheets = new List<Sheet>();

	[System.Serializable]
	public class Sheet
	{
		public string name = string.Empty;
		public List<Param> list = new List<Param>();
	}

	[System.Serializable]
	public class Param
	{
		public int Number;
		public int Heart;
		public string Name_Ja;
		public string Name_En;
		public string Caption_Ja;
		public string Caption_En;
		public string Caption_Tw;
		public string Caption_Cn;
	}
}
