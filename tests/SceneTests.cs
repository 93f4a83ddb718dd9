/*
 * Tests that drive scenes through the WorldTest helpers and check the log, the open menus and
 * singleton state each scene leaves behind. Boot requests a scene and runs 1.5 s of frames, and
 * Mark with Since limits assertions to lines written after a given step. FinishTutorial boots HOME
 * once and dismisses the tutorial menu, so later steps in the same test start past the tutorial.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneTests : WorldTest
{
	private static void FinishTutorial()
	{
		Boot(Scene.HOME);
		Menu("Menu_Tutorial").Dismiss();
	}

	[Fact]
	public void HomeLoadsItsMapMenusAndMusicAndLeavesCleanly()
	{
		Boot(Scene.HOME);
		Assert.Contains("Animator Map_999(Clone) plays Menu", Log);
		// Eight menus other than the tutorial must have been created since the start of the log.
		Assert.Equal(8, Since(0).Count(l => l.StartsWith("UI: create Menu_") && l != "UI: create Menu_Tutorial"));
		// Lines from the first HOME analytics entry onward must match this sequence exactly, so
		// the main menu opens before the tutorial menu is created.
		string[] aBoot = Since(Since(0).ToList().IndexOf("Analytics: screen HOME"));
		Assert.Equal(new[] { "Analytics: screen HOME", "BGM: play BRIEFING", "UI: open Menu_Main", "UI: create Menu_Tutorial", "UI: open Menu_Tutorial" }, aBoot);
		Assert.True(ST_Singleton<Products>.GetInstance().IsOpenableDialog());
		// Pausing the application must block dialogs; resuming afterwards restores the host for
		// the rest of the test.
		Host.SendApplicationPause(true);
		Assert.False(ST_Singleton<Products>.GetInstance().IsOpenableDialog());
		Host.SendApplicationPause(false);

		int aMark = Mark();
		Boot(Scene.CREDIT);
		Assert.Contains("BGM: stop, fading 1 s", Since(aMark));
		Assert.Contains("UI: close Menu_Main", Since(aMark));
		Assert.Null(Menu("Menu_Main"));
		aMark = Mark();
		Boot(Scene.HOME);
		// Only the last BGM line is checked, so music must restart after the credit scene faded it
		// out.
		Assert.Equal("BGM: play BRIEFING", Since(aMark).Last(l => l.StartsWith("BGM")));
	}

	[Fact]
	public void OnceTheTutorialIsDoneTheDailyBonusComesFirstOnceADay()
	{
		FinishTutorial();
		int aMark = Mark();
		Boot(Scene.HOME);
		Assert.True(IsOpen("Menu_DailyBonus"));
		Assert.False(IsOpen("Menu_Main"));
		// After the tutorial, the daily bonus takes the first HOME boot and the tutorial menu does
		// not open again.
		Assert.DoesNotContain("UI: open Menu_Tutorial", Since(aMark));
		Menu("Menu_DailyBonus").Dismiss();
		Assert.True(IsOpen("Menu_Main"));
		aMark = Mark();
		// A second HOME boot in the same test shows no daily bonus and goes straight to the main
		// menu.
		Boot(Scene.HOME);
		Assert.DoesNotContain("UI: open Menu_DailyBonus", Since(aMark));
		Assert.True(IsOpen("Menu_Main"));
	}

	[Fact]
	public void CreditPlaysItsMapMenuAndTitleMusicAndStopsItOnPause()
	{
		Boot(Scene.CREDIT);
		Assert.Contains("Animator Map_999(Clone) plays Credit", Log);
		Assert.True(IsOpen("Menu_Credit"));
		Assert.Equal("BGM: play TITLE", Since(0).Last(l => l.StartsWith("BGM")));
		Host.SendApplicationPause(true);
		Assert.Equal("BGM: stop, fading 1 s", Since(0).Last(l => l.StartsWith("BGM")));
	}

	[Fact]
	public void ClimbDownPreparesAndBeginsItsManager()
	{
		Boot(Scene.CLIMB_DOWN);
		ClimbDownManager aManager = ST_Singleton<ClimbDownManager>.GetInstance();
		Assert.True(ST_Singleton<CameraController>.GetInstance().GetCamera().gameObject.activeSelf);
		Assert.True(aManager.isPlaying);
		Assert.Equal(GameState.PLAY, aManager.GetCurrentState());
		Assert.NotNull(aManager.player);
		Assert.True(IsOpen("Menu_ClimbDown"));
		aManager.isPause = true;
		Boot(Scene.HOME);
		// Leaving the scene clears the pause flag; the tutorial was never finished here and no
		// full-screen ad is logged.
		Assert.False(aManager.isPause);
		Assert.Contains("BGM: stop, fading 1 s", Log);
		Assert.DoesNotContain("Ads: full-screen ad open", Log);
	}

	[Fact]
	public void LeavingClimbDownAfterTheTutorialWaitsForAnAdButARestartShowsNone()
	{
		FinishTutorial();
		Boot(Scene.CLIMB_DOWN);
		int aMark = Mark();
		Boot(Scene.CLIMB_DOWN);
		// Restarting climb down from itself shows no ad.
		Assert.DoesNotContain("Ads: full-screen ad open", Since(aMark));
		aMark = Mark();
		// The scene is requested directly instead of through Boot, so the wait before the switch
		// can be observed: after 1 s the ad is open and HOME has not loaded.
		ST_Singleton<ST_SceneManager>.GetInstance().RequestScene(Scene.HOME);
		Run(1.0f);
		Assert.Contains("Ads: full-screen ad open", Since(aMark));
		Assert.DoesNotContain("Scene: Scene_Home", Since(aMark));
		Run(1.5f);
		// After 2.5 s in all, the ad closes before the HOME scene line appears, in that order.
		Assert.Equal(new[] { "Ads: full-screen ad closed", "Scene: Scene_Home" }, Since(aMark).Where(l => l.StartsWith("Ads: full-screen ad closed") || l.StartsWith("Scene: Scene_")).ToArray());
	}
}
