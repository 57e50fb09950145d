// Stand-in for the Unity engine's Resources and TextAsset: a TextAsset is read from the file of that path (any
// extension) under the "Resources" folder beside the running assembly; sprites, materials, fonts and audio clips
// are blank placeholders (there is no art); a prefab is a ".prefab" file that names its components' types, one a
// line, and loads as an inactive template GameObject of those components.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string name = Path.GetFileName(path);
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
				string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*") : new string[0];
				if (files.Length > 0 && files[0].EndsWith(".prefab") && systemTypeInstance.IsAssignableFrom(typeof(GameObject))) return loadPrefab(files[0], name);
				if (files.Length > 0) return new TextAsset(File.ReadAllBytes(files[0])) { name = name };
			}
			if (systemTypeInstance == typeof(Material)) return new Material((Shader)null) { name = name };
			if (systemTypeInstance == typeof(Sprite) || systemTypeInstance == typeof(Font) || systemTypeInstance == typeof(AudioClip))
			{
				Object asset = (Object)Activator.CreateInstance(systemTypeInstance);
				asset.name = name;
				return asset;
			}
			return null;
		}

		private static GameObject loadPrefab(string file, string name)
		{
			GameObject prefab = new GameObject(name);
			prefab.SetActive(false);
			foreach (string typeName in File.ReadAllLines(file))
			{
				if (typeName.Trim().Length == 0) continue;
				foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type type = assembly.GetType(typeName.Trim());
					if (type != null) { prefab.AddComponent(type); break; }
				}
			}
			return prefab;
		}

		public static T[] LoadAll<T>(string path) where T : Object { return (T[])LoadAll(path, typeof(T)); }

		// 256 blank sprites for a sprite sheet (enough for any pattern the game selects); nothing else
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			Object[] assets = (Object[])Array.CreateInstance(systemTypeInstance, systemTypeInstance == typeof(Sprite) ? 256 : 0);
			for (int i = 0; i < assets.Length; i++) assets[i] = new Sprite { name = Path.GetFileName(path) + "_" + i };
			return assets;
		}

		public static void UnloadUnusedAssets() { }
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; private set; }
		public string text { get { return new StreamReader(new MemoryStream(bytes), true).ReadToEnd(); } }

		internal TextAsset(byte[] bytes) { this.bytes = bytes; }
	}
}
