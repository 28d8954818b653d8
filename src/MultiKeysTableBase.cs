/*
 * Loads a table eagerly in Init, filling each row object from its tab-separated columns by
 * reflection and passing it to InsertMap. InsertMap does nothing here and can be overridden to
 * build a lookup such as m_map.
 */
using UnityEngine;
using System.Collections;
using System.Reflection;

public class MultiKeysTableBase<T> : DataTableBase<T> where T : class, new()
{
	protected Hashtable m_map;

	public override void Init(string file, bool bForceRefresh= false)
	{
		if (_init && !bForceRefresh) return;

		// Unlike the base Init, this neither rewrites .zip to .txt nor records the name in
		// fileName.
		string datafile = DataParser._ReadFile(file);

		string[] lines = datafile.Split('\n');
		FieldInfo[] fields;
		for (int i = 0; i < lines.Length; i++)
		{
			string srcLine = lines[i];
			if(string.Empty == lines[i])
			{
				continue;
			}
			T temp = new T();
			string trimLine = srcLine.Trim("\r\n".ToCharArray());
			string[] cols = trimLine.Split('\t');

			fields = temp.GetType().GetFields();
			if(fields.Length != cols.Length)
			{
				// A column-count mismatch stops the whole load at that row and leaves _init false,
				// so a later Init reads the file again.
				return;
			}

			try
			{
				this.SetFieldsData(ref fields, cols, temp);
				this.InsertMap (temp);
			}
			catch(System.Exception ex)
			{
				// A row that throws during parsing or InsertMap is logged and skipped, and loading
				// continues with the next row.
				LogManager.LogError(ex.ToString());
			}
		}
		_init = true;
	}

	public virtual void InsertMap (T data)
	{}

	public void SetFieldsData<T0>(ref FieldInfo[] fields, string[] cols, T0 temp)
	{
		for (int i = 0; i < fields.Length; i++)
		{
			FieldInfo field = fields[i];
			object _value = null;
			if (field.FieldType == typeof(System.UInt32))
			{
				// Parse is called directly, so an empty numeric cell throws and the row is
				// dropped, unlike DataParser, which maps empty cells to 0; strings are also stored
				// without the line-break replacement DataParser applies.
				_value = System.UInt32.Parse(cols[i]);
			}
			else if (field.FieldType == typeof(System.UInt32[]))
			{
				_value = Util.GetArticle_Uint(cols[i]);
			}
			else if (field.FieldType == typeof(uint[,]))
			{
				_value = Util.GetArticle_Uint_v2(cols[i]);
			}
			else if (field.FieldType == typeof(System.Int32))
			{
				_value = System.Int32.Parse(cols[i]);
			}
			else if (field.FieldType == typeof(int[]))
			{
				_value = Util.GetArticle_Int(cols[i]);
			}
			else if (field.FieldType == typeof(int[,]))
			{
				_value = Util.GetArticle_Int_v2(cols[i]);
			}
			else if (field.FieldType == typeof(System.Single))
			{
				_value = System.Single.Parse(cols[i]);
			}
			else if (field.FieldType == typeof(float[]))
			{
				_value = Util.GetArticle_Float(cols[i]);
			}
			else if (field.FieldType == typeof(System.String))
			{
				_value = cols[i];
			} 
			else if (field.FieldType == typeof(string[]))
			{
				_value = Util.GetArticle_String(cols[i]);
			}
			else if (field.FieldType == typeof(System.Boolean)) 
			{
				_value = cols[i] == "1" ? true : false;
			}

			
			//新的数据类型，写到前面
			if (_value != null)
			{
				field.SetValue(temp, _value);
			}
		}
		
	}
}
