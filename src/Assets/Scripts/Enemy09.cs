/*
 * Drives one enemy that sits idle until it touches an activator trigger, then flies along its
 * local right axis on a timed speed ramp and fires pooled bullets on a loop. Each tagged
 * projectile hit costs one life. When life drops below one, Update awards points through the
 * static onScore event, may drop a chart and a donut, spawns pooled explosion and shred effects
 * and destroys the object. A donut drops only while giveDonut is false: Medals.onDonutInit sets
 * the flag and Player.onDonutGet sets it back to true.
 */
using UnityEngine;
using System.Collections;

public class Enemy09 : MonoBehaviour {

	public EnemyProperties enemy;
	private bool start;
	private Animator anim;
	private Transform playerPos;
	private bool dead;
	private Collider2D col_obj;
	private Rigidbody2D rig;
	private bool giveDonut = true;

	public GameObject[] charts;
	public GameObject bullet;
	public GameObject bulletPos;
	public GameObject explosion;
	public GameObject shread;
	public GameObject donut;

	public delegate void OnScore(int score);
	public static event OnScore onScore;

	void Awake(){
		// The handlers are removed again in OnDisable, which Unity also calls when the object is
		// destroyed, so the static events keep no reference to a dead enemy.
		Medals.onDonutInit += HandleonDonutInit;
		Player.onDonutGet += HandleonDonutGet;
	}

	void OnDisable(){
		Medals.onDonutInit -= HandleonDonutInit;
		Player.onDonutGet -= HandleonDonutGet;
	}

	void HandleonDonutInit(bool hasDonut){
		giveDonut = hasDonut;
	}

	void HandleonDonutGet(){
		giveDonut = true;
	}

