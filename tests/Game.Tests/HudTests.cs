/*
 * Checks the in-level HUD: the score, chart and donut counters, medal labels, the high-score
 * stamp, hearts and game over, gun icons, pause and tutorial panels, and the retry and quit
 * buttons. Each test builds a level through LevelTest.Level, drives it by contacts, shots, clicks
 * and Run, and reads UIManager fields. Destroyed breaks one extinguisher, worth 5 points, and Hit
 * touches the player with a fresh tagged collider.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests : LevelTest
{
	/// <summary>
	/// Buttons are pressed by sending OnClick, the message the UI code reacts to.
	/// </summary>
	static void Click(GameObject button) { button.SendMessage("OnClick"); }

	static void Hit(string tag)
	{
		// The object's tag is also its name, so a contact looks like an enemy, hazard or trigger
		// of that tag.
		GameObject thing = Scene.Blank(tag, tag);
		thing.AddComponent<BoxCollider2D>();
		thing.SetActive(true);
		Scene.Contact(PlayerObject, thing);
	}

	static Extinguisher Destroyed()
	{
		// Breaking one extinguisher adds 5 to the score, which the score checks in these tests
		// rely on.
		Extinguisher target = Scene.Add<Extinguisher>("Extinguisher", x: 5);
		StandIn.Frame();
		Scene.Contact(target.gameObject, Scene.activator);
		Scene.Shoot(target.gameObject, "bullet");
		StandIn.Frame();
		return target;
	}

	[Fact]
	public void Enemy01StartedByItsGroupDiesOfTwoBulletsAndTheHudScoreReads15()
	{
		Level();
		GameObject enemy = Scene.GroupedEnemy01(5);
		Run(0.1f);
		// The activator must touch the enemy's group parent to start it, and the 3.1 seconds that
		// follow come before any shot.
		Scene.Contact(Scene.activator, enemy.transform.parent.gameObject);
		Run(3.1f);
		Scene.Shoot(enemy, "bullet");
		Run(0.2f);
		Scene.Shoot(enemy, "bullet");
		Run(0.2f);

		// Two bullets kill the enemy and add 15 to the score.
		Assert.Equal("15", Hud.score.text);
		Assert.True(enemy == null);
	}

	[Fact]
	public void TheHudShowsChartsMedalScoresHighScoreHeartsAndDonut()
	{
		Level(platinum: 40, gold: 30, silver: 20, bronze: 10);
		Assert.Equal(new[] { "40", "30", "20", "10" }, new[] { Hud.platinumLable, Hud.goldLable, Hud.silverLable, Hud.bronzeLabel }.Select(l => l.text));
		Assert.Equal("0", Hud.curHighscore.text);

		// One chart raises the count to 1 and the progress bar to 0.01, one hundredth of the way
		// to the next gun level.
		Scene.Contact(PlayerObject, ObjectPool.current.GetObject("chart"));
		Assert.Equal("1", Hud.chartAmount.text);
		Assert.Equal(0.01f, Hud.chartProgress.value);

		Scene.Contact(PlayerObject, ObjectPool.current.GetObject("donut"));
		Assert.Equal("Donut_Icon", Hud.donut.spriteName);

		Destroyed();
		Assert.Equal("5", Hud.score.text);
		// With no saved high score, even 5 points beats it and shows the stamp.
		Assert.True(Hud.HighScoreStamp.activeSelf);
	}

	[Fact]
	public void TheHighScoreStampComesOnlyWhenTheSavedScoreIsBeaten()
	{
		// Only level 0 has a saved high score, 7; the ninth constructor argument is that score.
		List<GeneralProperties> levels = Enumerable.Range(0, 31).Select(i => new GeneralProperties(i, "", "", "", "", "Bronze", 0, 1, i == 0 ? 7 : 0)).ToList();
		SaveLoad.SaveJson(levels, SaveLoad.Options.Levels);
		Level();
		Assert.Equal("7", Hud.curHighscore.text);
		Destroyed();
		// The first 5 points do not beat 7, so no stamp; the second extinguisher brings the score
		// to 10, which does, and also tints the final score in the high-score colour.
		Assert.False(Hud.HighScoreStamp.activeSelf);
		Destroyed();
		Assert.True(Hud.HighScoreStamp.activeSelf);
		Assert.Equal(Hud.highscoreColor, Hud.finScore.color);
	}

	[Fact]
	public void EachLostHeartShowsAndTheLastEndsTheGame()
	{
		Level();
		// Hearts go in order 03, 02, 01, and each cause of harm costs one.
		UISpriteAnimation[] hearts = { Hud.HeartAnim_03, Hud.HeartAnim_02, Hud.HeartAnim_01 };
		string[] causes = { "enemy", "hardware", "enemyBullet" };
		for (int i = 0; i < 3; i++)
		{
			Assert.False(Hud.GameOverScene.activeSelf);
			Hit(causes[i]);
			// After hit i, exactly i + 1 heart animations are enabled, the newest being hearts[i].
			Assert.Equal(i + 1, hearts.Count(h => h.enabled));
			Assert.True(hearts[i].enabled);
		}
		Assert.True(Hud.GameOverScene.activeSelf);
		// The third lost heart shows the game-over scene and stops time.
		Assert.Equal(0f, Time.timeScale);
	}

	[Theory]
	[InlineData(SuitGunProps.GunType.Normal, "normalGunSprite_0")]
	[InlineData(SuitGunProps.GunType.Lazer, "lazerGunSprite_0")]
	[InlineData(SuitGunProps.GunType.Shotgun, "shotgunSprite_0")]
	[InlineData(SuitGunProps.GunType.gun04, "machineGun_0")]
	public void TheSavedGunShowsOnlyItsIconAndEveryHundredChartsTheNextLevel(SuitGunProps.GunType gun, string icon)
	{
		SaveLoad.SaveJson(new List<SuitGunProps> { new SuitGunProps(gun, SuitGunProps.SuitType.Normal) }, SaveLoad.Options.Options);
		Level();
		for (int level = 1; level <= 3; level++)
		{
			// Icons have a level suffix from 1 to 3, and only the saved gun's icon for the current
			// level is shown; each pass adds 100 charts to reach the next level.
			Assert.Equal(new[] { icon + level }, GunIcons());
			for (int i = 0; i < 100; i++) Scene.Contact(PlayerObject, ObjectPool.current.GetObject("chart"));
		}
	}

	[Fact]
	public void PauseResumeAndTheTutorialPanels()
	{
		Level();
		GameObject gun = PlayerObject.transform.GetChild(0).gameObject;
		Click(Hud.pauseButton.gameObject);
		Assert.True(Hud.PauseScreen.activeSelf);
		// Pausing freezes time and hides the player's gun, its first child; resuming restores
		// both.
		Assert.Equal((0f, false), (Time.timeScale, gun.activeSelf));
		Click(Hud.resumeButton);
		Assert.False(Hud.PauseScreen.activeSelf);
		Assert.Equal((1f, true), (Time.timeScale, gun.activeSelf));

		Hit("gunTut");
		Assert.True(Hud.TutPanel.activeSelf);
		Click(Hud.Tut_01);
		Assert.False(Hud.Tut_01.activeSelf || Hud.Tut_01Lab.activeSelf);
	}

	[Theory]
	[InlineData("retryPauseButton", "Level1")]
	[InlineData("quitPauseButton", "MainMenu")]
	[InlineData("retryGameOverButton", "Level1")]
	[InlineData("quitGameOverButton", "MainMenu")]
	public void RetryAndQuitLoadTheirSceneRunning(string button, string scene)
	{
		StandIn.AddScene("Splash", () => { });
		StandIn.AddScene("Level1", () => Scene.Level(0));
		StandIn.AddScene("MainMenu", () => { });
		Application.LoadLevel("Level1");
		Run(0.1f);
		// Pause buttons need the pause screen; game-over buttons need three enemy hits first.
		if (button.Contains("Pause")) Click(Hud.pauseButton.gameObject);
		else for (int i = 0; i < 3; i++) Hit("enemy");
		UIManager before = Hud;
		// The button is looked up by its UIManager field name.
		Click((GameObject)typeof(UIManager).GetField(button).GetValue(Hud));
		StandIn.Frame();

		Assert.Equal(scene, Application.loadedLevelName);
		// The old HUD must be destroyed with its scene, and time must run again, even after a
		// pause or game over set it to 0.
		Assert.True(before == null);
		Assert.Equal(1f, Time.timeScale);
	}
}
