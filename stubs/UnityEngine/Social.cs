// Stand-in for UnityEngine's Social and UnityEngine.SocialPlatforms.IAchievement (Unity 4 engine API): each report is recorded and answered true.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		// Every report in order: (achievement id, progress).
		internal static readonly List<KeyValuePair<string, double>> Reports = new List<KeyValuePair<string, double>>();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Reports.Add(new KeyValuePair<string, double>(achievementID, progress));
			EngineLoop.Trace("achievement " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
			if (callback != null)
				callback(true);
		}

		public static SocialPlatforms.IAchievement CreateAchievement()
		{
			return new Achievement();
		}

		private sealed class Achievement : SocialPlatforms.IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
		}
	}
}
