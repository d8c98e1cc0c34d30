using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

/// <summary>
/// One row of a server leaderboard: a player's best lap on the track, with the car it was set in.
/// </summary>
public class Record
{
	private string position;
	private string name;
	private string score;
	private string carModelName;
	private string chassiId;
	private string engineId;
	private string tireId;
	private string dateInsert;
	private bool isPlayer;

	/// <summary>
	/// Reads one row of the leaderboard reply.
	/// </summary>
	public Record(Hashtable row)
	{
		position = Text(row, "position");
		name = Text(row, "name");
		score = Text(row, "score");
		carModelName = Text(row, "carModel");
		chassiId = Text(row, "idChassi");
		engineId = Text(row, "idEngine");
		tireId = Text(row, "idTire");
		dateInsert = Text(row, ParseJSON.FIELD_DT_INSERT);
		isPlayer = Text(row, "isPlayer") == "1";
	}

	public string GetName()
	{
		return name;
	}

	/// <summary>
	/// The lap as the game sent it, e.g. "01:23.45".
	/// </summary>
	public string GetScore()
	{
		return score;
	}

	public string GetPosition()
	{
		return position;
	}

	/// <summary>
	/// True for the rows sent from this device.
	/// </summary>
	public bool IsPlayer()
	{
		return isPlayer;
	}

	/// <summary>
	/// The car's icon prefab, loaded from Resources by the car's name.
	/// </summary>
	public GameObject GetCarIconeGameObject()
	{
		return Resources.Load("CarIcons/" + carModelName) as GameObject;
	}

	/// <summary>
	/// The car's index in MainScript.nomesCarrosBD (the name sent with the record); 0 when unknown.
	/// </summary>
	public int GetCarId()
	{
		return Math.Max(0, Array.IndexOf(MainScript.nomesCarrosBD, carModelName));
	}

	public string GetCarModelName()
	{
		return carModelName;
	}

	public int GetChassiId()
	{
		return Number(chassiId);
	}

	public int GetEngineId()
	{
		return Number(engineId);
	}

	public int GetTireId()
	{
		return Number(tireId);
	}

	public string GetDateInsert()
	{
		return dateInsert;
	}

	private static int Number(string text)
	{
		int value;
		int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
		return value;
	}

	private static string Text(Hashtable row, string key)
	{
		return Convert.ToString(row[key], CultureInfo.InvariantCulture);
	}
}
