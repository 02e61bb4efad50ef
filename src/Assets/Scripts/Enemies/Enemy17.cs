/*
 * Runs an enemy that stays idle until an "activator" trigger sets start. After that it moves along
 * its x axis each frame and also drifts toward the player. Trigger hits from weapon objects cost
 * it one life each. At zero life it raises onScore, may drop a chart and a donut, spawns pooled
 * explosion and debris, and is destroyed. The donut permission is kept in sync by Medals and
 * Player events.
 */
using UnityEngine;
using System.Collections;

public class Enemy17 : MonoBehaviour {

	/// <summary>
	/// Rebuilt in Start, which overrides anything set in the inspector.
	/// </summary>
	public EnemyProperties enemy;
	bool start;
	Animator anim;
	/// <summary>
	/// Found by the "Player" tag in Start. Update chases this transform, so a Player-tagged object
	/// must exist at Start.
	/// </summary>
	Transform playerPos;
	bool dead;
	Collider2D col_obj;
	Rigidbody2D rig;
	public GameObject[] charts;
	public GameObject shread;
	public GameObject explosion;
	public GameObject donut;
	/// <summary>
	/// A donut drops only while this is false. HandleonDonutInit copies the Medals value into it,
	/// and HandleonDonutGet sets it true.
	/// </summary>
	bool giveDonut=true;
    public delegate void OnScore(int score); 
	/// <summary>
	/// Static: subscribers get the points from every instance of this class.
	/// </summary>
	public static event OnScore onScore;
	//subscribing to medal script which will delta when a player has already collected an donut 
	void Awake(){
		Medals.onDonutInit+=HandleonDonutInit;
	    Player.onDonutGet+=HandleonDonutGet;
	}
	//unsubscribing
	void OnDisable(){
		Medals.onDonutInit-=HandleonDonutInit;
		Player.onDonutGet-=HandleonDonutGet;
	}
	
	void HandleonDonutInit(bool hasDonut){
		giveDonut=hasDonut;
	}
	void HandleonDonutGet(){
		giveDonut=true;
	}
	// Use this for initialization
	void Start () {
		col_obj=gameObject.GetComponent<Collider2D>();
		rig=gameObject.GetComponent<Rigidbody2D>();
		enemy = new EnemyProperties (0, 2, 0.7f, 0,10);
		anim = gameObject.GetComponent<Animator> ();
		playerPos= GameObject.FindWithTag("Player").transform;
		// About one time in ten the ShreadsScale debris is used.
		if(Random.Range(0f,1f)<0.1f){	
			shread=ObjectPool.current.GetObject("ShreadsScale"); 
			shread.name="ShreadsScale";
		}else{
			shread=ObjectPool.current.GetObject("Shreads");
			shread.name="Shreads";
		}
			
		explosion=ObjectPool.current.GetObject("SmallRedExplosion");
		explosion.name="SmallRedExplosion";
	}
	
