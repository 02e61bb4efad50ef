/*
 * Runs an enemy that rides its parent's spline, which starts moving when the enemy touches an
 * activator. It carries a flame object that SwitchOn and SwitchOff show and hide from outside.
 * Once activated, several kinds of shots reduce its life. Update then performs the death once,
 * guarded by dead: score event, pickup drops, green explosion, shreds, and destruction of this
 * object while the parent remains. A donut drops only when static events from Medals and Player
 * have left giveDonut false.
 */
using UnityEngine;
using System.Collections;
using SWS;

public class Enemy31 : MonoBehaviour {

	public EnemyProperties enemy;
	bool start;
	Animator anim;
	Transform playerPos;
	bool dead;
	Collider2D col_obj;
	Rigidbody2D rig;
	public GameObject[] charts;
	public GameObject shread;
	public GameObject explosion;
	public GameObject Flame;
	splineMove Spline;
	public GameObject donut;
    bool giveDonut = true;

    public delegate void OnScore (int score);
	public static event OnScore onScore;

	void Awake(){
		Medals.onDonutInit += HandleonDonutInit;
		Player.onDonutGet += HandleonDonutGet;
	}

    void OnDisable()
    {
        Medals.onDonutInit -= HandleonDonutInit;
        Player.onDonutGet -= HandleonDonutGet;
    }

	void HandleonDonutInit (bool hasDonut)
	{
		giveDonut = hasDonut;
	}

	void HandleonDonutGet ()
	{
		giveDonut = true;
	}

	// Use this for initialization
	void Start () {
		col_obj = gameObject.GetComponent<Collider2D> ();
		rig = gameObject.GetComponent<Rigidbody2D> ();
		enemy = new EnemyProperties(0,3,-.4f,0f, 10);
		anim = gameObject.GetComponent<Animator>();
		// The splineMove component sits on the parent, so starting it moves the parent together
		// with this enemy.
		Spline = gameObject.transform.parent.gameObject.GetComponent<splineMove>();
		if(Random.Range(0f, 1f) < .1f){
			shread = ObjectPool.current.GetObject ("ShreadsScale");
			shread.name = "ShreadsScale";
		} else {
			shread = ObjectPool.current.GetObject ("Shreads");
			shread.name = "Shreads";
		}
		explosion = ObjectPool.current.GetObject ("greenExplosion");
		explosion.name = "greenExplosion";
	}
	
	// Update is called once per frame
	void Update () {
		// The dead flag keeps this block to one run. Later frames with life below 1 only replay
		// the dead animation.
		if(enemy.life < 1 && !dead){
			onScore(enemy.points);
			GiveCharts();
			gameObject.layer = 11;
			// Destroy waits until the end of the frame, so the donut drop below still reads this
			// object's position. The random option is unused here.
			DifferentDeath(Random.Range(0,2));
			SoundManage.PlayExplosion();
            if (!giveDonut && donut != null)
            {
                GameObject objDonut = ObjectPool.current.GetObject(donut);
                objDonut.transform.position = gameObject.transform.position;
                Rigidbody2D objRB2 = objDonut.GetComponent<Rigidbody2D>();
                objDonut.SetActive(true);
                objRB2.AddForce(new Vector2(3, 4.7f), ForceMode2D.Impulse);
            }
			dead = true;
		}
		if(enemy.life < 1){
			anim.Play("Fish_Dead");
		}
	}
	
	void OnTriggerEnter2D(Collider2D col){
		// Hits count only after an activator has set start and while life is above zero.
		if(col.tag == "bullet" && enemy.life > 0 && start == true){
			SoundManage.PlayEnemyHit();
			enemy.life --;
			anim.SetLayerWeight(1,1f);
			StartCoroutine("HitReset");
			Bullet b = col.gameObject.GetComponent<Bullet>();
			b.Impact();
			col.gameObject.SetActive(false);
			ObjectPool.current.PoolObject(col.gameObject);
		}
		if(col.tag == "projectile" && enemy.life > 0 && start == true){
			enemy.life --;
			col.gameObject.SetActive(false);
			ObjectPool.current.PoolObject(col.gameObject);
			anim.SetLayerWeight(1,1f);
			StartCoroutine("HitReset");
		}
		if(col.tag == "lazer" && enemy.life > 0 && start == true){
			SoundManage.PlayEnemyHit();
			enemy.life --;
			anim.SetLayerWeight(1,1f);
			StartCoroutine("HitReset");
		}
		if(col.tag == "shotGunProj" && enemy.life > 0 && start == true){
			enemy.life --;
			anim.SetLayerWeight(1,1f);
			ShotgunProjectile shotGun = col.gameObject.GetComponent<ShotgunProjectile>();
			shotGun.Explode();
			StartCoroutine("HitReset");
		}
		if(col.tag == "lazerProj" && enemy.life > 0 && start == true){
			enemy.life --;
			anim.SetLayerWeight(1,1f);
			StartCoroutine("HitReset");
			col.gameObject.SetActive(false);
			ObjectPool.current.PoolObject(col.gameObject);
		}
		// Every activator contact calls StartMove on the spline again.
		if(col.tag == "activator"){
			start = true;
			Spline.StartMove();
		}
	}

	void DifferentDeath(int option){
		GameObject objExplosion = ObjectPool.current.GetObject(explosion);
		objExplosion.transform.position = gameObject.transform.position;
		objExplosion.SetActive(true);
		anim.Play("Fish_Dead");
		GameObject objShread = ObjectPool.current.GetObject(shread);
		objShread.transform.position = gameObject.transform.position;
		objShread.SetActive(true);
		Destroy(gameObject);
	}

	void GiveCharts(){
		// Yields 0 to 3. A 0 drops nothing; otherwise charts[j] is thrown with an impulse of (0.5,
		// 1) * 4 = (2, 4). So charts needs four entries, and charts[0] is never used.
		int j = Random.Range(0,4);
		switch(j){
		case 0:
			break;
		case 1:
			GameObject objChart1 = ObjectPool.current.GetObject(charts[j]);
			objChart1.transform.position = gameObject.transform.position;
			objChart1.SetActive(true);
			Rigidbody2D rigChart1 = objChart1.GetComponent<Rigidbody2D>();
			rigChart1.AddForce(new Vector2(.5f, 1f)*4,ForceMode2D.Impulse);
			break;
		case 2:
			GameObject objChart2 = ObjectPool.current.GetObject(charts[j]);
			objChart2.transform.position = gameObject.transform.position;
			objChart2.SetActive(true);
			Rigidbody2D rigChart2 = objChart2.GetComponent<Rigidbody2D>();
			rigChart2.AddForce(new Vector2(.5f, 1f)*4,ForceMode2D.Impulse);
			break;
		case 3:
			GameObject objChart3 = ObjectPool.current.GetObject(charts[j]);
			objChart3.transform.position = gameObject.transform.position;
			objChart3.SetActive(true);
			Rigidbody2D rigChart3 = objChart3.GetComponent<Rigidbody2D>();
			rigChart3.AddForce(new Vector2(.5f, 1f)*4,ForceMode2D.Impulse);
			break;
		}
	}
	
	/// <summary>
	/// Drops the hit layer weight back to zero 0.1 s after each hit.
	/// </summary>
	IEnumerator HitReset(){
		yield return new WaitForSeconds(.1f);
		anim.SetLayerWeight(1,0f);
	}

	/// <summary>
	/// Only toggles the flame object; damage and movement are not touched.
	/// </summary>
	public void SwitchOn(){
		Flame.SetActive(true);
	}

	public void SwitchOff(){
		Flame.SetActive(false);
	}
}
