// Stands in for the game's web servers: answers every address the game posts to, from what it was sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// dotnet run --project stubs/server -- --port 8080 [--data file.json]
/// Listens on 127.0.0.1 only and prints one line per request. Replies are JSON in the shapes the
/// game's clients parse; an "error" other than 0 comes with "msgError".
/// </summary>
public static class Program
{
	private const int LEADERBOARD_ROWS = 8;

	private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
	{
		IncludeFields = true,
		WriteIndented = true,
		Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
	};

	private static Data data = new Data();
	private static string dataFile;

	public static int Main(string[] args)
	{
		int port = 8080;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--port")
				port = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
			else if (args[i] == "--data")
				dataFile = args[i + 1];
		}
		if (dataFile != null && File.Exists(dataFile))
			data = JsonSerializer.Deserialize<Data>(File.ReadAllText(dataFile), Options);

		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		Console.WriteLine("game server on http://127.0.0.1:" + port + "/" + (dataFile != null ? " data " + dataFile : ""));
		while (true)
			Handle(listener.GetContext());
	}

	private static void Handle(HttpListenerContext context)
	{
		Dictionary<string, string> fields = Fields(context.Request);
		string path = context.Request.Url.AbsolutePath;
		int status = 200;
		string reply;
		try
		{
			reply = Answer(path, fields, ref status);
		}
		catch (Exception e)
		{
			status = 500;
			reply = Error(99, e.Message);
		}
		if (dataFile != null)
			File.WriteAllText(dataFile, JsonSerializer.Serialize(data, Options));

		Console.WriteLine(context.Request.HttpMethod + " " + path + " " + string.Join(" ", fields.Select(f => f.Key + "=" + Short(f.Value))) + " -> " + status + " " + Short(reply));
		byte[] body = Encoding.UTF8.GetBytes(reply);
		context.Response.StatusCode = status;
		context.Response.ContentType = "text/plain; charset=utf-8";
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	private static string Answer(string path, Dictionary<string, string> f, ref int status)
	{
		switch (path)
		{
		case "/games/htr/statistics.php":
			return Statistics(f);
		case "/games/htr/leaderboard/addscore_htr_plus_psvita.php":
			return AddScore(f, ref status);
		case "/games/htr/leaderboard/leaderboard.php":
			return Leaderboard(f);
		case "/games/htr/user_ghost_mode/add_ghost_data.php":
			return AddGhost(f);
		case "/games/htr/user_ghost_mode/get_ghost_data_sample.php":
			return GetGhost(f, false);
		case "/games/htr/user_ghost_mode/get_ghost_data.php":
			return GetGhost(f, true);
		case "/games/htr/user_tracks/share_track.php":
			return ShareTrack(f);
		case "/games/htr/user_tracks/list_track.php":
			return ListTrack(f);
		case "/games/htr/user_tracks/list_track_qualifiers.php":
			return ListQualifiers(f);
		case "/games/htr/user_tracks/download_track.php":
			return DownloadTrack(f);
		case "/games/htr/user_tracks/rate_track.php":
			return RateTrack(f);
		case "/games/htr/user_tracks/check_track_versions.php":
			return CheckTrackVersions(f);
		case "/games/htr/user_tracks/share_track_contest_rules.php":
			return ContestRules(f);
		case "/games/htr/redeem/redeem.php":
			return Redeem(f, false);
		case "/games/htr/redeem/redeem_done.php":
			return Redeem(f, true);
		default:
			status = 404;
			return Error(404, "UNKNOWN ADDRESS");
		}
	}

	// ---- statistics (SendStatistics: platform, store, identifier, scene_item, game) ----

	private static string Statistics(Dictionary<string, string> f)
	{
		Dictionary<string, string> row = new Dictionary<string, string>(f);
		row["scene_item"] = Twice(f, "scene_item");
		row["game"] = Twice(f, "game");
		row["date"] = DateTime.UtcNow.ToString("s", CultureInfo.InvariantCulture);
		data.statistics.Add(row);
		return Ok(new Dictionary<string, object>());
	}

	// ---- lap records (NetworkRecords) and leaderboards (LeaderboardManager) ----

	/// <summary>
	/// name and country come URL-escaped once more; score is FmtTime's text. The game reads only the
	/// HTTP status here, so a bad record gets 400.
	/// </summary>
	private static string AddScore(Dictionary<string, string> f, ref int status)
	{
		double seconds = Seconds(Get(f, "score"));
		if (Get(f, "track") == "" || seconds <= 0)
		{
			status = 400;
			return Error(1, "A TRACK AND A LAP TIME ARE NEEDED");
		}
		data.records.Add(new LapRecord
		{
			track = Get(f, "track"), name = Twice(f, "name"), score = Get(f, "score"), seconds = seconds, ip = Get(f, "ip"),
			car = Get(f, "NomeDaBolha"), chassi = Get(f, "chassi"), motor = Get(f, "motor"), pneu = Get(f, "pneu"),
			country = Twice(f, "country"), idUserTrack = Get(f, "id_user_track"), trackVersion = Get(f, "track_version"),
			platform = Get(f, "plataforma"), date = DateTime.UtcNow
		});
		return Ok(new Dictionary<string, object>());
	}

	/// <summary>
	/// Each device's best lap on the track within the period (0 all time, 1 day, 2 week, 3 month),
	/// best first. The top rows, or when the asker (ip) ranks lower, the top 3 and the rows around
	/// the asker's; the asker's row has isPlayer "1".
	/// </summary>
	private static string Leaderboard(Dictionary<string, string> f)
	{
		string track = Get(f, "track");
		if (track == "")
			return Error(1, "NO TRACK GIVEN");
		int period;
		int.TryParse(Get(f, "period"), NumberStyles.Integer, CultureInfo.InvariantCulture, out period);
		DateTime since = period == 1 ? DateTime.UtcNow.AddDays(-1) : period == 2 ? DateTime.UtcNow.AddDays(-7) : period == 3 ? DateTime.UtcNow.AddMonths(-1) : DateTime.MinValue;
		string ip = Get(f, "ip");

		List<LapRecord> best = data.records
			.Where(r => r.track == track && r.date >= since)
			.GroupBy(r => r.ip)
			.Select(g => g.OrderBy(r => r.seconds).ThenBy(r => r.date).First())
			.OrderBy(r => r.seconds).ThenBy(r => r.date)
			.ToList();
		int own = best.FindIndex(r => r.ip == ip);
		List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
		for (int i = 0; i < best.Count; i++)
		{
			bool shown = own < LEADERBOARD_ROWS ? i < LEADERBOARD_ROWS : i < 3 || Math.Abs(i - own) <= 2;
			if (!shown)
				continue;
			LapRecord r = best[i];
			rows.Add(new Dictionary<string, object>
			{
				{ "position", (i + 1).ToString(CultureInfo.InvariantCulture) }, { "name", r.name }, { "score", r.score },
				{ "carModel", r.car }, { "idChassi", r.chassi }, { "idEngine", r.motor }, { "idTire", r.pneu },
				{ "dtInsert", r.date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) }, { "isPlayer", r.ip == ip ? "1" : "0" }
			});
		}
		return Ok(new Dictionary<string, object> { { "arrRecords", rows } });
	}

	// ---- ghosts (RecordGameplay, GhostModeRequestManager, Navigation_Loading) ----

	/// <summary>
	/// Most values come URL-escaped once more (the field "identifer" is spelled so by the game).
	/// A slot keeps its fastest ghost.
	/// </summary>
	private static string AddGhost(Dictionary<string, string> f)
	{
		double seconds = Seconds(Twice(f, "totalTime"));
		int slot;
		if (Get(f, "trackName") == "" || seconds <= 0 || !int.TryParse(Twice(f, "slotNumber"), NumberStyles.Integer, CultureInfo.InvariantCulture, out slot) || slot < 0 || slot > 3)
			return Error(1, "A TRACK, A SLOT 0-3 AND A TIME ARE NEEDED");
		Ghost old = data.ghosts.Find(g => g.track == Get(f, "trackName") && g.slot == slot);
		if (old != null && old.seconds <= seconds)
			return Error(2, "A FASTER GHOST IS ALREADY STORED");
		Ghost ghost = new Ghost
		{
			id = data.ghosts.Select(g => g.id).DefaultIfEmpty(0).Max() + 1,
			slot = slot, track = Get(f, "trackName"), identifier = Twice(f, "identifer"), playerName = Twice(f, "playerName"),
			country = Twice(f, "playerCountry"), totalTime = Twice(f, "totalTime"), seconds = seconds,
			idCar = Get(f, "idCar"), idEngine = Get(f, "idEngine"), idChassi = Get(f, "idChassi"), idTire = Get(f, "idTire"),
			platform = Twice(f, "platform"), store = Twice(f, "store"), version = Twice(f, "version"),
			rawData = Twice(f, "rawData"), date = DateTime.UtcNow
		};
		data.ghosts.Remove(old);
		data.ghosts.Add(ghost);
		return Ok(new Dictionary<string, object> { { "id", ghost.id.ToString(CultureInfo.InvariantCulture) } });
	}

	/// <summary>
	/// The ghost of the track's slot, or the track's fastest when that slot is empty, as arrInfo with
	/// every value a JSON string. With the replay: "&lt;length of the JSON&gt;&lt;JSON&gt;&lt;replay lines&gt;".
	/// </summary>
	private static string GetGhost(Dictionary<string, string> f, bool withReplay)
	{
		string track = Get(f, "track");
		int slot;
		int.TryParse(Get(f, "slot"), NumberStyles.Integer, CultureInfo.InvariantCulture, out slot);
		Ghost ghost = data.ghosts.Find(g => g.track == track && g.slot == slot)
			?? data.ghosts.Where(g => g.track == track).OrderBy(g => g.seconds).FirstOrDefault();
		string json;
		if (ghost == null)
		{
			json = Error(1, "NO GHOST FOR THIS TRACK");
		}
		else
		{
			json = Ok(new Dictionary<string, object> { { "arrInfo", new[] { new Dictionary<string, string>
			{
				{ "id", ghost.id.ToString(CultureInfo.InvariantCulture) }, { "idCar", ghost.idCar }, { "idChassi", ghost.idChassi },
				{ "idEngine", ghost.idEngine }, { "idTire", ghost.idTire }, { "idTrack", ghost.track }, { "playerName", ghost.playerName },
				{ "totalTime", ghost.totalTime }, { "country", ghost.country }
			} } } });
		}
		if (!withReplay)
			return json;
		return json.Length.ToString(CultureInfo.InvariantCulture) + json + (ghost != null ? ghost.rawData : "");
	}

	// ---- shared tracks (ShareTrackManager; every request carries "identifier") ----

	/// <summary>
	/// action CREATE makes a track (version 1), UPDATE replaces track "id"'s name and design and
	/// raises its version. A name another track has is refused. Replies id and trackVersion.
	/// </summary>
	private static string ShareTrack(Dictionary<string, string> f)
	{
		string action = Get(f, "action"), name = Get(f, "name").Trim();
		if (name == "" || Get(f, "content") == "")
			return Error(1, "A TRACK NAME AND DESIGN ARE NEEDED");
		Track track;
		if (action == "CREATE")
		{
			track = new Track { id = data.tracks.Select(t => t.id).DefaultIfEmpty(0).Max() + 1, date = DateTime.UtcNow };
		}
		else if (action == "UPDATE")
		{
			track = FindTrack(f);
			if (track == null)
				return Error(3, "TRACK NOT FOUND");
		}
		else
		{
			return Error(4, "UNKNOWN ACTION");
		}
		if (data.tracks.Any(t => t != track && string.Equals(t.name, name, StringComparison.OrdinalIgnoreCase)))
			return Error(2, "THIS TRACK NAME IS ALREADY TAKEN");

		track.name = name;
		track.content = Get(f, "content");
		track.createdBy = Get(f, "userName");
		track.identifier = Get(f, "identifier");
		track.country = Get(f, "country");
		track.platform = Get(f, "platform");
		track.store = Get(f, "store");
		track.contest = track.contest || data.contestEmails.ContainsKey(track.identifier);
		track.trackVersion++;
		if (action == "CREATE")
			data.tracks.Add(track);
		return Ok(new Dictionary<string, object> { { "id", Id(track) }, { "trackVersion", Version(track) } });
	}

	/// <summary>
	/// searchMode NEWEST (latest first) or TOP_RATED (best rating first), numTracks a page, page
	/// from 0.
	/// </summary>
	private static string ListTrack(Dictionary<string, string> f)
	{
		IEnumerable<Track> tracks;
		if (Get(f, "searchMode") == "NEWEST")
			tracks = data.tracks.OrderByDescending(t => t.id);
		else if (Get(f, "searchMode") == "TOP_RATED")
			tracks = data.tracks.OrderByDescending(t => Average(t)).ThenByDescending(t => data.ratings.Count(r => r.trackId == t.id)).ThenByDescending(t => t.id);
		else
			return Error(1, "UNKNOWN SEARCH MODE");
		return Page(tracks.ToList(), f, null);
	}

	/// <summary>
	/// The contest's tracks: exactly one, the best rated (then most downloaded, then oldest), has
	/// trackWinner "1" and comes first.
	/// </summary>
	private static string ListQualifiers(Dictionary<string, string> f)
	{
		List<Track> tracks = data.tracks.Where(t => t.contest)
			.OrderByDescending(t => Average(t)).ThenByDescending(t => t.downloaded).ThenBy(t => t.id).ToList();
		Track winner = tracks.FirstOrDefault();
		return Page(tracks.Take(1).Concat(tracks.Skip(1).OrderByDescending(t => t.id)).ToList(), f, winner);
	}

	private static string DownloadTrack(Dictionary<string, string> f)
	{
		Track track = FindTrack(f);
		if (track == null)
			return Error(3, "TRACK NOT FOUND");
		track.downloaded++;
		return Ok(new Dictionary<string, object> { { "id", Id(track) }, { "trackVersion", Version(track) } });
	}

	/// <summary>
	/// rate 1-5 from contest "0" or "1"; a device's new rating replaces its old one, and the
	/// track's ratingAverage follows.
	/// </summary>
	private static string RateTrack(Dictionary<string, string> f)
	{
		Track track = FindTrack(f);
		int rate;
		if (track == null)
			return Error(3, "TRACK NOT FOUND");
		if (!int.TryParse(Get(f, "rate"), NumberStyles.Integer, CultureInfo.InvariantCulture, out rate) || rate < 1 || rate > 5)
			return Error(1, "A RATE OF 1 TO 5 STARS IS NEEDED");
		data.ratings.RemoveAll(r => r.trackId == track.id && r.identifier == Get(f, "identifier"));
		data.ratings.Add(new Rating { trackId = track.id, rate = rate, identifier = Get(f, "identifier"), contest = Get(f, "contest") });
		return Ok(new Dictionary<string, object> { { "id", Id(track) }, { "trackVersion", Version(track) }, { "ratingAverage", Average(track).ToString(CultureInfo.InvariantCulture) } });
	}

	/// <summary>
	/// tracks is "id-version,id-version,..."; lists the tracks the server has in a newer version.
	/// </summary>
	private static string CheckTrackVersions(Dictionary<string, string> f)
	{
		List<Track> newer = new List<Track>();
		foreach (string entry in Get(f, "tracks").Split(',', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] parts = entry.Split('-');
			int id, version;
			if (parts.Length == 2 && int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out id) && int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out version))
			{
				Track track = data.tracks.Find(t => t.id == id);
				if (track != null && track.trackVersion > version)
					newer.Add(track);
			}
		}
		return Page(newer, new Dictionary<string, string> { { "numTracks", Math.Max(1, newer.Count).ToString(CultureInfo.InvariantCulture) } }, null);
	}

	/// <summary>
	/// Signs the device up for the contest: its tracks shared from now on are qualifiers.
	/// </summary>
	private static string ContestRules(Dictionary<string, string> f)
	{
		string email = Get(f, "email");
		int at = email.IndexOf('@');
		if (at < 1 || email.IndexOf('.', at) < at + 2)
			return Error(1, "A VALID E-MAIL IS NEEDED");
		data.contestEmails[Get(f, "identifier")] = email;
		return Ok(new Dictionary<string, object>());
	}

	// ---- redeem (RedeemMessageJSON, RedeemDoneMessageJSON: code, email, identifier) ----

	/// <summary>
	/// redeem.php tells the product of an unused code; redeem_done.php marks the code used.
	/// </summary>
	private static string Redeem(Dictionary<string, string> f, bool done)
	{
		string code = Get(f, "code"), product;
		if (!data.redeemCodes.TryGetValue(code, out product))
			return Error(1, "INVALID CODE");
		if (data.redeemedCodes.ContainsKey(code))
			return Error(2, "THIS CODE WAS ALREADY USED");
		if (done)
			data.redeemedCodes[code] = Get(f, "identifier");
		return Ok(new Dictionary<string, object> { { "userName", Get(f, "email") }, { "product", product } });
	}

	// ---- helpers ----

	/// <summary>
	/// One page (numTracks long, page from 0) of tracks, as numPages, totalTracks and arrTrackInfo.
	/// </summary>
	private static string Page(List<Track> tracks, Dictionary<string, string> f, Track winner)
	{
		int size, page;
		if (!int.TryParse(Get(f, "numTracks"), NumberStyles.Integer, CultureInfo.InvariantCulture, out size) || size < 1)
			size = 10;
		int.TryParse(Get(f, "page"), NumberStyles.Integer, CultureInfo.InvariantCulture, out page);
		List<Dictionary<string, string>> rows = tracks.Skip(Math.Max(0, page) * size).Take(size).Select(t => new Dictionary<string, string>
		{
			{ "idUserTrack", Id(t) }, { "name", t.name }, { "createdBy", t.createdBy }, { "content", t.content },
			{ "downloaded", t.downloaded.ToString(CultureInfo.InvariantCulture) }, { "ratingAverage", Average(t).ToString(CultureInfo.InvariantCulture) },
			{ "trackVersion", Version(t) }, { "country", t.country }, { "trackWinner", t == winner ? "1" : "0" }, { "bestLap", BestLap(t) }
		}).ToList();
		return Ok(new Dictionary<string, object>
		{
			{ "numPages", ((tracks.Count + size - 1) / size).ToString(CultureInfo.InvariantCulture) },
			{ "totalTracks", tracks.Count.ToString(CultureInfo.InvariantCulture) },
			{ "arrTrackInfo", rows }
		});
	}

	private static Track FindTrack(Dictionary<string, string> f)
	{
		int id;
		return int.TryParse(Get(f, "id"), NumberStyles.Integer, CultureInfo.InvariantCulture, out id) ? data.tracks.Find(t => t.id == id) : null;
	}

	/// <summary>The rounded mean of the track's stars, 0 when unrated.</summary>
	private static int Average(Track track)
	{
		List<int> rates = data.ratings.Where(r => r.trackId == track.id).Select(r => r.rate).ToList();
		return rates.Count == 0 ? 0 : (int)Math.Round(rates.Average(), MidpointRounding.AwayFromZero);
	}

	/// <summary>The best lap sent for this version of the track, in seconds; "0" when none.</summary>
	private static string BestLap(Track track)
	{
		List<double> laps = data.records.Where(r => r.idUserTrack == Id(track) && r.trackVersion == Version(track)).Select(r => r.seconds).ToList();
		return laps.Count == 0 ? "0" : laps.Min().ToString(CultureInfo.InvariantCulture);
	}

	private static string Id(Track track)
	{
		return track.id.ToString(CultureInfo.InvariantCulture);
	}

	private static string Version(Track track)
	{
		return track.trackVersion.ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>Seconds from "m:ss.fff" or plain seconds; 0 when unreadable.</summary>
	private static double Seconds(string time)
	{
		int colon = time.IndexOf(':');
		double minutes = 0, seconds;
		if (colon >= 0 && !double.TryParse(time.Substring(0, colon), NumberStyles.Integer, CultureInfo.InvariantCulture, out minutes))
			return 0;
		return double.TryParse(time.Substring(colon + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) ? minutes * 60 + seconds : 0;
	}

	private static string Ok(Dictionary<string, object> fields)
	{
		Dictionary<string, object> reply = new Dictionary<string, object> { { "error", 0 }, { "msgError", "" } };
		foreach (KeyValuePair<string, object> field in fields)
			reply[field.Key] = field.Value;
		return JsonSerializer.Serialize(reply, Compact);
	}

	private static string Error(int code, string message)
	{
		return JsonSerializer.Serialize(new Dictionary<string, object> { { "error", code }, { "msgError", message } }, Compact);
	}

	private static readonly JsonSerializerOptions Compact = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	/// <summary>The form fields of the body and the query, decoded.</summary>
	private static Dictionary<string, string> Fields(HttpListenerRequest request)
	{
		Dictionary<string, string> fields = new Dictionary<string, string>();
		string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
		foreach (string text in new[] { request.Url.Query.TrimStart('?'), body })
		{
			foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				fields[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
		}
		return fields;
	}

	private static string Get(Dictionary<string, string> f, string key)
	{
		string value;
		return f.TryGetValue(key, out value) ? value : "";
	}

	/// <summary>A field the game URL-escapes before adding it to the form.</summary>
	private static string Twice(Dictionary<string, string> f, string key)
	{
		return WebUtility.UrlDecode(Get(f, key));
	}

	private static string Short(string text)
	{
		text = text.Replace("\n", "\\n");
		return text.Length > 60 ? text.Substring(0, 60) + "..." : text;
	}
}
