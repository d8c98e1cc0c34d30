// Stand-in for UnityEngine's Resources and TextAsset (Unity 4 engine API): files under Resources/ as text assets, blank prefabs for missing art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal TextAsset(byte[] bytes)
		{
			this.bytes = bytes;
		}

		public byte[] bytes { get; private set; }
	}

	public static class Resources
	{
		private static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

		// A file Resources/<path>.<any extension> beside the program, else the same blank prefab for each path:
		// an inactive-like object outside the scene, named after the path's last part.
		public static Object Load(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
			if (Directory.Exists(dir))
			{
				string[] found = Directory.GetFiles(dir, file + ".*");
				Array.Sort(found, StringComparer.Ordinal);
				if (found.Length > 0)
				{
					TextAsset asset = new TextAsset(File.ReadAllBytes(found[0]));
					asset.name = file;
					return asset;
				}
			}
			GameObject prefab;
			if (!s_Prefabs.TryGetValue(path, out prefab) || prefab.m_Destroyed)
			{
				prefab = new GameObject(file);
				prefab.m_Asset = true;
				s_Prefabs[path] = prefab;
			}
			return prefab;
		}

		internal static void Reset()
		{
			s_Prefabs.Clear();
		}
	}
}
