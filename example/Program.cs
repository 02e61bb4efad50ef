// The start: one level played through the stand-in, printing the HUD as it changes.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "DonutShooterExample");
		StandIn.AddScene("Splash", () => Scene.Add<FirstSceneLoad>("Splash"));
		StandIn.AddScene("Level1", () => BuildLevel());
		StandIn.AddScene("StartMenu", () => Scene.Blank("StartMenu").SetActive(true));
		StandIn.AddScene("MainMenu", () => Scene.Blank("MainMenu").SetActive(true));
		UnityEngine.Random.InitState(7);

		Application.LoadLevel("Splash");
		StandIn.Frame();
		Console.WriteLine("Scene: " + Application.loadedLevelName);
		Scene.Run(3.1f);
		Console.WriteLine("Scene: " + Application.loadedLevelName);

		Application.LoadLevel("Level1");
		StandIn.Frame();
		Console.WriteLine("Scene: " + Application.loadedLevelName);
		Watch(0.1f);

		Console.WriteLine("-- the activator reaches the group, the yellow path and the extinguisher");
		foreach (string tag in new[] { "group", "yellowPath" }) Scene.Contact(Scene.activator, GameObject.FindWithTag(tag));
		foreach (GameObject enemy in new[] { enemy01, enemy03, enemy02, extinguisher }) Scene.Contact(enemy, Scene.activator);
		Watch(3.5f);

		Console.WriteLine("-- bullets hit the droids and the extinguisher");
		foreach (GameObject target in new[] { enemy01, enemy03, enemy02, extinguisher })
		{
			Scene.Shoot(target, "bullet");
			Watch(0.2f);
			Scene.Shoot(target, "bullet");
			Watch(0.2f);
		}

		Console.WriteLine("-- the player runs over what the droids dropped (charts, the donut), then into a droid bullet");
		foreach (GameObject drop in StandIn.objects.Where(g => (g.tag == "chart" || g.tag == "donut") && g.activeSelf).ToArray())
		{
			Scene.Contact(Scene.player.gameObject, drop);
			Watch(0.2f);
		}
		Scene.Contact(Scene.player.gameObject, ObjectPool.current.GetObject("bullet"));
		Watch(0.5f);

		Console.WriteLine("-- the end door");
		Scene.Contact(Scene.player.gameObject, GameObject.FindWithTag("endDoor"));
		Watch(0.5f);
		Console.WriteLine("Saved: " + System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "Levels.json")).Substring(0, 120) + "...");
	}

	static GameObject enemy01, enemy02, enemy03, extinguisher;

	static void BuildLevel()
	{
		Scene.Level(0);
		GroupFollow group = Scene.Add<GroupFollow>("Group", "group", 12, 2, setup: g => g.enemies = new GameObject[0]);
		enemy01 = Scene.Add<Enemy01>("Enemy01", "enemy", 12, 2, group.transform, e => e.gameObject.AddComponent<SWS.splineMove>()).gameObject;
		group.enemies = new[] { enemy01 };
		YellowPath path = Scene.Add<YellowPath>("YellowPath", "yellowPath", 14, 1);
		enemy03 = Scene.Add<Enemy03>("Enemy03", "enemy", 14, 1, path.transform, e => e.gameObject.AddComponent<SWS.splineMove>()).gameObject;
		enemy02 = Scene.Add<Enemy02>("Enemy02", "enemy", 16, 0).gameObject;
		extinguisher = Scene.Add<Extinguisher>("Extinguisher", "Untagged", 18, -1).gameObject;
	}

	static string shown = "";

	// Runs frames and prints the HUD whenever it changes.
	static void Watch(float seconds)
	{
		for (float t = 0; t < seconds; t += 1f / 60f)
		{
			StandIn.Frame();
			UIManager ui = Scene.hud;
			string now = "HUD  score " + ui.score.text + " | high score " + ui.curHighscore.text + " | charts " + ui.chartAmount.text
				+ " (bar " + ui.chartProgress.value.ToString("0.00") + ") | hearts lost " + (ui.HeartAnim_03.enabled ? 1 : 0) + (ui.HeartAnim_02.enabled ? 1 : 0) + (ui.HeartAnim_01.enabled ? 1 : 0)
				+ " | donut " + (ui.donut.spriteName == "" ? "-" : ui.donut.spriteName) + " | medal " + ui.MedalSprite.spriteName + (ui.MedalHolder.activeSelf ? " | FINISH SCREEN score " + ui.finScore.text : "");
			if (now != shown) Console.WriteLine(now);
			shown = now;
		}
	}
}
