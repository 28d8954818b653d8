/*
 * Caches one table's rows in a dictionary keyed by UInt32 id and loads the file lazily. Init or
 * PreInit records the file name, and while _init is false the first read through _data_dummy,
 * GetData or GetMap parses the file with DataParser.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DataTableBase<T> where T : class, new()
{
	protected string fileName = string.Empty;
	protected bool _init = false;

	private Dictionary<UInt32, T> data_dummy;
	protected Dictionary<UInt32, T> _data_dummy
	{
		get
		{
			if (!this._init)
			{
				this.RealInitTable();
			}
			return this.data_dummy;
		}
		set
		{
			this.data_dummy = value;
		}
	}

	public virtual void Clear()
	{
		this.data_dummy.Clear();
	}

	void RealInitTable()
	{
		// Nothing loads until Init or PreInit has recorded a file name.
		if (this.fileName != string.Empty && !this._init)
		{
			DataParser._Init<T>(DataParser._ReadFile(this.fileName), this.data_dummy);
			AfterInit(fileName);
		}
	}

	public virtual void PreInit(string file, bool bForceRefresh= false)
	{
		if (GameDefines.USE_LOCAL_TABLE)
		{
			file = file.Replace(".zip", ".txt");
		}
		
		if (_init && !bForceRefresh) return;
		
		if (fileName == string.Empty) fileName = file;
		DataParser._Init<T>(DataParser._ReadFile(file), _data_dummy);
		AfterInit(file);
	}

	public virtual void Init(string file, bool bForceRefresh= false)
	{
		if (GameDefines.USE_LOCAL_TABLE) file = file.Replace(".zip", ".txt");

		if (_init && !bForceRefresh) return;
		if (fileName == string.Empty) fileName = file;
	}

	public virtual void AfterInit(string file)
	{
		// Overrides must call this base method; without it _init stays false and every lazy access
		// tries to load the file again.
		_init = true;
	}

	//查询某条数据项
	public T GetData(int key)
	{
		UInt32 _key = (UInt32)key;

		// Rows already loaded are returned directly; only a miss before loading triggers a load
		// and a second lookup.
		if (data_dummy != null && data_dummy.ContainsKey(_key))
			return data_dummy[_key];

		//Table数据没有找到
		if (!_init) {
			RealInitTable();
			if (data_dummy != null && data_dummy.ContainsKey(_key))
				return data_dummy[_key];
		}

		LogManager.LogWarning(ToString() + "表数据错误！id：" + key);
		return null;
	}
	
	public bool HasData(int key)
	{
		UInt32 _key = (UInt32)key;
		
		// Unlike GetData, this never loads the table, so it returns false for every key until
		// something else triggers loading.
		if (data_dummy != null && data_dummy.ContainsKey(_key))
			return true;
		return false;
	}

	public Dictionary<UInt32, T> GetMap()
	{
		if (!_init)
		{
			RealInitTable();
		}
		return this._data_dummy;
	}

	public int Count
	{
		get
		{
			// Count never triggers a load either and reports 0 while _init is false.
			if (this._init)
			{
				return this._data_dummy.Count;
			}
			return 0;
		}
	}
}