	// Update is called once per frame
	void Update () {
		if (start&&!dead) {
			gameObject.transform.Translate(Vector3.right*enemy.speed*Time.deltaTime);
			// This closes in on the player at 0.5 units per second. For example, at 60 fps it
			// moves about 0.0083 units per frame. Assigning the Vector2 result sets z to 0.
			gameObject.transform.position = Vector2.MoveTowards (gameObject.transform.position, playerPos.position, .5f*Time.deltaTime);
		}
	
		// The dead check stops a second score and a second set of drops, since life rests at 0.
		if (enemy.life < 1&&!dead) {
			onScore.Invoke(enemy.points);
			GiveCharts ();
			gameObject.layer=11;
			// Destroy only happens at the end of the frame, so the donut spawn below still uses
			// this position.
			DifferentDeath(Random.Range(0,2));
			SoundManage.PlayExplosion();
			// Needs a donut prefab and giveDonut false.
			if(giveDonut==false&&donut!=null){
				GameObject a=ObjectPool.current.GetObject(donut);
				a.transform.position=gameObject.transform.position;
				Rigidbody2D r=a.GetComponent<Rigidbody2D>();
				a.SetActive(true);												 
				r.AddForce(new Vector2(3f,4.7f),ForceMode2D.Impulse);
			}
			dead=true;
		}
	}
	void OnTriggerEnter2D(Collider2D col){
		// Hits count only after activation and while life > 0.
		if (col.tag == "bullet"&&enemy.life>0&&start) {
			SoundManage.PlayEnemyHit();
			enemy.life--;
			anim.SetLayerWeight(1,1.0f);
			// HitReset clears the flash 0.1 s later. Each hit starts its own coroutine.
			StartCoroutine("HitReset");
			Bullet b= col.GetComponent<Bullet>();
			b.Impact();
			col.gameObject.SetActive(false);
			ObjectPool.current.PoolObject(col.gameObject);
		}
		
		if (col.tag == "projectile"&&enemy.life>0&&start) {
		enemy.life--;
			col.gameObject.SetActive(false);
			ObjectPool.current.PoolObject(col.gameObject);
			anim.SetLayerWeight(1,1.0f);
			StartCoroutine("HitReset");			
		}
		// The lazer object is not pooled here, only damage and sound are applied.
		if (col.tag == "lazer"&&enemy.life>0&&start) {
			SoundManage.PlayEnemyHit();
			enemy.life--;
			anim.SetLayerWeight(1,1.0f);
			StartCoroutine("HitReset");			
		}	
		if (col.tag == "shotGunProj"&&enemy.life>0&&start) {
			enemy.life--;
			anim.SetLayerWeight(1,1.0f);
			ShotgunProjectile s=col.gameObject.GetComponent<ShotgunProjectile>();
			s.Explode();
			StartCoroutine("HitReset");
		}
		if (col.tag == "lazerProj"&&enemy.life>0&&start) {
			enemy.life--;
			anim.SetLayerWeight(1,1.0f);
			StartCoroutine("HitReset");
			col.gameObject.SetActive(false);
			ObjectPool.current.PoolObject(col.gameObject);
		}
		// The activator is the only thing that sets start for this enemy.
		if (col.tag == "activator") {
			start = true;
		}
	}
	void DifferentDeath(int option){
		GameObject a = ObjectPool.current.GetObject(explosion);
		a.transform.position=gameObject.transform.position;
		a.SetActive(true);
		anim.Play("TinyGreenDroid Dead");
		GameObject b = ObjectPool.current.GetObject(shread);
		b.transform.position=gameObject.transform.position;
		b.SetActive(true);
		Destroy(gameObject);
	}
	void GiveCharts(){
		
		// The integer Range gives 0 to 3. Value 0 means no drop, so charts must hold at least four
		// entries.
		int c = UnityEngine.Random.Range (0, 4);
		switch (c) {
			case 0:
				break;
			case 1:
				GameObject a = ObjectPool.current.GetObject(charts[c]);
				a.transform.position=gameObject.transform.position;
				a.SetActive(true);
				Rigidbody2D r1 = a.GetComponent<Rigidbody2D>();
				// The impulse is (0.5, 1) * 4 = (2, 4).
				r1.AddForce(new Vector2(.5f,1)*4,ForceMode2D.Impulse);
				break;
			case 2:
				GameObject b = ObjectPool.current.GetObject(charts[c]);
				b.transform.position=gameObject.transform.position;
				b.SetActive(true);
				Rigidbody2D r2 = b.GetComponent<Rigidbody2D>();
				r2.AddForce(new Vector2(.5f,1)*4,ForceMode2D.Impulse);
				break;
			case 3:
				GameObject g = ObjectPool.current.GetObject(charts[c]);
				g.transform.position=gameObject.transform.position;
				g.SetActive(true);
				Rigidbody2D r3 = g.GetComponent<Rigidbody2D>();
				r3.AddForce(new Vector2(.5f,1)*4,ForceMode2D.Impulse);
				break;
		}
		
	}

	/// <summary>
	/// Returns animator layer 1 to weight 0 after the 0.1 s flash.
	/// </summary>
	IEnumerator HitReset(){
		yield return new WaitForSeconds(.1f);
		anim.SetLayerWeight(1,0.0f);
	}
}
