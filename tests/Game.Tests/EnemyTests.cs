/*
 * Tests of the enemy scripts as a level runs them: each enemy is built on the mover it rides,
 * started the way the level starts it, then shot, watched for explosions, donuts and score, or
 * made to shoot and move. Spawn takes the mover type and tag from ParentOf, builds the mover with
 * Scene.Add and then the enemy as its child. Start delivers the activator contacts and runs
 * frames. Every test first builds a level, since Spawn, Scene.Shoot and the explosion counts
 * depend on that level's prefabs, pool and activator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : LevelTest
{
	/// <summary>
	/// The four families run by the fight-and-die tests, each placed in a single level three units
	/// apart.
	/// </summary>
	static readonly Type[] basic = { typeof(Enemy01), typeof(Enemy02), typeof(Enemy03), typeof(Enemy04), typeof(Enemy15), typeof(Enemy16), typeof(Enemy17), typeof(Enemy18), typeof(Enemy19), typeof(Enemy20), typeof(Enemy21), typeof(Enemy22) };
	static readonly Type[] shooters = { typeof(Enemy05), typeof(Enemy06), typeof(Enemy09), typeof(Enemy10), typeof(Enemy11), typeof(Enemy14), typeof(Enemy24), typeof(Enemy25), typeof(Enemy26), typeof(Enemy27), typeof(Enemy28), typeof(Enemy29), typeof(Enemy32), typeof(Enemy33), typeof(Enemy35), typeof(Enemy42) };
	static readonly Type[] singles = { typeof(Enemy08), typeof(Enemy12), typeof(Enemy13), typeof(Enemy30), typeof(Enemy31), typeof(Enemy_07), typeof(Enemy38), typeof(Enemy39) };
	static readonly Type[] jumpersAndChoppers = { typeof(Enemy23), typeof(Enemy36), typeof(Enemy40), typeof(Enemy43), typeof(Enemy34), typeof(Enemy41), typeof(Enemy37) };

	// The mover each enemy hangs from in a level, and the tag the activator knows it by.
	static readonly Dictionary<Type, (Type mover, string tag)> parents = new Dictionary<Type, (Type, string)>
	{
		// Entries here win over ParentOf's lists; Enemy05 rides the plain EnemyBaseMove and the
		// jumpers share the "Jumpers" tag.
		[typeof(Enemy01)] = (typeof(GroupFollow), "group"),
		[typeof(Enemy05)] = (typeof(EnemyBaseMove), "Untagged"),
		[typeof(Enemy31)] = (typeof(SWS.splineMove), "Untagged"),
		[typeof(Enemy38)] = (typeof(SWS.splineMove), "Untagged"),
		[typeof(Enemy39)] = (typeof(SWS.splineMove), "Untagged"),
		[typeof(Enemy36)] = (typeof(JumpersPath), "Jumpers"),
		[typeof(Enemy40)] = (typeof(JumpersPath), "Jumpers"),
		[typeof(Enemy43)] = (typeof(JumpersPath), "Jumpers"),
	};

	/// <summary>
	/// The lookup order is the dictionary, then the yellow-path list, then the NormalPathMove list,
	/// and anything else gets an untagged splineMove. For example, Enemy23 is in the yellow list
	/// and gets (YellowPath, "yellowPath"), while Enemy02 appears nowhere and gets (splineMove,
	/// "Untagged").
	/// </summary>
	static (Type, string) ParentOf(Type enemy)
	{
		if (parents.ContainsKey(enemy)) return parents[enemy];
		if (new[] { typeof(Enemy03), typeof(Enemy11), typeof(Enemy18), typeof(Enemy19), typeof(Enemy22), typeof(Enemy23), typeof(Enemy26), typeof(Enemy29) }.Contains(enemy))
			return (typeof(YellowPath), "yellowPath");
		if (new[] { typeof(Enemy06), typeof(Enemy32), typeof(Enemy33), typeof(Enemy35), typeof(Enemy37), typeof(Enemy42) }.Contains(enemy))
			return (typeof(NormalPathMove), "Untagged");
		return (typeof(SWS.splineMove), "Untagged");
	}

	/// <summary>The enemy on its mover, as a level holds it.</summary>
	static MonoBehaviour Spawn(Type type, float x = 6)
	{
		(Type mover, string tag) = ParentOf(type);
		// The mover is built first, at the enemy's own x, so the enemy can be parented to it and
		// setup can hand it to the enemy.
		MonoBehaviour parent = Scene.Add(mover, type.Name + " path", tag, x, 0);
		// Every enemy gets a splineMove in setup, before Wire and activation; the fields set here
		// survive because Wire fills only null fields.
		MonoBehaviour enemy = Scene.Add(type, type.Name, "enemy", x, 0, parent.transform, e =>
		{
			e.gameObject.AddComponent<SWS.splineMove>();
			if (e is Enemy05 e05) e05.moveBase = parent.gameObject;
			if (e is Enemy37 e37) { e37.bulletPrefab = Drone(); e37.Parent = parent.transform; }
			if (e is Enemy34 e34) e34.Parent = parent.transform;
		});
		// Wire has already given the group's enemies array and the jumpers' enemy field blank
		// children; these are replaced with the real enemy.
		if (parent is GroupFollow group) group.enemies = new[] { enemy.gameObject };
		if (parent is JumpersPath jumpers) jumpers.enemy = enemy.gameObject;
		return enemy;
	}

	/// <summary>
	/// The drone is built active by Add and then hidden, so it serves only as the bomber's template
	/// and is not counted as an active Drone.
	/// </summary>
	static GameObject Drone()
	{
		GameObject drone = Scene.Add<BomberEnemyChild>("Drone", "enemy").gameObject;
		drone.SetActive(false);
		return drone;
	}

	/// <summary>Starts the enemy as the level does: the activator reaches its path or group, and the enemy itself unless its group starts it.</summary>
	static void Start(MonoBehaviour enemy)
	{
		// A tagged mover gets the activator's contact, and an enemy not in a group gets its own.
		// Groups start their enemies, so they are given 3.2 s instead of 1 s. Enemy01 (group):
		// only the group is contacted. Enemy05 (untagged): only the enemy is contacted.
		GameObject parent = enemy.transform.parent.gameObject;
		if (parent.tag != "Untagged") Scene.Contact(Scene.activator, parent);
		if (parent.tag != "group") Scene.Contact(enemy.gameObject, Scene.activator);
		Run(parent.tag == "group" ? 3.2f : 1f);
	}

	/// <summary>
	/// Sums Active over four explosion names; bombExplosion is not counted.
	/// </summary>
	static int Explosions()
	{
		return new[] { "SmallRedExplosion", "BigRedExplosion", "blueExplosion", "greenExplosion" }.Sum(Active);
	}

	// The family in a level from its start, the player holding no donut; each started and shot to death:
	// its points reach the HUD, it blows up, drops the donut and is gone.
	void EveryOneFightsAndDies(Type[] family)
	{
		Scene.Level(0);
		// Positions run 6, 9, 12 and so on: the i-th enemy sits at 6 + 3i.
		MonoBehaviour[] spawned = family.Select((type, i) => Spawn(type, 6 + 3 * i)).ToArray();
		Run(0.1f);
		int score = 0;
		foreach (MonoBehaviour enemy in spawned)
		{
			Type type = enemy.GetType();
			Start(enemy);
			// Points and the explosion and donut counts are read before shooting, so each check
			// compares against this enemy's own baseline.
			int points = Props(enemy).points, blasts = Explosions(), donuts = Active("donut");
			// Shoots at most 12 times, 0.2 s apart, and stops as soon as the enemy compares equal
			// to null once destroyed.
			for (int shots = 0; shots < 12 && enemy != null; shots++)
			{
				Scene.Shoot(enemy.gameObject, "bullet");
				Run(0.2f);
			}
			// The expected score is the running sum of every enemy's points so far, checked
			// against the HUD text after each one.
			score += points;
			Assert.True(Explosions() > blasts, type.Name + " left no explosion");
			Assert.True(Active("donut") > donuts, type.Name + " dropped no donut");
			// Enemy12, Enemy13 and Enemy30 pass while still present if their life has fallen below
			// 1.
			bool turretLeftStanding = (type == typeof(Enemy12) || type == typeof(Enemy13) || type == typeof(Enemy30)) && Props(enemy).life < 1;
			Assert.True(enemy == null || turretLeftStanding, type.Name + " was not destroyed");
			Assert.Equal(score.ToString(), Hud.score.text);
		}
	}

	[Fact]
	public void BasicDroidsFightAndDie() { EveryOneFightsAndDies(basic); }

	[Fact]
	public void ShootingDroidsFightAndDie() { EveryOneFightsAndDies(shooters); }

	[Fact]
	public void TurretsAndSinglesFightAndDie() { EveryOneFightsAndDies(singles); }

	[Fact]
	public void JumpersAndChoppersFightAndDie() { EveryOneFightsAndDies(jumpersAndChoppers); }

	[Fact]
	public void NoShotCountsBeforeTheEnemyStarts()
	{
		// Enemy02 is spawned but never started, so the bullet must neither cost a life nor be used
		// up.
		Level();
		MonoBehaviour enemy = Spawn(typeof(Enemy02));
		Run(0.1f);
		GameObject shot = Scene.Shoot(enemy.gameObject, "bullet");
		Run(0.1f);
		Assert.Equal(2, Props(enemy).life);
		Assert.True(shot.activeSelf);
	}

	[Fact]
	public void EachShotKindCostsItsLivesAndIsUsedUp()
	{
		Level();
		// Each row holds a shot kind, the lives it takes and whether the shot stays active after
		// the hit. A fresh Enemy06 starts with 5 lives, so a projectile leaves 3. There is no Run
		// between the shot and the asserts, so every effect must happen within the contact itself.
		foreach ((string kind, int cost, bool staysActive) in new[] { ("bullet", 1, false), ("projectile", 2, false), ("lazer", 1, true), ("shotGunProj", 1, false), ("lazerProj", 1, false) })
		{
			MonoBehaviour enemy = Spawn(typeof(Enemy06));
			Run(0.1f);
			Start(enemy);
			int explosions = Active("SmallRedExplosion");
			GameObject shot = Scene.Shoot(enemy.gameObject, kind);
			Assert.Equal(5 - cost, Props(enemy).life);
			Assert.Equal(staysActive, shot.activeSelf);
			if (kind == "shotGunProj") Assert.Equal(explosions + 1, Active("SmallRedExplosion"));
		}
	}

	[Fact]
	public void TheDonutDropsOnlyWhileThePlayerHasNone()
	{
		Scene.Level(0);
		MonoBehaviour[] enemies = { Spawn(typeof(Enemy04)), Spawn(typeof(Enemy04), 8) };
		// One frame only, so both enemies are live before either is started.
		StandIn.Frame();
		foreach (MonoBehaviour enemy in enemies)
		{
			Start(enemy);
			Scene.Shoot(enemy.gameObject, "bullet");
			Scene.Shoot(enemy.gameObject, "bullet");
			Run(0.1f);
			GameObject donut = StandIn.objects.FirstOrDefault(g => g.name == "donut" && g.activeSelf);
			// Only the first kill drops a donut; once the player has picked it up by contact, the
			// second kill must drop none.
			Assert.Equal(ReferenceEquals(enemy, enemies[0]), donut != null);
			if (donut != null) Scene.Contact(PlayerObject, donut);
		}
		Assert.Equal("Donut_Icon", Hud.donut.spriteName);
	}

	[Fact]
	public void ShootersPutPooledBulletsAtTheirBulletPoints()
	{
		Level();
		Enemy05 big = (Enemy05)Spawn(typeof(Enemy05));
		Enemy10 green = (Enemy10)Spawn(typeof(Enemy10), 9);
		Run(0.1f);
		Start(big);
		Start(green);
		big.gameObject.SendMessage("BulletShoot");
		// Every bullet point of the big droid must hold an active bullet at its exact x and y
		// right after BulletShoot.
		Assert.All(big.bulletPos, p => Assert.Contains(StandIn.objects, g => g.name == "bullet" && g.activeSelf && g.transform.position.x == p.transform.position.x && g.transform.position.y == p.transform.position.y));

		// After 2.1 s the green droid must be in its shooting state, and one Shoot message adds
		// exactly one bullet.
		Run(2.1f);
		Assert.Equal("Green_Shoot_Shoot", green.GetComponent<Animator>().currentState);
		int bullets = Active("bullet");
		green.gameObject.SendMessage("Shoot");
		Assert.Equal(bullets + 1, Active("bullet"));

		// The round droids leave out their first muzzle on one shot and their fifth on the next.
		foreach (Type type in new[] { typeof(Enemy27), typeof(Enemy28), typeof(Enemy29) })
		{
			MonoBehaviour round = Spawn(type, 12);
			// Five muzzles at x 12 and y 10 to 14 replace the wired bulletPos through reflection,
			// so y − 10 gives a muzzle's index.
			GameObject[] muzzles = Enumerable.Range(0, 5).Select(i => Scene.Blank("muzzle", "Untagged", 12, 10 + i, round.transform)).ToArray();
			type.GetField("bulletPos").SetValue(round, muzzles);
			Run(0.1f);
			// The left-out muzzle alternates between shots: with left = 0 the new bullets sit at
			// offsets 1, 2, 3 and 4.
			foreach (int left in new[] { 0, 4, 0 })
			{
				GameObject[] before = StandIn.objects.Where(g => g.name == "bullet" && g.activeSelf).ToArray();
				round.gameObject.SendMessage("Shoot");
				float[] fired = StandIn.objects.Where(g => g.name == "bullet" && g.activeSelf && !before.Contains(g)).Select(g => g.transform.position.y - 10).ToArray();
				Assert.Equal(Enumerable.Range(0, 5).Where(i => i != left).Select(i => (float)i), fired.OrderBy(y => y));
			}
		}
	}

	[Fact]
	public void TheHitFlashClearsAfterATenthOfASecond()
	{
		Level();
		foreach (Type type in new[] { typeof(Enemy05), typeof(Enemy06), typeof(Enemy08), typeof(Enemy29), typeof(Enemy30), typeof(Enemy31) })
		{
			MonoBehaviour enemy = Spawn(type);
			Run(0.1f);
			Start(enemy);
			// Enemy30's flash is on its mover's Animator; for the others it is on the enemy's own.
			Animator anim = type == typeof(Enemy30) ? enemy.transform.parent.GetComponent<Animator>() : enemy.GetComponent<Animator>();
			Scene.Shoot(enemy.gameObject, "projectile");
			// Layer 1 goes to full weight at the moment of the hit and must be back at 0 after
			// 0.15 s.
			Assert.Equal(1f, anim.GetLayerWeight(1));
			Run(0.15f);
			Assert.Equal(0f, anim.GetLayerWeight(1));
		}
	}

	[Fact]
	public void ChoppersThrowOffTheirPropellerAndDropTheirLoad()
	{
		Level();
		Enemy34 chopper = (Enemy34)Spawn(typeof(Enemy34));
		Enemy37 bomber = (Enemy37)Spawn(typeof(Enemy37), 9);
		Enemy41 mine = (Enemy41)Spawn(typeof(Enemy41), 12);
		// The helper is a child of the mine and points back at it through enemyMain.
		BlueMineShootHelper helper = Scene.Add<BlueMineShootHelper>("Helper", parent: mine.transform, setup: h => h.enemyMain = mine);
		Run(0.1f);
		foreach (MonoBehaviour enemy in new MonoBehaviour[] { chopper, bomber, mine }) Start(enemy);

		int drones = Active("Drone");
		bomber.BulletShoot();
		Assert.Equal(drones + 1, Active("Drone"));
		GameObject drone = StandIn.objects.Last(g => g.name == "Drone" && g.activeSelf);
		// The released drone must appear at the bomber's bullet point.
		Assert.Equal(bomber.bulletPos.position.x, drone.transform.position.x);
		int bullets = Active("bullet");
		helper.HelpShoot();
		Assert.Equal(bullets + 1, Active("bullet"));

		ChopperPropeler propeller = chopper.chopProp;
		// Shoots the chopper until it is destroyed; the propeller reference, taken before this,
		// must then rise for a second and be gone 2.5 s later.
		while (chopper != null) { Scene.Shoot(chopper.gameObject, "bullet"); Run(0.2f); }
		float y = propeller.transform.position.y;
		Run(1f);
		Assert.True(propeller.transform.position.y > y);
		Run(2.5f);
		Assert.True(propeller == null);
	}

	[Fact]
	public void PathsCarryTheirEnemiesInAndOut()
	{
		Level();
		// A yellow path at 6, the big droid's base at 9 and a NormalPathMove at 12.
		MonoBehaviour onPath = Spawn(typeof(Enemy03)), big = Spawn(typeof(Enemy05), 9), white = Spawn(typeof(Enemy06), 12);
		Transform path = onPath.transform.parent, bigBase = big.transform.parent, whiteBase = white.transform.parent;
		Run(0.1f);
		foreach (MonoBehaviour enemy in new[] { onPath, big, white }) Start(enemy);
		// Once started, every mover has moved right of where it was built.
		Assert.True(path.position.x > 6 && bigBase.position.x > 9 && whiteBase.position.x > 12);

		Scene.Shoot(onPath.gameObject, "bullet");
		Scene.Shoot(onPath.gameObject, "bullet");
		Run(0.1f);
		float stopped = path.position.x;
		Run(10f);
		// Two bullets stop the yellow path, and ten more seconds leave its x unchanged.
		Assert.Equal(stopped, path.position.x);
		float bigIn = bigBase.position.x, whiteIn = whiteBase.position.x;
		Run(1f);
		// After one further second the two bases have moved back left.
		Assert.True(bigBase.position.x < bigIn && whiteBase.position.x < whiteIn, "they fly out the way they came");
	}
}
