/*
 * Keeps settings as key/value pairs in an in-memory Hashtable, and converts numbers, vectors and
 * arrays to and from strings so that every setter stores a string. In the static constructor a
 * persistence strategy is picked by platform. Save encodes the whole table as JSON and passes it
 * to that strategy. IsInitialized reloads the table from the strategy's stored JSON once the
 * strategy reports it is ready. Setters change only memory, so nothing lasts until Save is called.
 * Callers should wait for IsInitialized to return true before reading, because stored data is
 * loaded only there.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;
using System.Collections.Generic;

public static class PlayerPrefsX
{
	/// <summary>
	/// The whole store, keyed by string; it is replaced wholesale by IsInitialized and DeleteAll.
	/// </summary>
	private static Hashtable _db;
	private static PersistenceStrategy _persistence;
	
	static PlayerPrefsX() 
	{
		_db = new Hashtable();
		
		// Android and iOS use the mobile strategy, and every other platform uses the PC/Mac one.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			_persistence = new MobileStrategy();
		}
		else
		{
			_persistence = new PCMacStrategy();
		}
		
		_persistence.Init();
	}
	
	/// <summary>
	/// On each call that returns true, _db is replaced by the decoded stored data when there is
	/// any, so in-memory changes not yet saved are lost.
	/// </summary>
	public static bool IsInitialized()
	{
		if(_persistence.IsInitialized())
		{
			if(!string.IsNullOrEmpty(_persistence.GetData()))
			{
				_db = (Hashtable) MiniParseJSON.JsonDecode(_persistence.GetData());
			}
			return true;
		}
		return false;
	}
	
	public static void Init()
	{
		_persistence.Init();
	}
	
	public static bool HasKey(string key)
	{
		return _db.ContainsKey(key);
	}
	
	public static void SetString(string key, string value)
	{
		// The check is needed because Hashtable.Add throws on a key that already exists, while the
		// indexer overwrites it.
		if(HasKey(key))
		{
			_db[key] = value;
		}
		else
		{
			_db.Add(key, value);
		}
	}
	
	public static string GetString(string key)
	{
		// The Hashtable indexer gives null for a missing key, which becomes an empty string here;
		// a stored value that is not a string makes this cast throw InvalidCastException.
		string ret = (string) _db[key];
		if(ret == null)
		{
			return string.Empty;
		}
		return ret;
	}
	
	public static string GetString(string key, string defaultValue)
	{
		string ret = GetString(key);
		// A stored empty string counts as missing, so it returns defaultValue too.
		if(string.IsNullOrEmpty(ret))
		{
			return defaultValue;
		}
		return ret;
	}
	
	public static void DeleteAll()
	{
		_db.Clear();
		_db = new Hashtable();
	}
	
	public static void DeleteKey(string key)
	{
		_db.Remove(key);
	}
	
	public static float GetFloat(string key)
	{
		var val = GetString(key);
		if(!string.IsNullOrEmpty(val))
		{
			float ret;
			// If TryParse fails it leaves ret at 0, so text that cannot be parsed returns 0 rather
			// than a default.
			float.TryParse(val, out ret);
			return ret;
		}
		
		return default(float);
	}
	
	public static float GetFloat(string key, float defaultValue)
	{
		var val = GetString(key);
		if(string.IsNullOrEmpty(val))
		{
			return defaultValue;
		}
		float ret;
		// Text that cannot be parsed returns 0, not defaultValue; only a missing or empty value
		// gives defaultValue.
		float.TryParse(val, out ret);
		return ret;
	}
	
	public static int GetInt(string key)
	{
		var val = GetString(key);
		if(!string.IsNullOrEmpty(val))
		{
			int ret;
			int.TryParse(val, out ret);
			return ret;
		}
		
		return default(int);
	}
	
	public static int GetInt(string key, int defaultValue)
	{
		var val = GetString(key);
		if(string.IsNullOrEmpty(val))
		{
			return defaultValue;
		}
		
		int ret;
		int.TryParse(val, out ret);
		return ret;
	}
	
	public static void SetFloat(string key, float value)
	{
		// ToString and the TryParse in GetFloat both use the current culture, so a value written
		// under one decimal separator may not read back under another.
		SetString(key, value.ToString());
	}
	
	public static void SetInt(string key, int value)
	{
		SetString(key, value.ToString());
	}
	
	public static bool Save()
	{
		string dbString = MiniParseJSON.JsonEncode(_db);
		if(string.IsNullOrEmpty(dbString))
		{
			Debug.LogError("Error ao converter Hashtable em JSON");
			return false;
		}
		
		return _persistence.SaveDB(dbString);
	}
	
	public static bool SetVector3(string key, Vector3 vector)
	{
		return SetFloatArray(key, new float[] { vector.x, vector.y, vector.z });
	}
	
	public static Vector3 GetVector3(string key) 
	{
		float[] vals = GetFloatArray(key);
		// A missing key gives an empty array, so it returns Vector3.zero; values after the third
		// are ignored.
		if(vals.Length < 3)
		{
			return Vector3.zero;
		}
		
		return new Vector3(vals[0], vals[1], vals[2]);
	}
	
	public static bool SetBoolArray(string key, params bool[] boolArray)
	{
		// Empty input is rejected, because a stored empty string would read back as one element
		// rather than none.
		if(boolArray.Length == 0)
		{
			return false;
		}
		
		StringBuilder sb = new StringBuilder();
		
		// Joins all elements but the last with a trailing '|', then appends the last, e.g.
		// {true,false} becomes "True|False".
		for(int i = 0; i < boolArray.Length - 1; ++i)
		{
			sb.Append(boolArray[i]).Append("|");
		}
		
		sb.Append(boolArray[boolArray.Length - 1]);
		
		try
		{
			SetString(key, sb.ToString());
		}
		
		catch(Exception e)
		{
			e.ToString();
			return false;
		}
		
		return true;
	}
	
	public static bool[] GetBoolArray(string key)
	{
		if(HasKey(key))
		{
			string[] vals = GetString(key).Split('|');
			bool[] ret = new bool[vals.Length];
			for(int i = 0, ilen = vals.Length; i < ilen; ++i)
			{
				// Convert.ToBoolean accepts the "True"/"False" text written by SetBoolArray and
				// throws FormatException on other text.
				ret[i] = Convert.ToBoolean(vals[i]);
			}
			return ret;
		}
		
		return new bool[0];
	}
	
	/// <summary>
	/// When the key exists, the stored array is returned whatever its length, and defaultSize is
	/// ignored.
	/// </summary>
	public static bool[] GetBoolArray(string key, bool defaultValue, int defaultSize)
	{
		if(HasKey(key))
		{
			return GetBoolArray(key);
		}
		
		bool[] ret = new bool[defaultSize];
		for(int i = 0; i < defaultSize; ++i)
		{
			ret[i] = defaultValue;
		}
		
		return ret;
	}
	
	public static bool SetIntArray(string key, params int[] intArray)
	{
		if(intArray.Length == 0)
		{
			return false;
		}
		
		StringBuilder sb = new StringBuilder();
		
		for(int i = 0; i < intArray.Length - 1; ++i)
		{
			sb.Append(intArray[i]).Append("|");
		}
		
		sb.Append(intArray[intArray.Length - 1]);
		
		try
		{
			SetString(key, sb.ToString());
		}
		
		catch(Exception e)
		{
			e.ToString();
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Each row goes under key_i, and the row keys are joined under key; e.g. key "grid" with 2
	/// rows writes "grid_0", "grid_1" and "grid" = "grid_0\ngrid_1". An empty row is not stored,
	/// but its key is still listed.
	/// </summary>
	public static bool SetIntArray(string key, params int[][] intArray)
	{
		if(intArray.Length == 0)
		{
			return false;
		}
		
		List<string> keys = new List<string>();
		for(int i = 0; i < intArray.Length; ++i)
		{
			string key2 = key + "_" + i;
			SetIntArray(key2, intArray[i]);
			keys.Add(key2);
		}
		
		SetStringArray(key, keys.ToArray());
		return true;
	}
	
	public static int[] GetIntArray(string key)
	{
		if(HasKey(key))
		{
			string[] vals = GetString(key).Split('|');
			int[] ret = new int[vals.Length];
			for(int i = 0, ilen = vals.Length; i < ilen; ++i)
			{
				ret[i] = Convert.ToInt32(vals[i]);
			}
			return ret;
		}
		
		return new int[0];
	}
	
	public static int[][] GetIntArrayJagged(string key)
	{
		// Reads the row-key list written by the jagged SetIntArray; a listed row that is missing
		// comes back as an empty array.
		string[] keys = GetStringArray(key);
		List<int[]> ret = new List<int[]>();
		for(int i = 0; i < keys.Length; ++i)
		{
			int[] y = GetIntArray(keys[i]);
			ret.Add(y);
		}
		
		return ret.ToArray();
	}
	
	public static int[] ConvertStringtoIntArray(string pipes)
	{
		// An empty string splits into one empty element, and Convert.ToInt32 throws
		// FormatException on it.
		string[] vals = pipes.Split('|');
		int[] ret = new int[vals.Length];
		for(int i = 0, ilen = vals.Length; i < ilen; ++i)
		{
			ret[i] = Convert.ToInt32(vals[i]);
		}
		return ret;
	}
	
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		if(HasKey(key))
		{
			return GetIntArray(key);
		}
		
		int[] ret = new int[defaultSize];
		for(int i = 0; i < defaultSize; ++i)
		{
			ret[i] = defaultValue;
		}
		
		return ret;
	}
	
	public static bool SetFloatArray(string key, params float[] floatArray)
	{
		if(floatArray.Length == 0)
		{
			return false;
		}
		
		StringBuilder sb = new StringBuilder();
		
		for(int i = 0; i < floatArray.Length - 1; ++i)
		{
			sb.Append(floatArray[i]).Append("|");
		}
		
		sb.Append(floatArray[floatArray.Length - 1]);
		
		try
		{
			SetString(key, sb.ToString());
		}
		
		catch(Exception e)
		{
			e.ToString();
			return false;
		}
		
		return true;
	}
	
	public static float[] GetFloatArray(string key)
	{
		if(HasKey(key))
		{
			string[] vals = GetString(key).Split('|');
			float[] ret = new float[vals.Length];
			for(int i = 0, ilen = vals.Length; i < ilen; ++i)
			{
				// Convert.ToSingle parses with the current culture, just as SetFloatArray's Append
				// formats with it.
				ret[i] = Convert.ToSingle(vals[i]);
			}
			return ret;
		}
		
		return new float[0];
	}
	
	public static float[] GetFloatArray(string key, float defaultValue, int defaultSize)
	{
		if(HasKey(key))
		{
			return GetFloatArray(key);
		}
		
		float[] ret = new float[defaultSize];
		for(int i = 0; i < defaultSize; ++i)
		{
			ret[i] = defaultValue;
		}
		
		return ret;
	}
	
	public static bool SetStringArray(string key, char separator, params string[] stringArray)
	{
		if(stringArray.Length == 0)
		{
			return false;
		}
		
		try
		{
			// An element that contains the separator splits into extra elements when read back.
			SetString(key, string.Join(separator.ToString(), stringArray));
		}
		
		catch(Exception e)
		{
			e.ToString();
			return false;
		}
		
		return true;
	}
	
	public static bool SetStringArray(string key, params string[] stringArray)
	{
		// Newline is the separator that the GetStringArray overloads without a separator split on.
		if(!SetStringArray(key, '\n', stringArray))
		{
			return false;
		}
		
		return true;
	}	
	
	public static string[] GetStringArray(string key, char separator)
	{
		if(HasKey(key))
		{
			return GetString(key).Split(separator);
		}
		
		return new string[0];
	}
	
	public static string[] GetStringArray(string key)
	{
		if(HasKey(key))
		{
			return GetString(key).Split('\n');
		}
		
		return new string[0];
	}
	/// <summary>
	/// When the key exists, the stored split result is returned and defaultSize is ignored;
	/// otherwise an array of defaultSize copies of defaultValue is returned.
	/// </summary>
	public static string[] GetStringArray(string key, char separator, string defaultValue, int defaultSize)
	{
		if(HasKey(key))
		{
			return GetString(key).Split(separator);
		}
		
		string[] ret = new string[defaultSize];
		for(int i = 0; i < defaultSize; ++i)
		{
			ret[i] = defaultValue;
		}
		
		return ret;
	}
	
	public static string[] GetStringArray(string key, string defaultValue, int defaultSize)
	{
		return GetStringArray(key, '\n', defaultValue, defaultSize);
	}
}
