/*
 * Loads comma-separated text tables from Unity Resources into the static AllTable, keyed by table
 * name, then row key, then column name, and answers lookups from it. ReadLocalData reads an index
 * asset that lists table files and parses each one with SetLocalData. It then fills the static
 * count fields through SetDataByTable. Every lookup and count needs the tables loaded first, and a
 * missing table, row or column surfaces as KeyNotFoundException from the dictionary indexers.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System.Text;

public class LocalData {
	public static Dictionary<string, Dictionary<string,Dictionary<string,string>>> AllTable = new Dictionary<string, Dictionary<string,Dictionary<string, string>>>();

	//  读取本地二维数组
	public static void ReadLocalData(string path)
	{
		GameLog.Log(GameLog.IsDeBug);
		GameLog.Log("reading -------------------------------");
		TargetPath = path;
		//加载按表名搜索文件
		string nameData = LoadDataByFile("LocalData/localData");
		// The index is split on commas and the last piece is never loaded, so a list like
		// "a.txt,b.txt," loads a and b; each name is cut at its first dot before loading.
		string[] names = nameData.Split(',');

		for (int i = 0; i <names.Length-1; i++)
		{
			string tableStr = LoadDataByFile("LocalData/" + names[i].Split('.')[0]);
			SetLocalData(tableStr,names[i].Split('.')[0]);
		}
		SetDataByTable();
	}

	public static void WriteByUTF8(string path, string myString)
	{
		StreamWriter writer = new StreamWriter(path, false, Encoding.UTF8);
		
		var UTF8 = new UTF8Encoding();
		// The string is encoded to UTF-8 bytes and decoded back before writing; the file is
		// overwritten, not appended, and ends with a line break.
		var ss = UTF8.GetBytes(myString.ToCharArray());
		var msg = UTF8.GetString(ss);
		writer.WriteLine(msg);  
		writer.Flush();  
		writer.Close(); 
	}

	public static void SetLocalData(string content,string tableName)
	{
		if (content == null || content.Length == 0) {
			return;
		}
		
		string[] lines = content.Split('\n');
		string[] attribute = lines[0].Split(',');
		Dictionary<string, Dictionary<string, string>> Table = new Dictionary<string, Dictionary<string, string>> ();
		for (int i = 1; i < lines.Length - 1; i++) {
			Dictionary<string,string> newLine = new Dictionary<string, string>();
			string[] lineData = lines[i].Split (',');
			for (int j = 0; j < lineData.Length; j++) {
				// Column names and values are trimmed, which also drops a trailing \r, but the row
				// key is the raw first field; a row with more fields than the header throws
				// IndexOutOfRangeException.
				newLine.Add(attribute[j].Trim(),lineData[j].Trim());
			}
			// A repeated row key, or the same table name loaded twice, makes Dictionary.Add throw
			// ArgumentException.
			Table.Add(lineData[0],newLine);
		}
		AllTable.Add(tableName,Table);
	}

	
	public static string LoadDataByFile(string path)
	{
		TextAsset data = (TextAsset)Resources.Load(path);
		// Resources.Load takes a path under a Resources folder without extension and returns null
		// when nothing is found, which makes this line throw.
		return data.text;
	}

	public static List<string> GetAllFilePath (string path) {
		List<string> AllPath = new List<string> ();
		DirectoryInfo folder = new DirectoryInfo(path);
		foreach (FileInfo file in folder.GetFiles("*.txt"))
		{
			// Only the bare names of .txt files lying directly in the folder are collected, not
			// full paths.
			AllPath.Add(file.Name);
		}
		return AllPath;
	}

	public static void SetDataByTable () {
		// Each value is the row count of its table, so all six tables must already be loaded;
		// TaskNum is one less than the Task table's row count.
		RoleMaxLevel = GetTableCount ("11roleLvUp");
		RoleTypeNum = GetTableCount ("role");
		CarTypeNum = GetTableCount ("car");
		CarMaxLevel = GetTableCount ("11CarLvUp");
		ArmTypeNum = GetTableCount ("arm");
		TaskNum = GetTableCount ("Task") - 1;
	}

	/// <summary>
	/// 获取完整表
	/// </summary>
	/// <returns>The table.</returns>
	/// <param name="tableName">Table name.</param>
	public static Dictionary<string, Dictionary<string, string>> GetTable (string tableName) {
		return AllTable [tableName];
	}

	/// <summary>
	/// 获取一行
	/// </summary>
	/// <returns>The table line.</returns>
	/// <param name="tableName">Table name.</param>
	/// <param name="lineKey">Line key.</param>
	public static Dictionary<string, string> GetTableLine (string tableName,string lineKey) {
		return GetTable (tableName) [lineKey];
	}

	/// <summary>
	/// 根据表，手动续表中确定的key，及此行key下的字段key，获得数据
	/// </summary>
	/// <returns>The value.</returns>
	/// <param name="tableName">Table name.</param>
	/// <param name="lineKey">Line key.</param>
	/// <param name="key">Key.</param>
	public static string GetValue (string tableName,string lineKey,string key) {
		return GetTableLine (tableName, lineKey) [key];
	}

	/// <summary>
	/// 获取整列数据
	/// </summary>
	/// <returns>The attributes.</returns>
	/// <param name="tableName">Table name.</param>
	/// <param name="attribute">Attribute.</param>
	public static List<string> GetAttributes (string tableName,string attribute) {
		List<string> num = new List<string> ();
		 Dictionary<string, Dictionary<string, string>> table = AllTable [tableName];
		// Values come out in the table's enumeration order, one per row; a row without the column
		// throws.
		foreach (KeyValuePair<string, Dictionary<string, string>> s in table) {
			num.Add(s.Value [attribute]);
		}
		return num;
	}

	/// <summary>
	/// 获取某表行数
	/// </summary>
	/// <returns>The table count.</returns>
	/// <param name="tableName">Table name.</param>
	public static int GetTableCount (string tableName) {
		return AllTable [tableName].Count;
	}
	
	public static int RoleMaxLevel;
	public static int RoleTypeNum;
	public static int CarMaxLevel;
	public static int CarTypeNum;
	public static int ArmMaxLevel;
	public static int ArmTypeNum;
	public static int TaskNum;
	public static string TargetPath;
}
