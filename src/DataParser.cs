/*
 * Turns tab-separated text tables into objects by reflection. _ReadFile loads a table's text
 * through ResourceManager, and _Init splits it into lines and stores each parsed row in a
 * dictionary keyed by its id. _ParseLine maps each column onto the public field of T at the same
 * index and picks a converter by that field's type. A row is dropped if its column count differs
 * from T's field count, if its first field is not UInt32, or if parsing throws.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

public class DataParser 
{
	private static string filePath = string.Empty;	
	
	
	public static string _ReadFile( string file_name )
	{
		// The last requested name is kept in a static field shared by all tables.
		filePath = file_name;
		string path = SystemBasis<ResourceManager>.Instance.FormatTablePath(file_name);
		string file = SystemBasis<ResourceManager>.Instance.ReadTextAsset(path, file_name);
		return file;
	}

	public static void _Init<T>(string file, Dictionary<UInt32, T> _data) where T : class, new ()
	{
		string[] lines = file.Split('\n');

		for (int i = 0; i < lines.Length; ++i)
		{
			if (lines[i] == string.Empty) continue;

			// UInt32.MaxValue marks "no id"; a row is stored only when parsing returned an object
			// and replaced this marker.
			UInt32 id = UInt32.MaxValue;
			T temp = null;
			try
			{
				// Exceptions from a bad row are swallowed here, so one row does not stop the rest
				// of the file from loading.
				temp = _ParseLine<T>(lines[i], ref id);		
			}
			catch(Exception)
			{

			}
			
			if (temp != null && id != UInt32.MaxValue)
			{
				if (!_data.ContainsKey(id))
				{
					_data.Add(id, temp);
				}
				else
				{
					// A repeated id overwrites the earlier row, so the last occurrence in the file
					// wins.
					_data[id] = temp;
				}
			}
		}
		
	}

	public static T _ParseLine<T>(string line, ref UInt32 id) where T : class, new()
	{
		
		Type infoType = typeof(T);

		// Carriage returns and line feeds are trimmed from both ends, which removes the CR left by
		// CRLF line endings after the split on newline.
		string trimLine = line.Trim("\r\n".ToCharArray());
		string[] cols = trimLine.Split('\t');

		FieldInfo[] fields = infoType.GetFields();
		if (fields.Length != cols.Length)
		{
			// A line made only of a vertical tab followed by a backspace is dropped without
			// logging; any other mismatch is logged before returning null.
			if ( trimLine == "\v\b")
			{
				return null;
			}
			LogManager.LogError("Excel表 和 Class中，列不一致: "+ 
			                    infoType.ToString() + ",出错行号：" + line + ",出错ID：" + (int)id + ",class列数:" + fields.Length + ",表中列数:" + cols.Length
			                    );
			return null;
		}
		T temp = new T();

		try
		{
			// The id is read from column 0 only when the first public field is UInt32; otherwise
			// no branch runs and the method returns null.
			if (fields[0].FieldType == typeof(UInt32))
			{
				id = UInt32.Parse(cols[0]);
				for (int i = 0; i < fields.Length; ++i)
				{
					FieldInfo field = fields[i];
					object _value = null;
					if (field.FieldType == typeof(UInt32))
					{
						// Empty numeric cells become 0 for UInt32, int and float fields instead of
						// throwing.
						_value = cols[i] == string.Empty ? 0 : UInt32.Parse(cols[i]);
					}
					else if (field.FieldType == typeof(UInt32[]))
					{
						_value = Util.GetArticle_Uint(cols[i]);
					}
					else if (field.FieldType == typeof(UInt32[,]))
					{
						_value = Util.GetArticle_Uint_v2(cols[i]);
					}
					else if (field.FieldType == typeof(int[]))
					{
						_value = Util.GetArticle_Int(cols[i]);
					}
					else if (field.FieldType == typeof(List<int>))
					{
						_value = Util.GetList_Int(cols[i]);
					}
					else if (field.FieldType == typeof(int[,]))
					{
						_value = Util.GetArticle_Int_v2(cols[i]);
					}
					else if (field.FieldType == typeof(List<int[]>))
					{
						_value = Util.GetArticle_Int_List(cols[i]);
					}
					else if (field.FieldType == typeof(int))
					{
						_value = cols[i] == string.Empty ? 0 : int.Parse(cols[i]);
					}
					else if (field.FieldType == typeof(float))
					{
						_value = cols[i] == string.Empty ? 0 : Util.ParseFloat(cols[i]);
					}
					else if (field.FieldType == typeof(float[]))
					{
						_value = Util.GetArticle_Float(cols[i]);
					}
					else if (field.FieldType == typeof(List<float[]>))
					{
						_value = Util.GetArticle_Float_List(cols[i]);
					}
					else if (field.FieldType == typeof(string))
					{
						// The two-character sequence backslash then n inside a cell becomes a real
						// line break.
						_value = cols[i].Replace("\\n", "\n");
					}
					else if (field.FieldType == typeof(string[]))
					{
						_value = Util.GetArticle_String(cols[i]);
					}
					else if (field.FieldType == typeof(string[,]))
					{
						_value = Util.GetStringFiveDimensional(cols[i]);
					}
					else if (field.FieldType == typeof(Dictionary<string, string>))
					{
						_value = Util.GetNewbee_GuidanceTriggers(cols[i]);
					}
					else if (field.FieldType == typeof(List<Dictionary<string, string>>))
					{
						_value = Util.GetList_Dic_StringType(cols[i]);
					}
					else if (field.FieldType == typeof(Dictionary<int, int>))
					{
						_value = Util.GetDic_IntType(cols[i]);
					}
					else if (field.FieldType == typeof(SortedDictionary<int, int>))
					{
						_value = Util.GetDicSorted_IntType(cols[i]);
					}
					else if (field.FieldType == typeof(Vector2))
					{
						_value = Util.GetVector2(cols[i]);
					}
					else if (field.FieldType == typeof(List<Vector2>))
					{
						_value = Util.GetVector2List(cols[i]);
					}
					else if (field.FieldType == typeof(List<List<Vector2>>))
					{
						_value = Util.GetVector2ListList(cols[i]);
					}
					else if (field.FieldType == typeof(Vector3))
					{
						_value = Util.GetVector3(cols[i]);
					}
					else if (field.FieldType == typeof(Vector3[]))
					{
						_value = Util.GetVector3Array(cols[i]);
					}
					else if (field.FieldType == typeof(bool)) 
					{
						// Only the exact text "1" is true; "0", "true" or an empty cell all give
						// false.
						_value = cols[i] == "1" ? true : false;
					}
					
					//新的数据类型，写到前面
					if (_value != null)
					{
					// Fields whose type matches none of the branches get no value and keep what
					// new T() gave them.
					field.SetValue(temp, _value);
					}
				}
				return temp;
			}
		}
		catch ( Exception )
		{
		}



		return null;
	}


}
