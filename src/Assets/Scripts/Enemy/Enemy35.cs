/*
 * A hovering enemy that starts when it touches an "activator" trigger. It tells the parent's
 * NormalPathMove to move, ramps that path's speed through MoveIn and Moveout, and bobs between
 * pos1 and pos2 by swapping up and down every 2 seconds. Shoot only plays the "Shock" animation
 * and sound. The bullet itself comes from the public BulletShoot, which canShoot gates. Twelve
 * seconds after MoveIn ends, it stops shooting and bobbing and leaves with a negative path speed.
 * Death runs once, guarded by dead: it scores, drops loot, spawns pooled effects and may drop a
 * donut.
 */
using UnityEngine;
using System.Collections;

public class Enemy35 : MonoBehaviour {

	public EnemyProperties enemy;
	bool start = false;
	bool move = false;
	Animator anim;
	Transform playerPos;
	bool dead;
	Collider2D col_obj;
	Rigidbody2D rig;
	public GameObject[] charts;
	public GameObject bulletPrefab;
	public Transform bulletPos;
	public GameObject explosion,shread;
	bool canShoot = true;
	bool startMoving;
	public NormalPathMove normalPath;
	public Transform pos1, pos2;
	public bool up, down;
	bool goStreat;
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
		enemy = new EnemyProperties (0,10,0.5f,0, 20);
		anim = gameObject.GetComponent<Animator> ();
		// This replaces any value set in the inspector, so the object must have a parent that
		// carries NormalPathMove.
		normalPath = gameObject.transform.parent.gameObject.GetComponent<NormalPathMove> ();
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
		explosion = ObjectPool.current.GetObject("blueExplosion");
		explosion.name = "blueExplosion";
	}


	void Update () {
		// Bobbing begins only after MoveIn sets move and ends once Moveout sets goStreat. The step
		// is 0.05 units per frame, not scaled by time. With neither up nor down set, the enemy
		// stays where it is.
		if (move && !goStreat) {
			if (down && !dead) {
				transform.position = (Vector2.MoveTowards (transform.position, pos2.position,0.05f));
			} else if (up && !dead) {
				transform.position = (Vector2.MoveTowards (transform.position, pos1.position,0.05f));
			} 
		}
		// Projectiles take 2 life, so life can go below zero, and any value under 1 counts as
		// dead.
		if (enemy.life < 1 && !dead) {
			onScore (enemy.points);
			GiveCharts ();
			gameObject.layer = 11;
			DifferentDeath (Random.Range(0,2));
			StopCoroutine ("PrepareShoot");
			SoundManage.PlayExplosion ();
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
			enemy.life-=2;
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
			normalPath.Move ();
			// This first call passes an IEnumerator, so name-based StopCoroutine calls only reach
			// the later repeats, which PrepareShoot starts by name. The first shot comes 0.4 to
			// 2.5 s after activation.
			StartCoroutine ( PrepareShoot (Random.Range (0.4f, 2.5f)));
			StartCoroutine ("MoveIn");
		}
	}
	void DifferentDeath (int option)
	{
		GameObject expl = ObjectPool.current.GetObject (explosion);
		expl.transform.position = gameObject.transform.position;
		expl.SetActive (true);
		GameObject shreads = ObjectPool.current.GetObject (shread);
		shreads.transform.position = gameObject.transform.position;
		shreads.SetActive (true);
		Destroy (gameObject);
	}

	/// <summary>
	/// Swaps up and down after each wait and restarts itself every 2 s. If neither flag is set, it
	/// keeps looping without any change.
	/// </summary>
	IEnumerator ChangeDirection (float time)
	{
		yield return new WaitForSeconds (time);
		if (down) {
			up = true;
			down = false;
		} else if (up) {
			down = true;
			up = false;
		}
		StartCoroutine ("ChangeDirection",2f);
	}

	/// <summary>
	/// Each speed change is pushed to normalPath, because that component does the path movement.
	/// </summary>
	IEnumerator MoveIn ()
	{
		yield return new WaitForSeconds (0.5f);
		int i = 0;
		while (i < 4) {
			enemy.speed += 0.3f;
			normalPath.ChangeSpeed (enemy.speed);
			yield return new WaitForSeconds (0.1f);
			i++;
		}
		enemy.speed = 3f;
		normalPath.ChangeSpeed (enemy.speed);
		move = true;
		StartCoroutine ("ChangeDirection",2f);
		StartCoroutine ("Moveout");
	}

	IEnumerator Moveout ()
	{
		// Twelve seconds after MoveIn ends, canShoot blocks both Shoot and BulletShoot and
		// goStreat freezes the bobbing. Speed then goes to 4, drops by 0.35 four times to 2.6,
		// returns to 3, and after one frame becomes -3.7.
		yield return new WaitForSeconds (12f);
		canShoot = false;
		goStreat = true;
		enemy.speed = 4f;
		normalPath.ChangeSpeed (enemy.speed);
		yield return new WaitForSeconds (.5f);
		//speed down
		int i = 0;
		while (i < 4) {
			enemy.speed -= 0.35f;
			normalPath.ChangeSpeed (enemy.speed);
			yield return new WaitForSeconds (0.1f);
			i++;
		}
		SoundManager.PlaySFX ("DroidFlyBy2",false);
		enemy.speed = 3f;
		normalPath.ChangeSpeed (enemy.speed);
		StopCoroutine ("PrepareShoot");


		yield return new WaitForSeconds (0f);
		enemy.speed = -3.7f;
		normalPath.ChangeSpeed (enemy.speed);
	}

	/// <summary>
	/// After the first random delay, it repeats every 3 s until it is stopped by name or the object
	/// is destroyed.
	/// </summary>
	IEnumerator PrepareShoot (float randTime)
	{
		yield return new WaitForSeconds (randTime);
		Shoot ();
		StartCoroutine ("PrepareShoot", 3f);
	}

	void Shoot ()
	{
		if (!dead && canShoot) {
			SoundManager.PlaySFX ("ShockerShot",false);
			anim.Play ("Shock");
		}
	}

	/// <summary>
	/// Checks canShoot but not dead.
	/// </summary>
	public void BulletShoot ()
	{
		if (canShoot) {
			GameObject b = ObjectPool.current.GetObject (bulletPrefab);
			b.transform.position = bulletPos.position;
			b.transform.rotation = bulletPos.rotation;
			b.SetActive (true);
		}
	}

	void GiveCharts ()
	{
		int ran = Random.Range (0,4);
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

	IEnumerator HitReset()
	{
		yield return new WaitForSeconds (0.1f);
		anim.SetLayerWeight(1,0f);
	}
}
