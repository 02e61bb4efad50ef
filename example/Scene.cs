// The host's part that Unity's editor and physics would play: it builds scene objects from the
// game's scripts, fills their inspector fields, delivers contacts and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Every member is static, so what one scene sets stays for the next. Level clears only prefabs,
/// while player, hud, activator, picker, preview and levelSelect keep pointing at whatever the last
/// Level or Menu built until they are assigned again.
/// </summary>
public static class Scene
{
	/// <summary>The level's prefabs, by the field name that takes them.</summary>
	public static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	/// <summary>
	/// Level sets it before GunManager's setup runs, and that setup hangs the four gun objects
	/// under this player's transform.
	/// </summary>
	public static Player player;
	public static UIManager hud;
	/// <summary>
	/// The trigger object that rides under the camera, ten units ahead of it; Level creates it, and
	/// contacts from it are what start enemy paths and groups.
	/// </summary>
	public static GameObject activator;
	/// <summary>
	/// picker, preview and levelSelect are set only by Menu; after a Level they still refer to the
	/// last menu built, if any.
	/// </summary>
	public static ItemSelctionManager picker;
	public static ItemPreview preview;
	public static LevelSelect levelSelect;

	/// <summary>An object with the script T, built inactive, set up, then activated as a loaded scene is.</summary>
	public static T Add<T>(string name, string tag = "Untagged", float x = 0, float y = 0, Transform parent = null, Action<T> setup = null)
		where T : MonoBehaviour, new()
	{
		return (T)Add(typeof(T), name, tag, x, y, parent, script => { if (setup != null) setup((T)script); });
	}

	/// <summary>
	/// Builds the object inactive and adds Animator, Rigidbody2D and BoxCollider2D before the
	/// script, so those components exist when the script comes to life. The order setup, Wire,
	/// SetActive matters: setup's assignments survive because Wire fills only fields that are still
	/// null, and activation comes last so the script's start-up code sees every field filled.
	/// </summary>
	public static MonoBehaviour Add(Type type, string name, string tag = "Untagged", float x = 0, float y = 0, Transform parent = null, Action<MonoBehaviour> setup = null)
	{
		GameObject go = Blank(name, tag, x, y, parent);
		go.AddComponent<Animator>();
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<BoxCollider2D>();
		MonoBehaviour script = (MonoBehaviour)AddComponent(go, type);
		if (setup != null) setup(script);
		Wire(script);
		go.SetActive(true);
		return script;
	}

