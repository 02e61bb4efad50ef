using UnityEngine;
using Xunit;

public class HudTests : LevelTest
{
	[Fact]
	public void Enemy01StartedByTheActivatorDiesOfTwoBulletsAndTheHudScoreReads15()
	{
		Level();
		GameObject enemy = Scene.Add<Enemy01>("Enemy01", "enemy", 5).gameObject;
		Run(0.1f);
		Scene.Contact(enemy, Scene.activator);
		Scene.Shoot(enemy, "bullet");
		Run(0.2f);
		Scene.Shoot(enemy, "bullet");
		Run(0.2f);

		Assert.Equal("15", Hud.score.text);
		Assert.True(enemy == null);
		NoScriptErrors();
	}
}
