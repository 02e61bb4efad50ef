/*
 * Exercises the level's hazards and effects: breakable props, mines, bombs and drones, the trash
 * conveyor, bullets, pooled effects and the laser. Most tests place a script with Scene.Add, run
 * one frame so its start-up code runs, set it off with Scene.Contact or Scene.Shoot, then advance
 * time with Run. They then check the HUD score, animator states, how many objects of a name are
 * active, and whether the pool hands an object back. Started bundles the place, frame and
 * activator-contact order used before shooting a prop.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class HazardTests : LevelTest
{
	/// <summary>
	/// Places the script at x 5, runs one frame so it initialises, then touches it with the level's
	/// activator; it returns the live script so callers can read its EnemyProperties.
	/// </summary>
	static MonoBehaviour Started(Type type, Action<MonoBehaviour> setup = null)
	{
		MonoBehaviour target = Scene.Add(type, type.Name, "Untagged", 5, 0, null, setup);
		StandIn.Frame();
		Scene.Contact(target.gameObject, Scene.activator);
		return target;
	}

	/// <summary>
	/// Garbage swaps in spriteGarbage on a SpriteRenderer when it breaks, so the test object gets
	/// both before its first frame.
	/// </summary>
	static void Breakable(Garbage garbage)
	{
		garbage.gameObject.AddComponent<SpriteRenderer>();
		garbage.spriteGarbage = new Sprite();
	}

	/// <summary>
	/// Seven breakable prop types; together their points come to the 50 checked at the end of the
	/// first test.
	/// </summary>
	static readonly Type[] destructibles = { typeof(Extinguisher), typeof(CanBlue), typeof(CanRed), typeof(Computer), typeof(Creat), typeof(ElectricBox), typeof(Garbage) };

	[Fact]
	public void DestructiblesBreakForTheirPoints()
	{
		Level();
		int score = 0;
		foreach (Type type in destructibles)
		{
			// The setup hook runs before the first frame, so only Garbage gets its renderer and
			// break sprite.
			MonoBehaviour target = Started(type, t => { if (t is Garbage g) Breakable(g); });
			// Points are read before any shot, and the loop below shoots bullets until the prop's
			// life reaches zero, however many that takes.
			int points = Props(target).points;
			while (Props(target).life > 0) Scene.Shoot(target.gameObject, "bullet");
			StandIn.Frame();
			score += points;
			// The HUD keeps a running total, so after each prop it must equal the sum of the
			// points taken so far.
			Assert.Equal(score.ToString(), Hud.score.text);
			if (target is Garbage garbage)
				Assert.Same(garbage.spriteGarbage, garbage.GetComponent<SpriteRenderer>().sprite);
			else
				Assert.EndsWith(type == typeof(Computer) || type == typeof(Creat) ? "_dest" : type == typeof(Extinguisher) ? "_dead" : "Dead", target.GetComponent<Animator>().currentState);
		}
		Assert.Equal("50", Hud.score.text);
	}

	[Fact]
	public void DestructiblesIgnoreTheShotsTheirCodeDoesNotTake()
	{
		Level();
		// Garbage is left out; every other prop must keep its life against shotgun and laser
		// projectiles, and Computer must also shrug off "lazer".
		foreach (Type type in destructibles.Where(t => t != typeof(Garbage)))
		{
			MonoBehaviour target = Started(type);
			int life = Props(target).life;
			foreach (string kind in type == typeof(Computer) ? new[] { "lazer", "shotGunProj", "lazerProj" } : new[] { "shotGunProj", "lazerProj" })
				Scene.Shoot(target.gameObject, kind);
			Assert.Equal(life, Props(target).life);
		}
	}

	[Fact]
	public void GarbageDropsTheDonutOnlyWhenTheLevelHasNone()
	{
		// Saves 31 level records in which only level 1 has its donut (the seventh argument), so
		// level 0 should drop one and level 1 should not.
		SaveLoad.SaveJson(Enumerable.Range(0, 31).Select(i => new GeneralProperties(i, "", "", "", "", "None", i == 1 ? 1 : 0, 1)).ToList(), SaveLoad.Options.Levels);
		foreach (int level in new[] { 0, 1 })
		{
			// Clearing the world between the two runs keeps the first garbage and any donut out of
			// the second count.
			StandIn.Clear();
			Scene.Level(level);
			Garbage garbage = Scene.Add<Garbage>("Garbage", setup: Breakable);
			StandIn.Frame();
			Scene.Contact(garbage.gameObject, Scene.activator);
			// A bullet and then a projectile together break the garbage; the test expects its
			// particle object on afterwards.
			Scene.Shoot(garbage.gameObject, "bullet");
			Scene.Shoot(garbage.gameObject, "projectile");
			Assert.True(garbage.particle.activeSelf);
			Assert.Equal(level == 0 ? 1 : 0, Active("donut"));
		}
	}

	[Fact]
	public void MinesBlowUpOnThePlayerAndSwallowBullets()
	{
		Level();
		foreach (Type type in new[] { typeof(BiodomeMines), typeof(BlockMine), typeof(BlueBombs) })
		{
			MonoBehaviour mine = Scene.Add(type, type.Name, "Untagged", 5);
			StandIn.Frame();
			// Each mine swallows a bullet: the returned bullet object must be inactive.
			GameObject bullet = Scene.Shoot(mine.gameObject, "bullet");
			Assert.False(bullet.activeSelf);
			// Counts taken before contact, so the check below asks for exactly one more explosion
			// and one more set of shreds per mine.
			int blasts = Active("SmallRedExplosion"), shreds = Active("Shreads");
			// The mines are touched by the player, not the activator, and must be gone after one
			// frame.
			Scene.Contact(mine.gameObject, PlayerObject);
			StandIn.Frame();
			Assert.True(mine == null);
			Assert.Equal((blasts + 1, shreds + 1), (Active("SmallRedExplosion"), Active("Shreads")));
		}
	}

	[Fact]
	public void ABiodomeMineWithDoExplodeBlowsAfterItsFuseAndThrowsItsBackSpikes()
	{
		Level();
		BiodomeMines mine = (BiodomeMines)Started(typeof(BiodomeMines), m => ((BiodomeMines)m).DoExplode = true);
		// With DoExplode set, the mine is still there after 1.7 seconds and gone by 1.8, so its
		// fuse lies between the two.
		Run(1.7f);
		Assert.True(mine != null);
		Run(0.1f);
		Assert.True(mine == null);
		float[] angles = StandIn.objects.Where(g => g.name == "spikeBackPrefab" && g.activeSelf).Select(g => g.transform.eulerAngles.z).ToArray();
		// Exactly two back spikes stay active, turned to 315 and 235 degrees in that order.
		Assert.Equal(new[] { 315f, 235f }, angles);
	}

	[Fact]
	public void AFireMineSwitchesItsFlamesOnItsTimer()
	{
		Level();
		// The mine switches every second; the flames start on with their "off" flag clear.
		FireMine mine = Scene.Add<FireMine>("FireMine", setup: m => { m.OnOffUpDown = true; m.timeOfSwitch = 1; });
		StandIn.Frame();
		Assert.True(mine.Flame_01.activeSelf && mine.Flame_03.activeSelf);
		Assert.False(mine.FlameAnim_01.GetBool("off"));
		// Just past one second both flame animators are told "off", but the flames stay visible
		// while that plays out.
		Run(1.02f);
		Assert.True(mine.FlameAnim_01.GetBool("off") && mine.FlameAnim_03.GetBool("off"));
		// About 0.12 seconds later both flames are hidden, and another second turns them back on.
		Run(0.12f);
		Assert.False(mine.Flame_01.activeSelf || mine.Flame_03.activeSelf);
		Run(1f);
		Assert.True(mine.Flame_01.activeSelf && mine.Flame_03.activeSelf);
	}

	[Fact]
	public void BomberBulletsAndDronesBlowOnImpactOrWhenShotDown()
	{
		Level();
		BomberBullet bomb = Scene.Add<BomberBullet>("Bomb", x: 5), shotBomb = Scene.Add<BomberBullet>("Bomb", x: 7);
		BomberEnemyChild drone = Scene.Add<BomberEnemyChild>("Drone", x: 9);
		// Half a second lets the drone move: it must be right of where it started at x 9.
		Run(0.5f);
		Assert.True(drone.transform.position.x > 9);
		int blasts = Active("bombExplosion");
		// A collision message is sent straight to the first bomb, so it blows up without being
		// shot.
		bomb.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D());
		// The second bomb and the drone each take two bullets to bring down.
		foreach (MonoBehaviour target in new MonoBehaviour[] { shotBomb, drone })
		{
			Scene.Shoot(target.gameObject, "bullet");
			Scene.Shoot(target.gameObject, "bullet");
		}
		Run(0.1f);
		Assert.True(bomb == null && shotBomb == null && drone == null);
		Assert.Equal(blasts + 1, Active("bombExplosion"));
		// Shot-down targets blow with a small red explosion, so at least two are expected, while
		// only the impacted bomb adds a bomb explosion.
		Assert.True(Active("SmallRedExplosion") >= 2);
	}

	[Fact]
	public void TheTrashConveyorStartsAfterFiveSecondsAndSpawnsTheNextSegment()
	{
		Level();
		// The first segment has a collider and an "End" child, whose x later tells where the next
		// segment must appear.
		GameObject segment = Scene.Blank("Trash", "trash", 0, -3);
		segment.AddComponent<BoxCollider2D>();
		Scene.Blank("End", "Untagged", 10, -3, segment.transform).SetActive(true);
		TrashOffset conveyor = Scene.Add<TrashOffset>("Conveyor", setup: t => { t.trash = segment; t.InstPos = Scene.Blank("Start", "Untagged", 4, -3); t.speed = 1; });
		StandIn.Frame();
		GameObject first = conveyor.trash;
		// On start the conveyor moves its segment to InstPos, here (4, -3).
		Assert.Equal((4f, -3f), (first.transform.position.x, first.transform.position.y));
		Scene.Contact(conveyor.gameObject, Scene.activator);
		// After the activator touches it, the conveyor stays at x 0 through 4.9 seconds and is
		// moving by 6.
		Run(4.9f);
		Assert.Equal(0f, conveyor.transform.position.x);
		Run(1.1f);
		Assert.True(conveyor.transform.position.x > 0);

		float end = first.transform.GetChild(0).position.x;
		// When a segment leaves the conveyor's trigger it is destroyed, and the next one appears
		// where the old one's End child was, parented to the conveyor.
		Scene.Contact(conveyor.gameObject, first, "OnTriggerExit2D");
		StandIn.Frame();
		Assert.True(first == null);
		Assert.Equal(end, conveyor.trash.transform.position.x, 1);
		Assert.Same(conveyor.transform, conveyor.trash.transform.parent);
	}

	[Fact]
	public void ABulletFliesAndItsImpactGoesBackToThePool()
	{
		Level();
		GameObject target = Scene.Blank("Target", "Untagged", 3);
		target.SetActive(true);
		// The shot starts at the target's x, 3, which is why the expected position below adds to
		// 3.
		GameObject shot = Scene.Shoot(target, "bullet");
		Bullet bullet = shot.GetComponent<Bullet>();
		Run(0.5f);
		// Half a second at bulletSpeed should move it bulletSpeed × 0.5 to the right, checked to
		// one decimal place.
		Assert.Equal(3 + bullet.bulletSpeed * 0.5f, shot.transform.position.x, 1);
		bullet.Impact();
		// Impact brings an active "impact" object to the bullet's x; the newest such object is the
		// one just spawned.
		GameObject impact = StandIn.objects.Last(g => g.name == "impact" && g.activeSelf);
		Assert.Equal(shot.transform.position.x, impact.transform.position.x);
		impact.SendMessage("PoolBack");
		Assert.False(impact.activeSelf);
		// After PoolBack the same object is the one the pool hands out for that prototype.
		Assert.Same(impact, ObjectPool.current.GetObject(impact));
	}

	[Fact]
	public void EffectsHideOrReturnToThePoolWhenDone()
	{
		Level();
		// Each effect is paired with the animation-event message that ends it; after it, the
		// object must be inactive and back in the pool.
		foreach ((Type type, string animationEvent) in new[] { (typeof(ExplosionDestroy), "ObjectDestroy"), (typeof(BomberExplosion), "GoPool"), (typeof(JumpFx), "Destroy") })
		{
			MonoBehaviour effect = Scene.Add(type, type.Name);
			effect.gameObject.SendMessage(animationEvent);
			Assert.False(effect.gameObject.activeSelf);
			Assert.Same(effect.gameObject, ObjectPool.current.GetObject(effect.gameObject));
		}

		// The glass shreds get one child piece, which must be flung to the right straight away.
		BossShreads glass = Scene.Add<BossShreads>("GlassShreads", setup: b => b.shreads = new[] { Scene.Add<Impact>("Piece", parent: b.transform).gameObject });
		BusrtDestroy burst = Scene.Add<BusrtDestroy>("Burst");
		// The flame's particle system lasts one second, so at 0.7 seconds it is still on and by
		// 1.1 it is off.
		FlameBurstStop flame = Scene.Add<FlameBurstStop>("Flame", setup: f => f.gameObject.AddComponent<ParticleSystem>().duration = 1);
		Assert.True(glass.shreads[0].GetComponent<Rigidbody2D>().velocity.x > 0);
		// The burst is gone by 0.7 seconds without any message.
		Run(0.7f);
		Assert.False(burst.gameObject.activeSelf);
		Assert.True(flame.gameObject.activeSelf);
		Run(0.4f);
		Assert.False(flame.gameObject.activeSelf);
		// By 5.1 seconds the glass shreds are hidden and returned to the pool.
		Run(4f);
		Assert.False(glass.gameObject.activeSelf);
		Assert.Same(glass.gameObject, ObjectPool.current.GetObject(glass.gameObject));
	}

	[Fact]
	public void TheLazerBeamKeepsToTheGunAndItsProjectileWaves()
	{
		Level();
		GameObject gun = Scene.Blank("Gun", "Untagged", 1, 2);
		gun.SetActive(true);
		LazerGunFollow beam = Scene.Add<LazerGunFollow>("Beam");
		// After GetPos the beam tracks the gun: moving the gun to (4, 1) and running a frame puts
		// the beam on the same spot.
		beam.GetPos(gun.transform);
		gun.transform.position = new Vector3(4, 1, 0);
		StandIn.Frame();
		Assert.Equal(gun.transform.position.ToString(), beam.transform.position.ToString());

		LazerProjectile wave = Scene.Add<LazerProjectile>("Wave", x: 1, y: 2, setup: w => w.speed = 2);
		wave.StartLazer(gun.transform);
		// Records the wave's height over 60 frames to measure how far it swings.
		float[] heights = Enumerable.Range(0, 60).Select(i => { StandIn.Frame(); return wave.transform.position.y; }).ToArray();
		// The swing stays near the gun's y of 1, reaching down to between 0.5 and 0.6 and up to
		// between 1.4 and 1.5.
		Assert.InRange(heights.Min(), 0.5f, 0.6f);
		Assert.InRange(heights.Max(), 1.4f, 1.5f);
		// Starting at x 1 with speed 2, the wave ends these frames near x 3.
		Assert.Equal(3f, wave.transform.position.x, 1);
	}
}
