/*
 * Asset data holding named sheets, each a list of rows with a number, a name, a method string and
 * text in four languages.
 */
using UnityEngine;
using System.Collections.Generic;

public class Entity_Novel : ScriptableObject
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
		public string Name;
		public string Method;
		public string Lang_Ja;
		public string Lang_En;
		public string Lang_Tw;
		public string Lang_Cn;
	}
}
