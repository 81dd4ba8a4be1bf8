// Stand-in for the Unity engine's Resources (UnityEngine): loads a blank asset named after the file
// Resources/<path>.* beside the program; null where no such file is, as in Unity.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string name = Path.GetFileName(path);
			string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, name + ".*") : new string[0];
			if (files.Length == 0) {
				return null;
			}
			if (Path.GetExtension(files[0]) == ".controller") {
				return new RuntimeAnimatorController { name = name };
			}
			return new Sprite { name = name };
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path) as T;
		}
	}
}
