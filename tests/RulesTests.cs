/*
 * Each test gives fixed inputs straight to the helpers, with no host or scene started, and
 * compares the results with exact values: JSON decoded, encoded and decoded again, coins stored
 * and read back, and lap times turned into text and back.
 */
using System;
using System.Collections;
using Xunit;

/// <summary>
/// The rules the game's own missing classes hold: JSON, the coin rotation and the lap-time text.
/// </summary>
public class RulesTests
{
	[Fact]
	public void JsonDecodesAndEncodesBackTheSameValues()
	{
		string text = "{\"name\":\"a \\\"b\\\"\\n\",\"laps\":[1,2.5,-3e2],\"ok\":true,\"none\":null,\"inner\":{\"x\":\"\\u00e9\"}}";
		Hashtable decoded = (Hashtable)MiniParseJSON.JsonDecode(text);
		Assert.Equal("a \"b\"\n", decoded["name"]);
		// Every number decodes as a double, whatever its written form: 1 becomes 1.0 and -3e2
		// becomes -300.0.
		Assert.Equal(new ArrayList { 1.0, 2.5, -300.0 }, (ArrayList)decoded["laps"]);
		Assert.Equal(true, decoded["ok"]);
		// A null value still leaves its key in the table, so ContainsKey is what tells it apart
		// from an absent key.
		Assert.True(decoded.ContainsKey("none") && decoded["none"] == null);
		Assert.Equal("\u00e9", ((Hashtable)decoded["inner"])["x"]);

		Hashtable again = (Hashtable)MiniParseJSON.JsonDecode(MiniParseJSON.JsonEncode(decoded));
		Assert.Equal(decoded["name"], again["name"]);
		Assert.Equal((ArrayList)decoded["laps"], (ArrayList)again["laps"]);
		Assert.Equal("\u00e9", ((Hashtable)again["inner"])["x"]);

		// A trailing comma, a missing comma between array items and text after the closing brace
		// each make JsonDecode return null rather than a partial result.
		Assert.Null(MiniParseJSON.JsonDecode("{\"a\":1,}"));
		Assert.Null(MiniParseJSON.JsonDecode("[1 2]"));
		Assert.Null(MiniParseJSON.JsonDecode("{\"a\":1} x"));
	}

	[Fact]
	public void CoinsAreKeptRotatedAndReadBackWhole()
	{
		foreach (uint coins in new uint[] { 0, 1, 5000, 0x80000001, uint.MaxValue })
		{
			MainScript.setGrana(coins);
			Assert.Equal(coins, MainScript.getGrana());
		}
		// Rotating 0x80000001 left by one carries the top bit round to bit 0 and moves bit 0 up to
		// bit 1, giving 0x00000003; rotating right by one undoes it.
		Assert.Equal(0x00000003u, HTRUtils.BitRotateLeft(0x80000001u, 1));
		Assert.Equal(0x80000001u, HTRUtils.BitRotateRight(0x00000003u, 1));
	}

	[Fact]
	public void LapTimeTextReadsBackToTheShownPrecision()
	{
		// 83.4567 seconds is 1 minute and 23.4567 seconds, rounded to three decimals as 1:23.457.
		Assert.Equal("1:23.457", HTRUtils.FmtTime(83.4567f));
		Assert.Equal("0:05.000", HTRUtils.FmtTime(5f));
		Assert.Equal("0:00.000", HTRUtils.FmtTime(-1f));
		Assert.Equal(83.457f, HTRUtils.GetFromFmtTime("1:23.457"), 3);
		Assert.Equal("1:23.457", HTRUtils.FmtTime("83.457"));
		Assert.Equal(0f, HTRUtils.GetFromFmtTime("x:1"));
		// 59.999 and 60 sit on either side of the minute boundary, so the minute part must parse
		// back correctly too.
		foreach (float t in new[] { 0.001f, 59.999f, 60f, 754.321f })
			Assert.Equal(t, HTRUtils.GetFromFmtTime(HTRUtils.FmtTime(t)), 3);
	}
}
