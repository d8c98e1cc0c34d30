using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps PlayerPrefsX's JSON text in one file under Application.persistentDataPath. Init reads the
/// file at once, so the stored data is ready as soon as it returns; SaveDB rewrites the whole file.
/// </summary>
public abstract class PersistenceStrategy
{
	private readonly string fileName;
	private string data;
	private bool initialized;

	protected PersistenceStrategy(string fileName)
	{
		this.fileName = fileName;
	}

	private string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, fileName); }
	}

	/// <summary>
	/// A missing file is a first run: initialised with no data. A file that cannot be read leaves
	/// this uninitialised, so the caller may try again.
	/// </summary>
	public void Init()
	{
		try
		{
			data = File.Exists(FilePath) ? File.ReadAllText(FilePath) : null;
			initialized = true;
		}
		catch (Exception e)
		{
			Debug.LogError("Cannot read " + FilePath + ": " + e.Message);
		}
	}

	public bool IsInitialized()
	{
		return initialized;
	}

	/// <summary>
	/// The text last read or saved; null when nothing is stored.
	/// </summary>
	public string GetData()
	{
		return data;
	}

	/// <summary>
	/// Writes the text over the save. Returns false when the file cannot be written.
	/// </summary>
	public bool SaveDB(string data)
	{
		try
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, data);
			this.data = data;
			return true;
		}
		catch (Exception e)
		{
			Debug.LogError("Cannot write " + FilePath + ": " + e.Message);
			return false;
		}
	}
}
