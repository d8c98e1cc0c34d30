// Stands in for the game's web servers: what the server stores, kept in memory or in the --data JSON file.
using System;
using System.Collections.Generic;

/// <summary>
/// Everything the game has sent, plus the redeem codes a data file may give.
/// </summary>
public class Data
{
	public List<Dictionary<string, string>> statistics = new List<Dictionary<string, string>>();
	public List<LapRecord> records = new List<LapRecord>();
	public List<Ghost> ghosts = new List<Ghost>();
	public List<Track> tracks = new List<Track>();
	public List<Rating> ratings = new List<Rating>();
	/// <summary>Device identifier to e-mail, for the players signed up for the contest.</summary>
	public Dictionary<string, string> contestEmails = new Dictionary<string, string>();
	/// <summary>Redeem code to product; only a data file fills it.</summary>
	public Dictionary<string, string> redeemCodes = new Dictionary<string, string>();
	/// <summary>Redeemed code to the device identifier that redeemed it.</summary>
	public Dictionary<string, string> redeemedCodes = new Dictionary<string, string>();
}

/// <summary>A lap sent to the leaderboard; ip is the device identifier.</summary>
public class LapRecord
{
	public string track, name, score, ip, car, chassi, motor, pneu, country, idUserTrack, trackVersion, platform;
	public double seconds;
	public DateTime date;
}

/// <summary>A ghost lap of one slot (0-3) of a track, with its replay text.</summary>
public class Ghost
{
	public int id, slot;
	public string track, identifier, playerName, country, totalTime, idCar, idEngine, idChassi, idTire, platform, store, version, rawData;
	public double seconds;
	public DateTime date;
}

/// <summary>A shared track; contest is set when its author signed up for the contest.</summary>
public class Track
{
	public int id, trackVersion, downloaded;
	public string name, createdBy, identifier, content, country, platform, store;
	public bool contest;
	public DateTime date;
}

/// <summary>One device's stars (1-5) for a track; a new rating replaces the old.</summary>
public class Rating
{
	public int trackId, rate;
	public string identifier, contest;
}
