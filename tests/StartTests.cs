/*
 * Starts the program with the CLIMB_DOWN argument and checks the log for the manager, the player,
 * rubble and the climb-down HUD menu.
 */
using Xunit;

public class StartTests : WorldTest
{
	[Fact]
	public void TheStartRunsTheClimbDownSceneWithItsHudAndRubble()
	{
		Program.Main(new[] { "CLIMB_DOWN" });
		Assert.Contains("Scene: ClimbDownManager(Clone) made under Scene_ClimbDown", Log);
		Assert.Contains("Scene: Player(Clone) made under Scene_ClimbDown", Log);
		Assert.Contains("UI: open Menu_ClimbDown", Log);
		Assert.Contains("Scene: Rubble_001(Clone) made under Scene_ClimbDown", Log);
	}
}
