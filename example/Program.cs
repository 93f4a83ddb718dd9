using System;
using UnityEngine;

// The start: boots the scene named on the command line (HOME when none) and runs about ten
// seconds of frames at 30 a second; the log shows what happens.
public static class Program
{
	public static void Main(string[] iArguments)
	{
		Scene aScene = iArguments.Length > 0 ? (Scene)Enum.Parse(typeof(Scene), iArguments[0], true) : Scene.HOME;
		ST_Singleton<ST_SceneManager>.GetInstance().RequestScene(aScene);
		for (int i = 0; i < 300; i++)
		{
			Host.RunFrame(1.0f / 30.0f);
		}
	}
}
