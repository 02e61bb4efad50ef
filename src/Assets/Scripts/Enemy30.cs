/*
 * Runs an enemy whose visual states play on its parent's Animator. While alive, it turns to face
 * the object tagged Player. Each contact with an activator enables damage and fires a three-shot
 * burst, during which camSearch freezes the aim. Update checks for death each frame and handles it
 * once, guarded by dead: score event, pickup drops, a possible donut, and then, chosen at random,
 * either leaving the object in place or destroying its parent. The donut flag follows static
 * events from Medals and Player.
 */
using UnityEngine;
using System.Collections;

public class Enemy30 : MonoBehaviour {

	public EnemyProperties enemy;
	bool start;
	Transform playerPos;
	bool dead;
	Collider2D col_obj;
	Rigidbody2D rig;
	public GameObject[] charts;
	public GameObject shread;
	public GameObject explosion;
	public GameObject bullet;
	public GameObject bulletPos;
	public GameObject PlayerTarget;
	Animator parentAnim;
	float rotZ;
	public GameObject donut;
	bool giveDonut = true;
	bool camSearch = true;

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
		enemy = new EnemyProperties(0,3,0,0f, 30);
		parentAnim = transform.parent.GetComponent<Animator>();
		if(Random.Range(0f, 1f) < .1f){
			shread = ObjectPool.current.GetObject ("ShreadsScale");
			shread.name = "ShreadsScale";
		} else {
			shread = ObjectPool.current.GetObject ("Shreads");
			shread.name = "Shreads";
		}
		explosion = ObjectPool.current.GetObject ("SmallRedExplosion");
		explosion.name = "SmallRedExplosion";
		// An object tagged Player must exist when Start runs, since Update reads its position
		// every frame while aiming.
		PlayerTarget = GameObject.FindGameObjectWithTag("Player");
	}
	
	// Update is called once per frame
	void Update () {
		if(enemy.life < 1 && !dead){
			onScore(enemy.points);
			GiveCharts();
			gameObject.layer = 11;
			// Option 0 keeps this object with the dead animation on the parent. Option 1 also
			// spawns shreds and destroys the parent at the end of the frame.
			DifferentDeath(Random.Range(0,2));
			StopCoroutine("PrepareShoot");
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
			parentAnim.Play("CamBase_Follow_Dead");
		}
		// Faces along the direction to the player. For example, a player straight to the left
		// gives Atan2(0, -1) = 180 degrees.
		if(enemy.life > 0 && camSearch){
			Vector3 diff = PlayerTarget.transform.position - transform.position;
			diff.Normalize();
			float rotZ = Mathf.Atan2(diff.y, diff.x)* Mathf.Rad2Deg;
			transform.rotation = Quaternion.Euler(0f, 0f, rotZ);
		}
		// Runs every frame, even after death, so the local z angle ends between 140 and 230
		// degrees. For example, a local angle of 10 is raised to 140.
		rotZ = Mathf.Clamp(gameObject.transform.localEulerAngles.z, 140, 230);
		gameObject.transform.localEulerAngles = new Vector3(gameObject.transform.localEulerAngles.x, gameObject.transform.localEulerAngles.y, rotZ );
	}
	
	void OnTriggerEnter2D(Collider2D col){
		// Shot hits count only after an activator has set start and while life is above zero; each
		// one flashes layer 1 on the parent's Animator.
		if(col.tag == "bullet" && enemy.life > 0 && start == true){
			SoundManage.PlayEnemyHit();
			enemy.life --;
			parentAnim.SetLayerWeight(1,1f);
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
			parentAnim.SetLayerWeight(1,1f);
			StartCoroutine("HitReset");
		}
		if(col.tag == "lazer" && enemy.life > 0 && start == true){
			SoundManage.PlayEnemyHit();
			enemy.life --;
			parentAnim.SetLayerWeight(1,1f);
			StartCoroutine("HitReset");
		}
		if(col.tag == "shotGunProj" && enemy.life > 0 && start == true){
			enemy.life --;
			parentAnim.SetLayerWeight(1,1f);
			ShotgunProjectile shotGun = col.gameObject.GetComponent<ShotgunProjectile>();
			shotGun.Explode();
			StartCoroutine("HitReset");
		}
		if(col.tag == "lazerProj" && enemy.life > 0 && start == true){
			enemy.life --;
			parentAnim.SetLayerWeight(1,1f);
			StartCoroutine("HitReset");
			col.gameObject.SetActive(false);
			ObjectPool.current.PoolObject(col.gameObject);
		}
		// Activation has no start or life check, so every entry starts a new burst, alongside any
		// burst still running.
		if(col.tag == "activator"){
			start = true;
			StartCoroutine("PrepareShoot", .6f);
		}
	}
	
	/// <summary>
	/// One burst: after the delay, aiming stops and three shots go out 0.3 s apart. Aiming resumes
	/// 0.2 s after the last shot, 0.8 s after the first.
	/// </summary>
	IEnumerator PrepareShoot(float time){
		yield return new WaitForSeconds(time);
		camSearch = false;
		Shoot();
		yield return new WaitForSeconds(.3f);
		Shoot();
		yield return new WaitForSeconds(.3f);
		Shoot();
		yield return new WaitForSeconds(.2f);
		camSearch = true;
	}
	
	/// <summary>
	/// Both animations play even when dead; only the bullet spawn checks dead.
	/// </summary>
	void Shoot(){
		parentAnim.Play("CamBase_Follow_shoot");
		parentAnim.Play("CamBase_Follow_Shoot_Hit");
		if(dead == false){
			SoundManager.PlaySFX("rounddroid_shoot");
			GameObject objBullet = ObjectPool.current.GetObject(bullet);
			objBullet.transform.position = bulletPos.transform.position;
			objBullet.transform.rotation = bulletPos.transform.rotation;
			objBullet.SetActive(true);
		} 
	}

	void DifferentDeath(int option){
		GameObject objExplosion = ObjectPool.current.GetObject(explosion);
		objExplosion.transform.position = gameObject.transform.position;
		objExplosion.SetActive(true);
		parentAnim.Play("CamBase_Follow_Dead");
		switch (option) {
		case 0:
			break;
		case 1:
			GameObject objShread = ObjectPool.current.GetObject(shread);
			objShread.transform.position = gameObject.transform.position;
			objShread.SetActive(true);
			Destroy(gameObject.transform.parent.gameObject);
			break;
		}
	}

	void GiveCharts(){
		// Yields 0 to 3. A 0 drops nothing; otherwise charts[j] is thrown with an impulse of (2,
		// 4), so charts needs four entries.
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
	/// Clears the hit layer 0.1 s after a hit. Overlapping hits each start their own timer.
	/// </summary>
	IEnumerator HitReset(){
		yield return new WaitForSeconds(.1f);
		parentAnim.SetLayerWeight(1,0f);
	}
}
