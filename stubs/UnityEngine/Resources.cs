// Stand-in for the Unity engine: resources, the log and the application's folders.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		// A template made from Resources/<path>.txt beside the program: a component type name a
		// line, and "tag NAME" for its tag.
		public static Object Load(string iPath)
		{
			string aFile = Path.Combine(AppContext.BaseDirectory, "Resources", iPath + ".txt");
			if (!File.Exists(aFile))
			{
				return null;
			}
			GameObject aTemplate = new GameObject(Path.GetFileName(iPath), true);
			foreach (string aLine in File.ReadAllLines(aFile).Select(l => l.Trim()).Where(l => l.Length > 0))
			{
				if (aLine.StartsWith("tag "))
				{
					aTemplate.tag = aLine.Substring(4).Trim();
					continue;
				}
				Type aType = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(aLine) ?? a.GetType("UnityEngine." + aLine)).FirstOrDefault(t => t != null);
				if (aType == null)
				{
					throw new InvalidDataException(aFile + ": no component type " + aLine);
				}
				aTemplate.AddComponent(aType);
			}
			return aTemplate;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { isDone = true };
		}
	}

	public static class Debug
	{
		public static void Log(object iMessage)
		{
			Console.WriteLine(iMessage);
		}
	}

	public static class Application
	{
		// The save folder; the host may point it elsewhere.
		public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "SaveData");
	}
}
