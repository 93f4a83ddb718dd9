/*
 * Boots the climb-down scene and checks when rubble drops and when it goes, by counting
 * Attack_Rubble components after runs of set lengths. The timing asserts bracket each event, so
 * the first drop must come between 2.4 s and 2.8 s after the boot. A destroyed object converts to
 * false in the stub, which is how the removal of the rubble and its warning is checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RubbleTests : WorldTest
{
	private static Attack_Rubble[] Rubbles() { return Object.FindObjectsOfType<Attack_Rubble>(); }

	[Fact]
	public void RubbleIsWarnedHeldStillThenFallsAndGoesWithItsWarning()
	{
		Boot(Scene.CLIMB_DOWN);
		ClimbDownManager aManager = ST_Singleton<ClimbDownManager>.GetInstance();
		Run(2.4f);
		Assert.Empty(Rubbles());
		Run(0.4f);
		Rigidbody aRubble = Rubbles().Single().rigidbody;
		Vector3 aOffset = aRubble.position - aManager.player.transform.position;
		// Precision 3 compares to three decimal places: the rubble starts 30 units above the
		// player and 0.6 behind it on z.
		Assert.Equal(30.0f, aOffset.y, 3);
		Assert.Equal(-0.6f, aOffset.z, 3);
		Assert.InRange(aOffset.x, -2.0f, 2.0f);
		Assert.True(aRubble.isKinematic);
		UI_RubbleWarning aWarning = Object.FindObjectOfType<UI_RubbleWarning>();
		Assert.Same(aManager.menu.AnchorTC, aWarning.transform.parent);
		Run(1.5f);
		Assert.False(aRubble.isKinematic);
		Run(3.0f);
		Assert.True(aRubble);
		Run(1.0f);
		Assert.False(aRubble);
		Assert.False(aWarning);
	}

	[Fact]
	public void TheNextDropComesWithinTheStageCooldown()
	{
		Stage aStage = ST_Singleton<Stages>.GetInstance().GetCurrent();
		aStage.RubbleCoolTimeMin = 2.0f;
		aStage.RubbleCoolTimeMax = 2.0f;
		ST_Singleton<ST_SceneManager>.GetInstance().RequestScene(Scene.CLIMB_DOWN);
		// Runs at 30 frames a second for at most 5 s until the first drop, so the 2 s cooldown is
		// timed from that frame: there is no second drop by 1.9 s, and there is one by 2.1 s.
		for (int i = 0; i < 150 && Rubbles().Length == 0; i++)
		{
			Host.RunFrame(1.0f / 30.0f);
		}
		Assert.Single(Rubbles());
		Run(1.9f);
		Assert.Single(Rubbles());
		Run(0.2f);
		Assert.Equal(2, Rubbles().Length);
	}

	[Fact]
	public void NothingDropsWhilePausedInTheTutorialOrNotPlaying()
	{
		Boot(Scene.CLIMB_DOWN);
		ClimbDownManager aManager = ST_Singleton<ClimbDownManager>.GetInstance();
		aManager.isPause = true;
		Run(6.0f);
		aManager.isPause = false;
		ST_Singleton<TutorialManager>.GetInstance().BootTutorial();
		Run(6.0f);
		Menu("Menu_Tutorial").Dismiss();
		aManager.isPlaying = false;
		Run(6.0f);
		Assert.Empty(Rubbles());
		aManager.isPlaying = true;
		Run(3.0f);
		Assert.Single(Rubbles());
	}

	[Fact]
	public void AnAccidentOrTheGoalClearsAllRubble()
	{
		Boot(Scene.CLIMB_DOWN);
		ClimbDownManager aManager = ST_Singleton<ClimbDownManager>.GetInstance();
		Run(3.0f);
		Assert.Single(Rubbles());
		aManager.accidentController.isAccident = true;
		Run(0.1f);
		Assert.Empty(Rubbles());
		aManager.accidentController.isAccident = false;
		Run(5.5f);
		Assert.Single(Rubbles());
		aManager.isGoal = true;
		Run(0.1f);
		Assert.Empty(Rubbles());
	}

	[Fact]
	public void PositionalSoundStartsInRangeOnceAndFollowsTheDistance()
	{
		ClimbDownManager aManager = ST_Singleton<ClimbDownManager>.GetInstance();
		SE3DVolume aVolume = new GameObject("Waterfall").AddComponent<SE3DVolume>();
		aVolume.Range = 100.0f;
		aVolume.TargetSE = SE.HIT_RUBBLE;
		Run(0.1f);
		aManager.player = new GameObject("Player").AddComponent<PlayerController>();
		aManager.player.transform.position = new Vector3(0, 20, 0);
		Run(0.1f);
		// Nothing is expected while the player is 20 away. At 5 away the volume is 0.5625 and at 0
		// it is 1, with a single play line in all.
		Assert.Empty(Since(0));
		aManager.player.transform.position = new Vector3(0, 5, 0);
		Run(0.1f);
		Assert.Equal("SE: HIT_RUBBLE volume 0.5625", Since(0).Last());
		aManager.player.transform.position = Vector3.zero;
		Run(0.1f);
		Assert.Equal("SE: HIT_RUBBLE volume 1", Since(0).Last());
		Assert.Single(Since(0), "SE: play HIT_RUBBLE");
	}
}
