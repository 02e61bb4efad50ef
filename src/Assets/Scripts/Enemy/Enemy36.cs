/*
 * A spline-following enemy whose movement and vulnerability both begin when StartMove is called.
 * Until then start stays false and every hit is ignored. Each listed weapon tag costs one life.
 * When life drops below 1, Update runs the death pass once: score event, a possible chart drop,
 * pooled explosion and shreds, an optional donut, and destruction.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Start fetches splineMove with GetComponent, and this attribute makes sure the component exists.
/// </summary>
[RequireComponent (typeof (SWS.splineMove))]
public class Enemy36 : MonoBehaviour {

	public EnemyProperties enemy;
	GameObject parent;
	bool start = false;
	Animator anim;
	Transform playerPos;
	bool dead;
	Collider2D col_obj;
	Rigidbody2D rig;
	public GameObject[] charts;
	public GameObject shread;
	public GameObject explosion;
	SWS.splineMove spline;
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
		parent = gameObject.transform.parent.gameObject;
		col_obj = gameObject.GetComponent<Collider2D>();
		rig = gameObject.GetComponent<Rigidbody2D> ();
		enemy = new EnemyProperties (0,3,0.7f,0, 10);
		anim = gameObject.GetComponent<Animator> ();
		spline = gameObject.GetComponent<SWS.splineMove> ();
		// One roll in ten picks "ShreadsScale". The fetched pooled object is passed back to
		// GetObject at death.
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
		explosion = ObjectPool.current.GetObject("BigRedExplosion");
		explosion.name = "BigRedExplosion";
	}


	void Update () {

		// dead keeps this to one pass. Destroy in DifferentDeath is deferred to the end of the
		// frame, so the donut code after it still reads this position.
		if (enemy.life < 1 && !dead) {
			onScore (enemy.points);
			GiveCharts ();
			gameObject.layer = 11;
			DifferentDeath (Random.Range (0,2));
			SoundManage.PlayExplosion ();
			// A donut drops only while giveDonut is false, launched with an impulse of (3, 4.7).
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
	}

	void DifferentDeath (int option)
	{
		GameObject expl = ObjectPool.current.GetObject (explosion);
		expl.transform.position = gameObject.transform.position;
		expl.SetActive (true);
		// The death animation starts just before Destroy, which removes the object at the end of
		// this frame.
		anim.Play ("Yellow_Death NoGun");
		GameObject shreads = ObjectPool.current.GetObject (shread);
		shreads.transform.position = gameObject.transform.position;
		shreads.SetActive (true);
		Destroy (gameObject);
	}

	void GiveCharts ()
	{
		// A roll of 0 drops nothing. Rolls 1 to 3 pick charts at that index, so the array needs at
		// least four entries.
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
	/// Sets layer 1's weight back to 0 about 0.1 s after each hit.
	/// </summary>
	IEnumerator HitReset()
	{
		yield return new WaitForSeconds (0.1f);
		anim.SetLayerWeight(1,0f);
	}

	/// <summary>
	/// The only place that sets start, so hits count only after this call.
	/// </summary>
	public void StartMove ()
	{
		start = true;
		spline.StartMove ();
	}
}
