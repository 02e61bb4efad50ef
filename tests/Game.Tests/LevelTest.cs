using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty world, a save folder of its own and a fixed random seed.
public abstract class LevelTest : IDisposable
{
	/// <summary>
	/// A fresh folder per test instance keeps one test's saves from being read by the next.
	/// </summary>
	readonly string saves = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	protected LevelTest()
	{
		StandIn.Clear();
		SoundManager.StopSFX();
		Application.persistentDataPath = saves;
		UnityEngine.Random.InitState(1);
	}

	/// <summary>Fails the test when a script threw (Unity's console would show it).</summary>
	public void Dispose()
	{
		// Copy the log first, because Clear empties it.
		string[] errors = StandIn.log.ToArray();
		StandIn.Clear();
		if (Directory.Exists(saves)) Directory.Delete(saves, true);
		// Asserting last lets the folder be deleted even when the test fails here.
		Assert.Empty(errors);
	}

	/// <summary>A level with its player, pool, medals, HUD and camera, after its first frame.</summary>
	protected static void Level(int level = 0, int platinum = 100, int gold = 60, int silver = 30, int bronze = 10)
	{
		Scene.Level(level, platinum, gold, silver, bronze);
		StandIn.Frame();
	}

	protected static void Run(float seconds) { Scene.Run(seconds); }
	protected static UIManager Hud { get { return Scene.hud; } }
	protected static GameObject PlayerObject { get { return Scene.player.gameObject; } }
	/// <summary>How many objects of that name are active.</summary>
	protected static int Active(string name) { return StandIn.objects.Count(g => g.name == name && g.activeSelf); }

	/// <summary>The HUD's gun icons that show.</summary>
	protected static string[] GunIcons()
	{
		string[] icons = { "normalGunSprite_0", "lazerGunSprite_0", "shotgunSprite_0", "machineGun_0" };
		// Each base name takes the suffixes 1 to 3, so "machineGun_0" becomes "machineGun_01" to
		// "machineGun_03", twelve fields in all.
		return icons.SelectMany(i => new[] { i + 1, i + 2, i + 3 }).Where(i => ((UISprite)typeof(UIManager).GetField(i).GetValue(Hud)).gameObject.activeSelf).ToArray();
	}

	/// <summary>The lives and points a script keeps.</summary>
	protected static EnemyProperties Props(MonoBehaviour target)
	{
		// Takes the first public field of that type, and throws if the script has none.
		return (EnemyProperties)target.GetType().GetFields().First(f => f.FieldType == typeof(EnemyProperties)).GetValue(target);
	}
}
