/*
 * Base class that isolates each test and captures Console output as a searchable log. Parallel
 * runs are disabled because Host and Console.Out are shared across all tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty world with a new save folder, and reads the log.
public abstract class WorldTest : IDisposable
{
	private readonly TextWriter mConsole = Console.Out;
	private readonly StringWriter mLog = new StringWriter();
	/// <summary>
	/// A fresh GUID keeps each test's save data out of the others' folders.
	/// </summary>
	private readonly string mSaveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected WorldTest()
	{
		Host.Clear();
		Application.persistentDataPath = mSaveFolder;
		Console.SetOut(mLog);
	}

	public void Dispose()
	{
		Host.Clear();
		Console.SetOut(mConsole);
		if (Directory.Exists(mSaveFolder))
		{
			Directory.Delete(mSaveFolder, true);
		}
	}

	protected string Log { get { return mLog.ToString(); } }

	// How many log lines there are now; Since(mark) gives the lines written after it.
	protected int Mark()
	{
		return Lines().Length;
	}

	protected string[] Since(int iMark)
	{
		return Lines().Skip(iMark).ToArray();
	}

	private string[] Lines()
	{
		// Carriage returns and blank lines are dropped, so a mark counts only non-empty lines.
		return Log.Split('\n').Select(l => l.TrimEnd('\r')).Where(l => l.Length > 0).ToArray();
	}

	protected static void Run(float iSeconds)
	{
		// Time advances in fixed 1/30 s frames; for example, 1.5 s runs 45 frames.
		for (int i = 0; i < Math.Round(iSeconds * 30); i++)
		{
			Host.RunFrame(1.0f / 30.0f);
		}
	}

	protected static void Boot(Scene iScene)
	{
		ST_Singleton<ST_SceneManager>.GetInstance().RequestScene(iScene);
		Run(1.5f);
	}

	protected static STEZ_Menu Menu(string iName)
	{
		return ST_Singleton<ST_UIManager>.GetInstance().GetMenu<STEZ_Menu>(iName, false);
	}

	protected static bool IsOpen(string iName)
	{
		// An open menu must both exist and be active; a created but hidden menu counts as closed.
		return Menu(iName) != null && Menu(iName).gameObject.activeSelf;
	}
}