	// Use this for initialization
	void Start () {
	
		col_obj = gameObject.GetComponent<Collider2D>();
		rig = gameObject.GetComponent<Rigidbody2D>();
		// Replaces whatever EnemyProperties the Inspector assigned, so this enemy's stats are
		// tuned through these constructor arguments.
		enemy = new EnemyProperties(0,2,0.5f,0f,20);
		anim = gameObject.GetComponent<Animator>();
		
		// About 1 in 10 enemies get the ShreadsScale effect instead of Shreads. The object fetched
		// here is what DifferentDeath later hands back to ObjectPool.current.GetObject.
		if(Random.Range(0f,1f) < 0.1f)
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
	
	// Update is called once per frame
	void Update () {
		
		if(start && !dead)
		{
			// Translate works in local space, so the negative speed set at the end of Moveout
			// sends the enemy the opposite way.
			gameObject.transform.Translate(Vector3.right * enemy.speed * Time.deltaTime);
		}

		// Destroy inside DifferentDeath only takes effect at the end of the frame, so the donut
		// drop and dead = true below still run, and dead limits this block to one pass.
		if(enemy.life < 1 && !dead)
		{
			onScore(enemy.points);
			GiveCharts();
			gameObject.layer = 11;
			DifferentDeath(Random.Range(0,2));
			StopCoroutine("PrepareShoot");
			SoundManage.PlayExplosion();

			if(!giveDonut && donut != null)
			{
				GameObject donutClone = ObjectPool.current.GetObject(donut);
				donutClone.transform.position = gameObject.transform.position;
				Rigidbody2D rigidBody = donutClone.GetComponent<Rigidbody2D>();
				donutClone.SetActive(true);
				rigidBody.AddForce(new Vector2(3, 4.7f), ForceMode2D.Impulse);
			}

			dead = true;
		}
		
		if(enemy.life < 1)
		{
			anim.Play("BlueShoot_Death");
		}
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		// Every damage branch needs start, so hits before the activator are ignored, and life > 0,
		// so no damage is taken once life reaches zero.
		if(col.tag == "bullet" && enemy.life > 0 && start)
		{
			SoundManage.PlayEnemyHit();
			enemy.life -= 1;
			// Layer 1 is switched fully on as hit feedback, and HitReset switches it off again
			// after 0.1 s.
			anim.SetLayerWeight(1,1);
			StartCoroutine("HitReset");
			Bullet bul = col.gameObject.GetComponent<Bullet>();
			bul.Impact();
			col.gameObject.SetActive(false);
			ObjectPool.current.PoolObject(col.gameObject);
		}
		
		if(col.tag == "projectile" && enemy.life > 0 && start)
		{
			enemy.life -= 1;
			col.gameObject.SetActive(false);
			ObjectPool.current.PoolObject(col.gameObject);
			
			anim.SetLayerWeight(1,1);
			StartCoroutine("HitReset");
		}
		
		if(col.tag == "lazer" && enemy.life > 0 && start)
		{
			SoundManage.PlayEnemyHit();
			enemy.life -= 1;
			
			anim.SetLayerWeight(1,1);
			StartCoroutine("HitReset");
		}
		
		if(col.tag == "shotGunProj" && enemy.life > 0 && start)
		{
			enemy.life -= 1;
			
			anim.SetLayerWeight(1,1);
			ShotgunProjectile proj = col.gameObject.GetComponent<ShotgunProjectile>();
			proj.Explode();
			StartCoroutine("HitReset");
		}
		
		if(col.tag == "lazerProj" && enemy.life > 0 && start)
		{
			enemy.life -= 1;
			anim.SetLayerWeight(1,1);
			StartCoroutine("HitReset");
			col.gameObject.SetActive(false);
			ObjectPool.current.PoolObject(col.gameObject);
		}
		if(col.tag == "activator")
		{
			start = true;
			// PrepareShoot is started by name so that StopCoroutine("PrepareShoot") can stop it,
			// because Unity's string overload only stops coroutines that were started with a
			// string.
			StartCoroutine("PrepareShoot",2.0f);
			StartCoroutine("MoveIn");
		}
	}
	
	void DifferentDeath(int option)
	{
		GameObject tempExplosion = ObjectPool.current.GetObject(explosion);
		tempExplosion.transform.position = gameObject.transform.position;
		tempExplosion.SetActive(true);
		
		anim.Play("BlueShoot_Death");
		GameObject tempShr = ObjectPool.current.GetObject(shread);
		tempShr.transform.position = gameObject.transform.position;
		tempShr.SetActive(true);
		Destroy(gameObject);
	}
	
	IEnumerator MoveIn()
	{
		// After 0.5 s the speed rises by 0.3 four times at 0.1 s steps (+1.2 in total). It is then
		// fixed at 3, whatever its starting value.
		yield return new WaitForSeconds(0.5f);
		for(int i = 0; i < 4; i++)
		{
			enemy.speed += 0.3f;
			yield return new WaitForSeconds(0.1f);
		}
		enemy.speed = 3;
		StartCoroutine("Moveout");
	}
	
	IEnumerator Moveout()
	{
		// After 4.5 s at speed 3 it jumps to 4, then falls by 0.35 four times to 2.6 and is reset
		// to 3. Shooting then stops and a speed of -3.7 reverses the enemy.
		yield return new WaitForSeconds(4.5f);
		enemy.speed = 4;
		yield return new WaitForSeconds(0.5f);
		for(int i = 0; i < 4; i++)
		{
			enemy.speed -= 0.35f;
			yield return new WaitForSeconds(0.1f);
		}

		SoundManager.PlaySFX("DroidFlyBy2");
		enemy.speed = 3;
		StopCoroutine("PrepareShoot");
		yield return new WaitForSeconds(0f);
		enemy.speed = -3.7f;
	}
	
	IEnumerator PrepareShoot(float time)
	{
		yield return new WaitForSeconds(time);
		anim.Play("BlueShoot_Shoot");
		anim.Play("BlueShoot_Shoot Hit");
		StartCoroutine("PrepareShoot",2.2f);
	}
	
	public void Shoot()
	{
		if(!dead)
		{
			SoundManager.PlaySFX("rounddroid_shoot");
			
			GameObject tempBullet = ObjectPool.current.GetObject(bullet);
			tempBullet.transform.position = bulletPos.transform.position;
			tempBullet.transform.rotation = bulletPos.transform.rotation;
			tempBullet.SetActive(true);
		}
	}
	
	void GiveCharts()
	{
		// With int arguments the upper bound is excluded, so rand is 0 to 3. A 0 drops nothing (1
		// in 4), and 1 to 3 index charts directly, so charts needs four entries and element 0 is
		// never used.
		int rand = Random.Range(0,4);
		
		switch(rand)
		{
		case 0:
			break;
		case 1:
			GameObject tempChart = ObjectPool.current.GetObject(charts[rand]);
			tempChart.transform.position = gameObject.transform.position;
			tempChart.SetActive(true);
			Rigidbody2D rigidBody_temp = tempChart.GetComponent<Rigidbody2D>();
			// The impulse is (0.5, 1) * 4 = (2, 4), which tosses the chart up and toward positive
			// x.
			rigidBody_temp.AddForce(new Vector2(0.5f,1)*4,ForceMode2D.Impulse);
			

			break;
		case 2:
			GameObject tempChart2 = ObjectPool.current.GetObject(charts[rand]);
			tempChart2.transform.position = gameObject.transform.position;
			tempChart2.SetActive(true);
			Rigidbody2D rigidBody_temp2 = tempChart2.GetComponent<Rigidbody2D>();
			rigidBody_temp2.AddForce(new Vector2(0.5f,1)*4,ForceMode2D.Impulse);
			break;
			
		case 3:
			GameObject tempChart3 = ObjectPool.current.GetObject(charts[rand]);
			tempChart3.transform.position = gameObject.transform.position;
			tempChart3.SetActive(true);
			Rigidbody2D rigidBody_temp3 = tempChart3.GetComponent<Rigidbody2D>();
			rigidBody_temp3.AddForce(new Vector2(0.5f,1)*4,ForceMode2D.Impulse);
			break;
		}

	}

	IEnumerator HitReset()
	{
		yield return new WaitForSeconds(0.1f);
		anim.SetLayerWeight(1,0);
	}
}
