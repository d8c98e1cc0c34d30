using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Small helpers shared by the screens: lap-time text, prices, server track keys, track designs,
/// hashes and the bit rotation that hides the coin balance.
/// </summary>
public static class HTRUtils
{
	/// <summary>
	/// Lap time as minutes, seconds and thousandths, e.g. 83.4567 gives "1:23.457". A negative or
	/// unset time shows as "0:00.000".
	/// </summary>
	public static string FmtTime(float time)
	{
		long ms = time > 0 ? (long)Math.Round(time * 1000.0) : 0;
		return (ms / 60000) + ":" + (ms / 1000 % 60).ToString("00") + "." + (ms % 1000).ToString("000");
	}

	/// <summary>
	/// A time from the server, in seconds ("83.457") or already formatted ("1:23.457").
	/// </summary>
	public static string FmtTime(string time)
	{
		return FmtTime(GetFromFmtTime(time));
	}

	/// <summary>
	/// Seconds from FmtTime's text ("1:23.457" gives 83.457); plain seconds are read as they are.
	/// Text that does not parse gives 0.
	/// </summary>
	public static float GetFromFmtTime(string time)
	{
		if (string.IsNullOrEmpty(time))
		{
			return 0f;
		}
		int colon = time.IndexOf(':');
		double minutes = 0, seconds;
		if (colon >= 0 && !double.TryParse(time.Substring(0, colon), NumberStyles.Integer, CultureInfo.InvariantCulture, out minutes))
		{
			return 0f;
		}
		if (!double.TryParse(time.Substring(colon + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
		{
			return 0f;
		}
		return (float)(minutes * 60 + seconds);
	}

	/// <summary>
	/// Coins with thousands separators, e.g. 35000 gives "35,000".
	/// </summary>
	public static string FmtIntToSpecificCulture(uint value)
	{
		return value.ToString("N0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A price with thousands separators: whole amounts without decimals ("35,000"), others with
	/// cents ("1.99").
	/// </summary>
	public static string FmtFloatToSpecificCulture(float value)
	{
		return value.ToString(value % 1 == 0 ? "N0" : "N2", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The server's key for a game track: "TR" + tier + "-" + number, e.g. "Pista07" gives "TR2-07".
	/// The third character is the tier: 1 Novice (tracks 0-5), 2 Advanced (6-10), 3 Pro (11-13),
	/// 4 Extra (14-19). Any other scene name is its own key.
	/// </summary>
	public static string GetTrackName(string sceneName)
	{
		int index;
		if (sceneName == null || !sceneName.StartsWith("Pista") || !int.TryParse(sceneName.Substring(5), NumberStyles.None, CultureInfo.InvariantCulture, out index))
		{
			return sceneName;
		}
		int tier = index < 6 ? 1 : index < 11 ? 2 : index < 14 ? 3 : 4;
		return "TR" + tier + "-" + index.ToString("00");
	}

	/// <summary>
	/// A track design as text: the piece ids joined by '|', e.g. "0|1|10", as
	/// PlayerPrefsX.ConvertStringtoIntArray reads it back.
	/// </summary>
	public static string IntArrayToString(int[] array)
	{
		StringBuilder text = new StringBuilder();
		for (int i = 0; i < array.Length; i++)
		{
			text.Append(i == 0 ? "" : "|").Append(array[i]);
		}
		return text.ToString();
	}

	public static bool IsValidEmail(string email)
	{
		return email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s.]+$");
	}

	/// <summary>
	/// MD5 of the UTF-8 text, as 32 lowercase hex digits.
	/// </summary>
	public static string Md5Sum(string s)
	{
		byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(s));
		StringBuilder text = new StringBuilder();
		for (int i = 0; i < hash.Length; i++)
		{
			text.Append(hash[i].ToString("x2"));
		}
		return text.ToString();
	}

	/// <summary>
	/// The cosine of a random whole angle in degrees, as text: a fresh salt for a request's hash.
	/// </summary>
	public static string GetRandomCoseno()
	{
		return Math.Cos(UnityEngine.Random.Range(0, 360) * Math.PI / 180).ToString(CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Rotates the 32 bits left; BitRotateRight with the same count undoes it.
	/// </summary>
	public static uint BitRotateLeft(uint value, int count)
	{
		count &= 31;
		return (value << count) | (value >> (32 - count));
	}

	public static uint BitRotateRight(uint value, int count)
	{
		count &= 31;
		return (value >> count) | (value << (32 - count));
	}
}
