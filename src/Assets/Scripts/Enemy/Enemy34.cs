/*
 * A helicopter enemy that sits idle until it touches an "activator" trigger. It then moves its
 * Parent sideways at enemy.speed while drifting toward LowerPos, plays the shoot animations every
 * 2 seconds, and finally reverses out. The MoveIn and then Moveout coroutines set the speed, and
 * Update reads it each frame. Each hit from the listed weapon tags removes one life. When life
 * drops below 1, Update runs a death pass once, guarded by dead: it scores, drops loot, spawns
 * pooled explosion and shreds, and destroys the object. A donut drops only while giveDonut is
 * false, and static events from Medals and Player set that flag.
 */
using UnityEngine;
using System.Collections;

public class Enemy34 : MonoBehaviour {

	public EnemyProperties enemy;
	bool start = false;
	bool move = false;
	Animator anim;
	bool dead;
	Collider2D col_obj;
	Rigidbody2D rig;
	public GameObject[] charts;
	public GameObject bullet;
	public GameObject bulletPos;
	public GameObject explosion, shread;
	public Transform Parent, LowerPos;
	public ChopperPropeler chopProp;
	public GameObject donut; // donut item
	private bool giveDonut = true;
	public delegate void OnScore(int score);
	public static event OnScore onScore;

	protected void Awake()
	{
		Medals.onDonutInit += HandleonDonutInit;
		Player.onDonutGet += HandleonDonutGet;
	}

	protected void OnDisable()
	{
		Medals.onDonutInit -= HandleonDonutInit;
		Player.onDonutGet -= HandleonDonutGet;
		// The fly sound is started as a loop on activation, so it is stopped here and again in
		// OnDestroy.
		SoundManager.StopSFX("HelicopterFly");
	}

	protected void OnDestroy()
	{	
		SoundManager.StopSFX("HelicopterFly");
	}

	private void HandleonDonutInit(bool hasDonut)
	{
		giveDonut = hasDonut;
	}

	private void HandleonDonutGet()
	{
		giveDonut = true;
	}

	void Start () {

		col_obj = gameObject.GetComponent<Collider2D>();
		rig = gameObject.GetComponent<Rigidbody2D> ();
		enemy = new EnemyProperties (0,3,0.5f, 0, 20);
		anim = gameObject.GetComponent<Animator> ();
		// About one chopper in ten gets "ShreadsScale" debris instead of "Shreads". The fetched
		// pooled object is kept and passed to GetObject again in DifferentDeath.
		if (Random.Range(0f,1f) < .1f)
		{
			shread = ObjectPool.current.GetObject("ShreadsScale");
			shread.name = "ShreadsScale";
		}
		else
		{
			shread = ObjectPool.current.GetObject("Shreads");
			shread.name = "Shreads";
		}
		explosion = ObjectPool.current.GetObject("SmallRedExplosion");
		explosion.name = "SmallRedExplosion";
	}
	

	void Update () {

		if (start && !dead) {
			// Parent carries the horizontal flight, and its direction follows the sign of
			// enemy.speed, so the -3.7 set in Moveout sends it back the other way. The chopper
			// closes on LowerPos at 3 units per second inside that moving frame.
			Parent.transform.Translate(Vector3.right * enemy.speed * Time.deltaTime);
			gameObject.transform.position = Vector2.MoveTowards(gameObject.transform.position,new Vector2( LowerPos.position.x, LowerPos.position.y),3 * Time.deltaTime);
		}
		// dead makes this block run once. Destroy in DifferentDeath takes effect at the end of the
		// frame, so the donut spawn after it still reads the current position.
		if (enemy.life < 1 && !dead) {
			onScore (enemy.points);
			GiveCharts ();
			gameObject.layer = 11;
			DifferentDeath (Random.Range (0,2));
			StopCoroutine ("PrepareShoot");
			SoundManage.PlayExplosion ();
			SoundManager.StopSFX("HelicopterFly");
			if(!giveDonut && donut != null)
			{
				GameObject newDonut = ObjectPool.current.GetObject(donut);
				newDonut.transform.position = gameObject.transform.position;
				Rigidbody2D rig = newDonut.GetComponent<Rigidbody2D>();
				newDonut.SetActive(true);
				rig.AddForce(new Vector2(3f,4.7f),ForceMode2D.Impulse);
			}
			dead = true;
		}
		if (enemy.life < 1) {
			anim.Play ("ChopperYellow_Dead");
		}

	}

	void OnTriggerEnter2D (Collider2D col)
	{
		if (col.tag == "bullet" && enemy.life > 0 && start) {
			SoundManage.PlayEnemyHit ();
			enemy.life--;
			anim.SetLayerWeight (1, 1f);
			StartCoroutine ("HitReset");
			Bullet bullet = col.gameObject.GetComponent<Bullet> ();
			bullet.Impact ();
			col.gameObject.SetActive (false);
			ObjectPool.current.PoolObject (col.gameObject);
		}
		if (col.tag == "projectile" && enemy.life > 0 && start) {
			enemy.life--;
			col.gameObject.SetActive (false);
			ObjectPool.current.PoolObject (col.gameObject);
			anim.SetLayerWeight (1, 1f);
			StartCoroutine ("HitReset");
		}
		if (col.tag == "lazer" && enemy.life > 0 && start) {
			SoundManage.PlayEnemyHit ();
			enemy.life--;
			anim.SetLayerWeight (1, 1f);
			StartCoroutine ("HitReset");
		}
		if (col.tag == "shotGunProj" && enemy.life > 0 && start) {
			enemy.life--;
			anim.SetLayerWeight (1, 1f);
			ShotgunProjectile proj = col.gameObject.GetComponent<ShotgunProjectile> ();
			proj.Explode ();
			StartCoroutine ("HitReset");
		}
		if (col.tag == "lazerProj" && enemy.life > 0 && start) {
			enemy.life--;
			anim.SetLayerWeight (1, 1f);
			StartCoroutine ("HitReset");
			col.gameObject.SetActive (false);
			ObjectPool.current.PoolObject (col.gameObject);
		}
		if (col.tag == "activator") {
			start = true;
			SoundManager.PlaySFX("HelicopterFly",true,0f, float.MaxValue, float.MaxValue);
			// PrepareShoot is started by name so the name-based StopCoroutine calls at death and
			// in Moveout can stop it.
			StartCoroutine ("PrepareShoot", 2f);
			StartCoroutine ("MoveIn");
		}
	}

