/*
 * Covers a level from the finish sign to the saved result, the medal thresholds, the boss and the
 * credits, the camera, the off-screen cull box, screen fades and the colour-code door. Tests build
 * a level, score by breaking extinguishers with Score, touch tagged trigger objects made by Thing,
 * and read the HUD, the camera and the saved level records through Saved. Saved results come from
 * SaveLoad's level list, so a test can see what finishing a level wrote.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelFlowTests : LevelTest
{
	static GameObject Thing(string tag, float x = 0, float y = 0)
	{
		// The object's tag doubles as its name; the collider and active state let the contact
		// reach trigger code.
		GameObject thing = Scene.Blank(tag, tag, x, y);
		thing.AddComponent<BoxCollider2D>();
		thing.SetActive(true);
		return thing;
	}

	/// <summary>
	/// Each pass breaks one extinguisher for 5 points, so Score(4) gives the 20 checked later.
	/// </summary>
	static void Score(int extinguishers)
	{
		for (int i = 0; i < extinguishers; i++)
		{
			Extinguisher target = Scene.Add<Extinguisher>("Extinguisher", x: 5);
			StandIn.Frame();
			Scene.Contact(target.gameObject, Scene.activator);
			Scene.Shoot(target.gameObject, "bullet");
			StandIn.Frame();
		}
	}

	static GeneralProperties Saved(int level)
	{
		// Reads the saved list fresh each call and returns the record of that level index.
		return SaveLoad.LoadJson<GeneralProperties>(SaveLoad.Options.Levels)[level];
	}

	[Fact]
	public void TheEndDoorShowsTheFinishScreenAndMedalsSavesTheResult()
	{
		Level(level: 2, platinum: 40, gold: 30, silver: 20, bronze: 10);
		// The player must touch the finish sign before the end door; the sign's HUD prompt appears
		// at once.
		Scene.Contact(PlayerObject, Thing("finishSign"));
		Assert.True(Hud.ActivateSign.activeSelf);
		Score(4);
		Scene.Contact(PlayerObject, ObjectPool.current.GetObject("donut"));
		GameObject door = GameObject.FindWithTag("endDoor");
		Scene.Contact(PlayerObject, door);

		Assert.Equal("EndDoorOpen", door.GetComponent<Animator>().currentState);
		Assert.True(Hud.MedalHolder.activeSelf);
		// Twenty points meets silver (20) but not gold (30), giving the silver medal and ribbon.
		Assert.Equal("20", Hud.finScore.text);
		Assert.Equal("LevelSelect_Medal(Silver)", Hud.MedalSprite.spriteName);
		Assert.Equal("Results_RibbonSilver", Hud.MedalRibbon.spriteName);
		GeneralProperties record = Saved(2);
		// The result is saved with the donut picked up above, and only the next level, 3, gets
		// unlocked.
		Assert.Equal((20, "Silver", 1), (record.score, record.medalName, record.hasDonut));
		Assert.Equal(1, Saved(3).isUnlocked);
		Assert.Equal(0, Saved(4).isUnlocked);
	}

	[Fact]
	public void EachMedalThresholdGivesItsMedal()
	{
		Level(platinum: 20, gold: 15, silver: 10, bronze: 5);
		// With thresholds 5, 10, 15 and 20, scores of 5, 10, 15 and 20 give bronze, silver, gold
		// and platinum in turn.
		Score(1);
		foreach (string medal in new[] { "Bronze", "Silver", "Gold", "Platinum" })
		{
			Assert.Equal("LevelSelect_Medal(" + medal + ")", Hud.MedalSprite.spriteName);
			Score(1);
		}

		// With bronze raised to 6, a score of 5 earns no medal and shows the empty one.
		Level(platinum: 20, gold: 15, silver: 10, bronze: 6);
		Score(1);
		Assert.Equal("LevelSelect_Medal(Empty)", Hud.MedalSprite.spriteName);
	}

	[Fact]
	public void AWorseRunKeepsTheSavedResult()
	{
		Level(platinum: 40, gold: 30, silver: 20, bronze: 10);
		Score(3);
		Scene.Contact(PlayerObject, GameObject.FindWithTag("endDoor"));
		StandIn.Clear();
		Level(platinum: 40, gold: 30, silver: 20, bronze: 10);
		Score(1);
		Scene.Contact(PlayerObject, GameObject.FindWithTag("endDoor"));
		// The first run saved 15 points, bronze; the second run's 5 points must not replace it.
		Assert.Equal((15, "Bronze"), (Saved(0).score, Saved(0).medalName));
	}

	[Fact]
	public void TheBossDiesAndTheCreditsRollToTheMainMenu()
	{
		StandIn.AddScene("Splash", () => { });
		StandIn.AddScene("Level31", () => Scene.Level(30));
		StandIn.AddScene("MainMenu", () => { });
		Application.LoadLevel("Level31");
		StandIn.Frame();
		Boss boss = Scene.Add<Boss>("Boss", "enemy", 8);
		StandIn.Frame();
		Scene.Shoot(boss.gameObject, "bullet");
		// The boss takes one bullet before the activator touches it, leaving it at life 2; two
		// more after activation finish it for 100 points.
		Assert.Equal(2, boss.enemy.life);
		Scene.Contact(boss.gameObject, Scene.activator);
		Scene.Shoot(boss.gameObject, "bullet");
		Scene.Shoot(boss.gameObject, "bullet");
		StandIn.Frame();
		Assert.Equal("100", Hud.score.text);
		Assert.Equal("BossDead", boss.GetComponent<Animator>().currentState);
		Assert.Contains(StandIn.objects, g => g.name == "GlassShreads" && g.activeSelf);

		// OnFadeIn and FinishFade are sent by hand; finishing the fade saves the boss level's
		// score.
		boss.gameObject.SendMessage("OnFadeIn");
		Assert.True(Hud.FadeToWhite.activeSelf);
		Assert.Equal("100", Hud.finScore.text);
		Hud.gameObject.SendMessage("FinishFade");
		Assert.Equal(100, Saved(30).score);
		// At 3 seconds the credits are shown fully opaque; by 7.5 the second line is mid-fade; by
		// 42.5 the main menu has loaded.
		Run(3f);
		Assert.True(Hud.Credits.activeSelf);
		Assert.Equal(1f, Hud.CreditLable.alpha);
		Run(4.5f);
		Assert.Equal("All the remaining machines are back to normal", Hud.CreditLable.text);
		Assert.InRange(Hud.CreditLable.alpha, 0.3f, 0.7f);
		Run(35f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheCameraFollowsForwardShakesAndStopsAtTheEndDoor()
	{
		Level();
		GameObject cam = GameObject.FindWithTag("MainCamera");
		CameraFollow follow = cam.GetComponent<CameraFollow>();
		PlayerObject.transform.position = new Vector3(5, 0, 0);
		StandIn.Frame();
		// The camera follows the player forward to x 5 but stays at 5 when the player steps back.
		Assert.Equal(5f, cam.transform.position.x);
		PlayerObject.transform.position = new Vector3(2, 0, 0);
		StandIn.Frame();
		Assert.Equal(5f, cam.transform.position.x);

		PlayerObject.transform.position = new Vector3(5, 2, 0);
		StandIn.Frame();
		// With the player at y 2 the camera sits at -0.3; after the sewer entrance it follows down
		// to -4, and after the sewer start it rests at -3.7 with the player at -6.
		Assert.Equal(-0.3f, cam.transform.position.y, 3);
		Scene.Contact(PlayerObject, Thing("sewerEnter"));
		PlayerObject.transform.position = new Vector3(5, -4, 0);
		StandIn.Frame();
		Assert.Equal(-4f, cam.transform.position.y);
		Scene.Contact(PlayerObject, Thing("sewerStart"));
		PlayerObject.transform.position = new Vector3(5, -6, 0);
		StandIn.Frame();
		Assert.Equal(-3.7f, cam.transform.position.y, 3);

		string still = cam.transform.position.ToString();
		// Touching an enemy shakes the camera; half a second later it is back where it was.
		Scene.Contact(PlayerObject, Thing("enemy"));
		StandIn.Frame();
		Assert.NotEqual(still, cam.transform.position.ToString());
		Run(0.5f);
		Assert.Equal(still, cam.transform.position.ToString());

		GameObject hole = Thing("hole");
		Scene.Contact(PlayerObject, hole);
		// Inside a hole the trigger below the camera is off, and leaving the hole turns it back
		// on.
		Assert.False(follow.TriggerUnder.activeSelf);
		Scene.Contact(PlayerObject, hole, "OnTriggerExit2D");
		Assert.True(follow.TriggerUnder.activeSelf);

		PlayerObject.transform.position = new Vector3(195, -6, 0);
		StandIn.Frame();
		StandIn.Frame();
		PlayerObject.transform.position = new Vector3(220, -6, 0);
		StandIn.Frame();
		// Once the player passes 195, the camera stops at x 195 even with the player at 220.
		Assert.Equal(195f, cam.transform.position.x);
	}

	[Fact]
	public void TheColliderBoxCullsWhatLeavesTheScreen()
	{
		Level();
		GameObject box = GameObject.FindWithTag("MainCamera").GetComponentInChildren<ColliderBox>().gameObject;
		// The cull box spans twice a half-height of 5 times a 16:9 ratio, about 17.78 units wide.
		Assert.Equal(2 * 5f * 16f / 9f, box.GetComponent<BoxCollider2D>().size.x, 3);
		GameObject enemy = Thing("enemy");
		GameObject bullet = ObjectPool.current.GetObject("bullet");
		bullet.tag = "bullet";
		bullet.SetActive(true);
		Scene.Contact(box, bullet, "OnTriggerExit2D");
		Scene.Contact(box, enemy, "OnTriggerExit2D");
		StandIn.Frame();
		// A bullet leaving the box returns to the pool, while an enemy leaving it is destroyed.
		Assert.False(bullet.activeSelf);
		Assert.Same(bullet, ObjectPool.current.GetObject("bullet"));
		Assert.True(enemy == null);
	}

	[Fact]
	public void TheScreenFadesOnTheSewerEventsAndTheHighScoreParticleShows()
	{
		Level();
		UISprite black = Scene.Add<UISprite>("FadeBlack", setup: s => s.gameObject.AddComponent<FadeBlack>());
		black.alpha = 0;
		Scene.Contact(PlayerObject, Thing("sewerEnter"));
		Run(1.1f);
		// The sewer entrance fades to full black within 1.1 seconds; the sewer start fades back
		// out, halfway after 1.5 seconds.
		Assert.Equal(1f, black.alpha);
		Scene.Contact(PlayerObject, Thing("sewerStart"));
		Run(1.5f);
		Assert.Equal(0.5f, black.alpha, 1);

		Score(1);
		// With no saved high score, one extinguisher beats it and turns on the camera's high-score
		// particle.
		Assert.True(GameObject.FindWithTag("MainCamera").GetComponent<CameraFollow>().HighScoreParticle.activeSelf);
	}

	[Fact]
	public void TheRightCodeOpensTheDoorAndAWrongOneSaysFalse()
	{
		Level();
		ColorTest colors = Scene.Add<ColorTest>("ColorTest");
		Scene.Add<ChangeColor>("ChangeColor");
		Door door = Scene.Add<Door>("Door", x: 30);
		door.EnableEvent();
		GameObject code = Thing("code");
		Scene.Contact(PlayerObject, code);
		// Touching the code trigger shows a non-empty code on the colour test.
		Assert.NotEqual("", colors.UIcode.text);

		// The wrong guess is picked to differ from the shown code, whichever of "97" or "98" that
		// is.
		ChangeColor.Test(colors.UIcode.text == "98" ? "97" : "98");
		Assert.Equal("False", colors.UIAnswer.text);
		Run(0.5f);
		Assert.Equal(0f, door.transform.position.y);

		ChangeColor.Test(colors.UIcode.text);
		Assert.Equal("Correct", colors.UIAnswer.text);
		Run(0.5f);
		// The right code makes the door rise within half a second and destroys it within 2.5.
		Assert.True(door.transform.position.y > 0);
		Run(2f);
		Assert.True(door == null);

		Scene.Contact(PlayerObject, code, "OnTriggerExit2D");
		// Leaving the code trigger clears ChangeColor's ready flag.
		Assert.False(ChangeColor.ready);
	}
}