	/// <summary>
	/// Every object starts inactive with z = 0, and callers activate it once it is built. A Blank
	/// that no caller activates stays hidden, as Wire's GameObject children do.
	/// </summary>
	public static GameObject Blank(string name, string tag = "Untagged", float x = 0, float y = 0, Transform parent = null)
	{
		GameObject go = new GameObject(name) { tag = tag };
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent);
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>Fills the script's empty public fields as the inspector would: prefabs, or children of their own.</summary>
	public static void Wire(MonoBehaviour script)
	{
		// DeclaredOnly limits this to fields declared on the script's own class, so any public
		// fields it inherits are left for setup to fill.
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			// Values set by setup or by field initialisers are kept; value-type fields box to a
			// non-null value and are therefore always skipped.
			if (f.GetValue(script) != null) continue;
			// A GameObject field takes the prefab registered under its name, or else a new
			// inactive child named after the field; this is why Menu and Level activate
			// SelectionFrame, okButton, PlayButton and TriggerUnder themselves. charts gets four
			// references to the one chart prefab, so a Level must have run first. Other GameObject
			// and Transform arrays get two active children, and a Component field gets the single
			// child that Children builds with that component.
			if (f.FieldType == typeof(GameObject))
				f.SetValue(script, prefabs.ContainsKey(f.Name) ? prefabs[f.Name] : Blank(f.Name, "Untagged", 0, 0, script.transform));
			else if (f.FieldType == typeof(GameObject[]))
				f.SetValue(script, f.Name == "charts" ? new[] { prefabs["chart"], prefabs["chart"], prefabs["chart"], prefabs["chart"] } : Children<GameObject>(script, f.Name, null));
			else if (f.FieldType == typeof(Transform[]))
				f.SetValue(script, Children<Transform>(script, f.Name, null));
			else if (typeof(Component).IsAssignableFrom(f.FieldType))
				f.SetValue(script, Children<Component>(script, f.Name, f.FieldType)[0]);
		}
	}

	/// <summary>
	/// With no component type it makes two children; with one it makes one. For a Transform[] field
	/// named points on a script at (3, 0), the result is the transforms of points0 at (3, 0) and
	/// points1 at (3, 1), both active and parented to the script.
	/// </summary>
	static T[] Children<T>(MonoBehaviour script, string name, Type component) where T : class
	{
		T[] children = new T[component == null ? 2 : 1];
		for (int i = 0; i < children.Length; i++)
		{
			GameObject child = Blank(name + i, "Untagged", script.transform.position.x, script.transform.position.y + i, script.transform);
			child.SetActive(true);
			// Transform cannot be added as a component, so a Transform field gets the child's own
			// transform; any other component type is added through reflection.
			if (component != null && component != typeof(Transform)) children[i] = AddComponent(child, component) as T;
			else children[i] = (component == null && typeof(T) == typeof(GameObject) ? (object)child : child.transform) as T;
		}
		return children;
	}

	/// <summary>
	/// Calls GameObject.AddComponent&lt;T&gt;() with T closed over a type known only at run time,
	/// and returns the new component as object.
	/// </summary>
	static object AddComponent(GameObject go, Type component)
	{
		return typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(component).Invoke(go, null);
	}

	/// <summary>
	/// A template: it gets the same three components that Add gives, then the listed scripts, and
	/// it stays inactive. Registering it under its name replaces any earlier entry and lets Wire
	/// hand it to a field of that name.
	/// </summary>
	static GameObject Prefab(string name, string tag, params Type[] scripts)
	{
		GameObject go = Blank(name, tag);
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<BoxCollider2D>();
		go.AddComponent<Animator>();
		foreach (Type t in scripts) AddComponent(go, t);
		prefabs[name] = go;
		return go;
	}

	/// <summary>Fills the row with children named 0, 1, 2…, each with a sprite, as the menu's grids hold them.</summary>
	static UISprite[] Row(GameObject row, int count)
	{
		row.SetActive(true);
		UISprite[] items = new UISprite[count];
		for (int i = 0; i < count; i++)
		{
			// The children sit two units apart on x. For a row named Guns, item 2 is the child "2"
			// at x = 4 with spriteName "Guns2".
			GameObject item = Blank(i.ToString(), "Untagged", i * 2, 0, row.transform);
			items[i] = item.AddComponent<UISprite>();
			items[i].spriteName = row.name + i;
			item.SetActive(true);
		}
		return items;
	}

	/// <summary>The main menu: the gun and suit picker with its preview, the level select with its pop-up, an achievement button.</summary>
	public static void Menu()
	{
		// Menu does not clear prefabs, so a prefab left by an earlier Level whose name matches a
		// field would be wired in.
		Add<SaveManager>("SaveManager", "SaveManager");
		UICenterOnChild guns = Blank("Guns").AddComponent<UICenterOnChild>(), suits = Blank("Suits").AddComponent<UICenterOnChild>();
		Row(guns.gameObject, 4);
		Row(suits.gameObject, 8);
		// The preview's guns and suits are filled in setup from fresh rows of 4 and 8, matching
		// the picker's rows, so Wire leaves them alone.
		preview = Add<ItemPreview>("Preview", setup: p => { p.guns = Row(Blank("GunPreview"), 4).Select(g => g.gameObject).ToArray(); p.suits = Row(Blank("SuitPreview"), 8).Select(g => g.gameObject).ToArray(); });
		picker = Add<ItemSelctionManager>("Picker", setup: p => { p.onChildCenterGun = guns; p.onChildCenterSuit = suits; });
		// Wire made SelectionFrame and okButton as inactive blank children, so they are shown
		// here.
		picker.SelectionFrame.SetActive(true);
		picker.okButton.SetActive(true);
		// BlackSplit is set in setup so that Wire keeps it; unlike a wired child, it is not
		// parented to the pop-up and it stays inactive.
		UILevelButton popUp = Add<UILevelButton>("LevelPopUp", setup: p => p.BlackSplit = Blank("BlackSplit"));
		popUp.PlayButton.SetActive(true);
		popUp.CancelButton.SetActive(true);
		// 31 level buttons, each a UISprite child named by its index.
		levelSelect = Add<LevelSelect>("LevelSelect", setup: l => { l.popUp = popUp; l.levelButtons = Row(Blank("LevelButtons"), 31); });
		Add<AchievmentManager>("Achievements");
		Add<Achievments>("Gold suit", setup: a => a.id = 1);
	}

	/// <summary>An Enemy01 in its group, as the levels hold them: it starts when the activator meets the group.</summary>
	public static GameObject GroupedEnemy01(float x, float y = 0)
	{
		// enemies is set to an empty array in setup only to stop Wire from giving the group two
		// blank children; it is replaced with the real enemy once that is built.
		GroupFollow group = Add<GroupFollow>("Group", "group", x, y, setup: g => g.enemies = new GameObject[0]);
		// The enemy is a child of the group and gets its splineMove in setup, before it is wired
		// and activated.
		GameObject enemy = Add<Enemy01>("Enemy01", "enemy", x, y, group.transform, e => e.gameObject.AddComponent<SWS.splineMove>()).gameObject;
		group.enemies = new[] { enemy };
		return enemy;
	}

	/// <summary>A level as the game's scenes join it: save manager, pool, player, medals, HUD, guns, camera rig and end door.</summary>
	public static void Level(int level, int platinum = 100, int gold = 60, int silver = 30, int bronze = 10)
	{
		// Clearing drops every prefab of the previous level, including the player shot prefabs
		// that Shoot made, so Shoot rebuilds those on first use.
		prefabs.Clear();
		Add<SaveManager>("SaveManager", "SaveManager");
		foreach (string name in new[] { "SmallRedExplosion", "BigRedExplosion", "blueExplosion", "greenExplosion", "bombExplosion" })
			Prefab(name, "Untagged", typeof(ExplosionDestroy));
		Prefab("impact", "Untagged", typeof(Impact));
		Prefab("Shreads", "Untagged");
		Prefab("ShreadsScale", "Untagged");
		Prefab("chart", "chart");
		Prefab("donut", "donut");
		Prefab("bullet", "enemyBullet", typeof(Bullet));
		// Aliases: fields named bulletPrefab and explosion get the bullet and small red explosion
		// templates when Wire fills them.
		prefabs["bulletPrefab"] = prefabs["bullet"];
		prefabs["explosion"] = prefabs["SmallRedExplosion"];
		// The pool's templates are the prefabs registered up to this point; ones made later, such
		// as Shoot's, are not in this list.
		Add<ObjectPool>("ObjectPool", setup: pool => pool.templates = new List<GameObject>(prefabs.Values));

		player = Add<Player>("Player", "Player");
		Add<Medals>("Medals", setup: m => { m.level = level; m.platinumScore = platinum; m.goldScore = gold; m.silverScore = silver; m.bronzeScore = bronze; });
		hud = Add<UIManager>("UI Root", setup: Hud);
		// Four inactive gun objects go under the player, which needs player to have been assigned
		// just above.
		Add<GunManager>("Guns", setup: m => m.guns = Enumerable.Range(0, 4).Select(i => Blank("gun" + i, "Untagged", 0, 0, player.transform)).ToArray());

		// The end door is built by hand at x = 200, with only a collider, the EndDoor script and
		// its Animator: no Rigidbody2D and no Wire.
		GameObject door = Blank("EndDoor", "endDoor", 200, 0);
		door.AddComponent<BoxCollider2D>();
		door.AddComponent<EndDoor>().anim = door.AddComponent<Animator>();
		door.SetActive(true);

		// The camera stays inactive until its rig is complete, so CameraFollow and the camera's
		// children come to life together at the end.
		GameObject cam = Blank("Main Camera", "MainCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<Thinksquirrel.Utilities.CameraShake>();
		GameObject box = Blank("ColliderBox", "Untagged", 0, 0, cam.transform);
		box.AddComponent<BoxCollider2D>();
		box.AddComponent<ColliderBox>();
		box.SetActive(true);
		activator = Blank("Activator", "activator", 10, 0, cam.transform);
		activator.AddComponent<BoxCollider2D>();
		activator.AddComponent<Activator>();
		activator.SetActive(true);
		CameraFollow follow = cam.AddComponent<CameraFollow>();
		follow.player = player.gameObject;
		follow.colBox = box.GetComponent<ColliderBox>();
		// player and colBox are set before Wire, so they are kept; Wire fills the rest, and then
		// TriggerUnder, an inactive blank child, is shown.
		Wire(follow);
		follow.TriggerUnder.SetActive(true);
		cam.SetActive(true);
	}

	// The HUD's widgets; the screens start hidden with their buttons inside them, the gun icons all shown.
	static void Hud(UIManager ui)
	{
		// UIManager's fields are wired here inside setup, so Add's own Wire later finds them
		// filled. Each row names a holder field and the widgets to move under it; the holders stay
		// inactive, so their screens start hidden, while the moved widgets are activated.
		Wire(ui);
		foreach (string[] screen in new[] {
			new[] { "PauseScreen", "resumeButton", "quitPauseButton", "retryPauseButton" },
			new[] { "GameOverScene", "quitGameOverButton", "retryGameOverButton" },
			new[] { "Credits", "GoBackCreditButton" },
			new[] { "TutPanel", "Tut_01", "Tut_01Lab", "Tut_02", "Tut_02Lab" } })
		{
			GameObject holder = Field(ui, screen[0]);
			for (int i = 1; i < screen.Length; i++)
			{
				Field(ui, screen[i]).transform.SetParent(holder.transform);
				Field(ui, screen[i]).SetActive(true);
			}
		}
		// The three heart animations are Component fields that Wire gave one child each; they are
		// switched off.
		foreach (UISpriteAnimation heart in new[] { ui.HeartAnim_01, ui.HeartAnim_02, ui.HeartAnim_03 }) heart.enabled = false;
	}

	/// <summary>
	/// Reads a public field by name and casts it to GameObject, so each name in Hud's table must be
	/// such a field on UIManager.
	/// </summary>
	static GameObject Field(MonoBehaviour script, string name)
	{
		return (GameObject)script.GetType().GetField(name).GetValue(script);
	}

	/// <summary>Physics' part: a trigger contact of `other` reaches `target`.</summary>
	public static void Contact(GameObject target, GameObject other, string message = "OnTriggerEnter2D")
	{
		// The message goes straight to target with other's Collider2D as its argument; no overlap
		// is checked.
		target.SendMessage(message, other.GetComponent<Collider2D>());
	}

	/// <summary>A player's shot of that kind, from the pool, hitting the target.</summary>
	public static GameObject Shoot(GameObject target, string kind)
	{
		// Each kind's prefab is made once per level, named "player " plus the kind and tagged with
		// the kind. Only bullet gets a Bullet script, using Level's impact, and only shotGunProj
		// gets a ShotgunProjectile; projectile, lazer and lazerProj are bare tagged objects.
		if (!prefabs.ContainsKey("player " + kind))
		{
			GameObject prefab = Prefab("player " + kind, kind);
			if (kind == "bullet") prefab.AddComponent<Bullet>().impact = prefabs["impact"];
			if (kind == "shotGunProj") prefab.AddComponent<ShotgunProjectile>().explosion = prefabs["SmallRedExplosion"];
		}
		// The shot is taken from the pool, moved onto the target and activated, and its contact is
		// delivered at once, all within this call.
		GameObject shot = ObjectPool.current.GetObject(prefabs["player " + kind]);
		shot.transform.position = target.transform.position;
		shot.SetActive(true);
		Contact(target, shot);
		return shot;
	}

	/// <summary>The indices of the items shown, or "-".</summary>
	public static string Shown(IEnumerable<GameObject> items)
	{
		// For three items with the first and third active, this yields "0,2"; with none active the
		// join is empty and "-" is returned.
		string shown = string.Join(",", items.Select((g, i) => g.activeSelf ? i.ToString() : null).Where(i => i != null));
		return shown == "" ? "-" : shown;
	}

	public static void Run(float seconds)
	{
		// Calls Frame once per 1/60 s step, so Run(1f) gives about 60 frames; because t is summed
		// in float, a boundary step may add or lose one frame.
		for (float t = 0; t < seconds; t += 1f / 60f) StandIn.Frame();
	}
}