	/// <summary>
	/// Waits the given time, plays the shoot animations, then restarts itself by name with 2
	/// seconds, so it repeats until stopped.
	/// </summary>
	IEnumerator PrepareShoot (float time)
	{
		//fire 		
		yield return new WaitForSeconds (time);
		anim.Play ("ChopperYellow_Shoot");
		anim.Play("ChopperYellow_Shoot_Hit");
		StartCoroutine ("PrepareShoot", 2f);
	}

	/// <summary>
	/// After 0.7 s it adds 0.3 to speed four times at 0.1 s steps, then fixes speed at 3 and hands
	/// over to Moveout.
	/// </summary>
	IEnumerator MoveIn ()
	{
		yield return new WaitForSeconds (0.7f);
		int i = 0;
		while (i < 4) {
			enemy.speed += 0.3f;
			yield return new WaitForSeconds (0.1f);
			i++;
		}
		enemy.speed = 3f;
		move = true;
		StartCoroutine ("Moveout");
	}

	/// <summary>
	/// Five seconds after MoveIn ends, speed jumps to 4. After 0.5 s it drops by 0.35 four times (4
	/// to 2.6), then resets to 3 and shooting stops. After one frame it becomes -3.7, reversing
	/// Parent.
	/// </summary>
	IEnumerator Moveout ()
	{
		yield return new WaitForSeconds (5f);
		enemy.speed = 4f;
		yield return new WaitForSeconds (.5f);
		//speed down
		int i = 0;
		while (i < 4) {
			enemy.speed -= 0.35f;
			yield return new WaitForSeconds (0.1f);
			i++;
		}
		SoundManager.PlaySFX ("DroidFlyBy2",false);
		enemy.speed = 3f;
		move = false;

		StopCoroutine ("PrepareShoot");

		yield return new WaitForSeconds (0f);
		enemy.speed = -3.7f;
	}

	public void Shoot () 
	{
		if (!dead) {
			SoundManager.PlaySFX ("ChopperShoot",false);
			GameObject b = ObjectPool.current.GetObject (bullet);
			b.transform.position = bulletPos.transform.position;
			b.transform.rotation = bulletPos.transform.rotation;
			b.SetActive (true);
		}
	}

	void DifferentDeath (int option)
	{
		
		GameObject expl = ObjectPool.current.GetObject (explosion);
		expl.transform.position = gameObject.transform.position;
		expl.SetActive (true);
		anim.Play ("ChopperYellow_Dead");
		// Reparenting the propeller under Parent keeps it alive when this object is destroyed
		// below.
		chopProp.gameObject.transform.parent = Parent;
		chopProp.PropellerFly ();


		GameObject shreads = ObjectPool.current.GetObject (shread);
		shreads.transform.position = gameObject.transform.position;
		shreads.SetActive (true);

		Destroy (gameObject);
	}

	/// <summary>
	/// A roll of 0 drops nothing. Rolls 1 to 3 use charts at the same index, so charts needs at
	/// least four entries and index 0 is never read.
	/// </summary>
	void GiveCharts ()
	{
		int ran = Random.Range (0, 4);
		switch (ran) {
		case 0:
			//nothing
			break;
		case 1:
			//chart
			GameObject ch = ObjectPool.current.GetObject (charts [ran]);
			ch.transform.position = gameObject.transform.position;
			ch.SetActive (true);
			Rigidbody2D chart_rig = ch.GetComponent<Rigidbody2D> ();
			chart_rig.AddForce (new Vector2 (0.5f, 1) * 4f, ForceMode2D.Impulse);
			break;
		case 2:
			//chart
			GameObject ch1 = ObjectPool.current.GetObject (charts [ran]);
			ch1.transform.position = gameObject.transform.position;
			ch1.SetActive (true);
			Rigidbody2D chart_rig1 = ch1.GetComponent<Rigidbody2D> ();;
			chart_rig1.AddForce (new Vector2 (0.5f, 1) * 4f, ForceMode2D.Impulse);
			break;
		case 3:
			//chart
			GameObject ch2 = ObjectPool.current.GetObject (charts [ran]);
			ch2.transform.position = gameObject.transform.position;
			ch2.SetActive (true);
			Rigidbody2D chart_rig2 = ch2.GetComponent<Rigidbody2D> ();;
			chart_rig2.AddForce (new Vector2 (0.5f, 1) * 4f, ForceMode2D.Impulse);
			break;
		}
	}
	/// <summary>
	/// Every hit sets layer 1's weight to 1, and this sets it back to 0 after 0.1 s.
	/// </summary>
	IEnumerator HitReset()
	{
		yield return new WaitForSeconds (0.1f);
		anim.SetLayerWeight(1,0f);
	}
}
