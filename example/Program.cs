// The start: the splash, the menus and one level played through the stand-in, printing each screen as it changes.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		// Saves go to this folder. It is set before the first LoadLevel because SaveLoad reads and
		// writes every file under persistentDataPath, and the last line of Main reads Levels.json
		// back from here.
		Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "DonutShooterExample");
		// Each scene name that LoadLevel is later given is mapped to the code that builds that
		// scene.
		StandIn.AddScene("Splash", () => Scene.Add<FirstSceneLoad>("Splash"));
		StandIn.AddScene("Level1", () => BuildLevel());
		StandIn.AddScene("StartMenu", () => Scene.Blank("StartMenu").SetActive(true));
		StandIn.AddScene("MainMenu", Scene.Menu);
		// A fixed seed makes random choices repeat from run to run, so the printed screens stay
		// the same.
		UnityEngine.Random.InitState(7);

		Application.LoadLevel("Splash");
		// The screen function returns "", so these 3.1 seconds (about 186 frames) print only scene
		// changes, never a screen.
		Watch(3.1f, () => "");

		Console.WriteLine("-- the start menu's button");
		Application.LoadLevel("MainMenu");
		Watch(0.6f, Menu);
		Console.WriteLine("-- level 1 is clicked, then Play");
		// The "OnClick" message reaches the button's UIEventListener, which LevelSelect.Start
		// subscribed to, so LevelClicked opens the pop-up for level record 0.
		Scene.levelSelect.levelButtons[0].gameObject.SendMessage("OnClick");
		Watch(0.1f, Menu);
		Scene.levelSelect.popUp.PlayButton.SendMessage("OnClick");
		Watch(0.1f, Hud);

		Console.WriteLine("-- pause, then resume");
		Scene.hud.pauseButton.gameObject.SendMessage("OnClick");
		Watch(0.1f, Hud);
		Scene.hud.resumeButton.SendMessage("OnClick");
		Watch(0.1f, Hud);

		Console.WriteLine("-- the activator reaches the group, the yellow path and the extinguisher");
		foreach (string tag in new[] { "group", "yellowPath" }) Scene.Contact(Scene.activator, GameObject.FindWithTag(tag));
		// Each of these objects touches the activator after the activator has touched the group
		// and the yellow path, in this order.
		foreach (GameObject enemy in new[] { enemy03, enemy02, extinguisher }) Scene.Contact(enemy, Scene.activator);
		Watch(3.5f, Hud);

		Console.WriteLine("-- bullets hit the droids and the extinguisher");
		foreach (GameObject target in new[] { enemy01, enemy03, enemy02, extinguisher })
		{
			// Each target is shot twice, with 0.2 s of frames after each shot so any change it
			// causes is printed.
			Scene.Shoot(target, "bullet");
			Watch(0.2f, Hud);
			Scene.Shoot(target, "bullet");
			Watch(0.2f, Hud);
		}

		Console.WriteLine("-- the player runs over what the droids dropped (charts, the donut), then into a droid bullet");
		// ToArray collects the matches first. New objects join StandIn.objects in the GameObject
		// constructor, so creating one while the query is still running would break the
		// enumeration.
		foreach (GameObject drop in StandIn.objects.Where(g => (g.tag == "chart" || g.tag == "donut") && g.activeSelf).ToArray())
		{
			Scene.Contact(Scene.player.gameObject, drop);
			Watch(0.2f, Hud);
		}
		// GetObject gives an inactive pooled or new copy of the template named "bullet". The
		// player's trigger handler then acts on that object's tag.
		Scene.Contact(Scene.player.gameObject, ObjectPool.current.GetObject("bullet"));
		Watch(0.5f, Hud);

		Console.WriteLine("-- the end door");
		Scene.Contact(Scene.player.gameObject, GameObject.FindWithTag("endDoor"));
		Watch(0.5f, Hud);
		// Shows the first 120 characters of the levels file that Medals.SaveResult wrote through
		// SaveLoad.SaveJson when the finish screen came up.
		Console.WriteLine("Saved: " + System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "Levels.json")).Substring(0, 120) + "...");
	}

	/// <summary>
	/// These are set by BuildLevel when Level1 loads, and the steps in Main use them once the level
	/// is running.
	/// </summary>
	static GameObject enemy01, enemy02, enemy03, extinguisher;

	/// <summary>
	/// Builds Level1. Enemy03 is given the path's transform and a callback that adds an
	/// SWS.splineMove to it.
	/// </summary>
	static void BuildLevel()
	{
		Scene.Level(0);
		enemy01 = Scene.GroupedEnemy01(12, 2);
		YellowPath path = Scene.Add<YellowPath>("YellowPath", "yellowPath", 14, 1);
		enemy03 = Scene.Add<Enemy03>("Enemy03", "enemy", 14, 1, path.transform, e => e.gameObject.AddComponent<SWS.splineMove>()).gameObject;
		enemy02 = Scene.Add<Enemy02>("Enemy02", "enemy", 16, 0).gameObject;
		extinguisher = Scene.Add<Extinguisher>("Extinguisher", "Untagged", 18, -1).gameObject;
	}

	/// <summary>
	/// Renders the menu state as one line: the previewed gun and suit, the picker frame, the first
	/// three level sprites and, while it is open, the pop-up's fields.
	/// </summary>
	static string Menu()
	{
		UILevelButton popUp = Scene.levelSelect.popUp;
		return "MENU  preview gun " + Scene.Shown(Scene.preview.guns) + " suit " + Scene.Shown(Scene.preview.suits)
			+ " | selection frame " + (Scene.picker.SelectionFrame.activeSelf ? "shown" : "hidden")
			+ " | levels " + string.Join(" ", Scene.levelSelect.levelButtons.Take(3).Select(b => b.spriteName)) + " …"
			+ (popUp.gameObject.activeSelf ? " | POP-UP " + string.Join(" ", popUp.lvlIcon.spriteName, popUp.areaTop.text, popUp.areaNumTop.text, "score " + popUp.scoreTop.text, popUp.donut.spriteName, popUp.medal.spriteName) : "");
	}

	/// <summary>
	/// Each "hearts lost" digit is 1 when that heart's animation is enabled, read in the order 3,
	/// 2, 1. "gun" shows which of the player's first four children is active. An empty donut sprite
	/// prints as "-".
	/// </summary>
	static string Hud()
	{
		UIManager ui = Scene.hud;
		return "HUD  score " + ui.score.text + " | high score " + ui.curHighscore.text + " | charts " + ui.chartAmount.text
			+ " (bar " + ui.chartProgress.value.ToString("0.00") + ") | hearts lost " + (ui.HeartAnim_03.enabled ? 1 : 0) + (ui.HeartAnim_02.enabled ? 1 : 0) + (ui.HeartAnim_01.enabled ? 1 : 0)
			+ " | donut " + (ui.donut.spriteName == "" ? "-" : ui.donut.spriteName) + " | medal " + ui.MedalSprite.spriteName
			+ " | gun " + Scene.Shown(Enumerable.Range(0, 4).Select(i => Scene.player.transform.GetChild(i).gameObject))
			+ (ui.PauseScreen.activeSelf ? " | PAUSED (time scale " + Time.timeScale + ")" : "")
			+ (ui.MedalHolder.activeSelf ? " | FINISH SCREEN score " + ui.finScore.text : "");
	}

	/// <summary>
	/// Holds the last screen text across every Watch call, so a screen that has not changed since
	/// the previous call is not printed again.
	/// </summary>
	static string shown = "";

	// Runs frames; prints a loaded scene, then its screen whenever it changes.
	static void Watch(float seconds, Func<string> screen)
	{
		// Advances in 1/60 s steps, so 0.5 s runs about 30 frames.
		for (float t = 0; t < seconds; t += 1f / 60f)
		{
			string scene = Application.loadedLevelName;
			StandIn.Frame();
			// In a frame that switched scenes, only the new name is printed and the screen is not
			// read, because its objects may belong to the old scene or not exist yet.
			if (Application.loadedLevelName != scene)
			{
				Console.WriteLine("Scene: " + Application.loadedLevelName);
				continue;
			}
			string now = screen();
			// Empty text is never printed, but it still replaces the stored text.
			if (now != shown && now != "") Console.WriteLine(now);
			shown = now;
		}
	}
}
