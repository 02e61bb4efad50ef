/*
 * Drives a spline-moving enemy that takes hits from the player's shots and flashes on each hit.
 * When its life runs out it awards points, may drop pickups and swaps itself for pooled explosion
 * and shred effects. Nothing counts as a hit until StartMove sets start, which also begins the
 * spline movement. OnTriggerEnter2D lowers the life value and Update polls it, with the dead flag
 * keeping the death sequence to a single run. Medals and Player events set giveDonut, which
 * decides whether a donut drops at death.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SWS;

[RequireComponent(typeof(splineMove))]
public class Enemy43 : MonoBehaviour 
{
	public EnemyProperties enemy;
		
	GameObject parent;
	/// <summary>
	/// Stays false until StartMove is called, and every damage branch in OnTriggerEnter2D requires
	/// it.
	/// </summary>
	bool start = false;
	Animator anim;
	Transform playerPos;
	bool dead;
	Collider2D col_obj;
	Rigidbody2D rig;
	public GameObject[] charts;
	
	public GameObject shread;
	public GameObject explosion;
	
	splineMove spline;
	public delegate void OnScore(int score);
    public static event OnScore onScore;

	public GameObject donut;
	/// <summary>
	/// True means no donut drops; Medals.onDonutInit can clear it and Player.onDonutGet sets it
	/// back.
	/// </summary>
	bool giveDonut = true;

	void Awake(){
		Medals.onDonutInit += HandleonDonutInit;
        Player.onDonutGet += HandleonDonutGet;
		
	}
	
	void OnDisable(){
		Medals.onDonutInit -= HandleonDonutInit;
        Player.onDonutGet -= HandleonDonutGet;
	}
	
	 void HandleonDonutInit(bool hasDonut)
    {
        giveDonut = hasDonut;
    }

    void HandleonDonutGet()
    {
		giveDonut = true;
    }
	
	// Use this for initialization
	void Start()
	{
		parent = gameObject.transform.parent.gameObject;
		col_obj = gameObject.GetComponent<Collider2D>();
		rig = gameObject.GetComponent<Rigidbody2D>();
		// Overwrites whatever EnemyProperties was assigned in the Inspector, so these constructor
		// values are what the fight uses.
		enemy = new EnemyProperties (0, 3, 0.7f, 0.0f, 10);
		anim = gameObject.GetComponent<Animator> ();
		spline = gameObject.GetComponent<splineMove>();
		
		// About one death in ten uses the ShreadsScale effect instead of Shreads. The object
		// fetched here is later passed back to GetObject as the template for each spawn.
		if(Random.Range(0f, 1f)<0.1f){
			shread = ObjectPool.current.GetObject("ShreadsScale");
		shread.name = "ShreadsScale";
		}
		else{
			shread = ObjectPool.current.GetObject("Shreads");
			shread.name = "Shreads";
		}
		
		explosion = ObjectPool.current.GetObject("BigRedExplosion");
		explosion.name = "BigRedExplosion";
	}
	
	
	void Update () 
	{
		// Destroy in DifferentDeath is deferred to the end of the frame, so the sound, donut drop
		// and dead flag below still run in this call.
		if(enemy.life < 1 && !dead){

			// player gets 10 points
            onScore(enemy.points);

			GiveCharts();
			gameObject.layer = 11;
			DifferentDeath(Random.Range(0, 2));
			SoundManage.PlayExplosion();
			
			if(!giveDonut && donut != null)
			{
				GameObject init = ObjectPool.current.GetObject(donut);
                init.transform.position = gameObject.transform.position;
                Rigidbody2D rig = init.GetComponent<Rigidbody2D>();
                init.SetActive(true);
                rig.AddForce(new Vector2(3, 4.7f), ForceMode2D.Impulse);
			}
			dead = true;
		}
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		// The tags are distinct, so at most one branch runs per contact. Each branch requires life
		// above zero, so shots arriving after the last hit pass through without effect.
		if(col.tag == "bullet" && enemy.life > 0 && start)
        {
			SoundManage.PlayEnemyHit();
            enemy.life -= 1;
            anim.SetLayerWeight(1, 1);
			StartCoroutine("HitReset");
			Bullet bullet = col.gameObject.GetComponent<Bullet>();
			bullet.Impact(); 
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
        }
		
		if(col.tag == "projectile" && enemy.life > 0 && start){
			enemy.life -= 1;
			col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
			anim.SetLayerWeight(1, 1);
			StartCoroutine("HitReset");
		}
		// Unlike bullets and projectiles, a lazer is left active here, so the same lazer can hit
		// again on a later entry.
		if(col.tag == "lazer" && enemy.life > 0 && start)
        {
			SoundManage.PlayEnemyHit();
            enemy.life -= 1;
            anim.SetLayerWeight(1, 1);
			StartCoroutine("HitReset");
        }
		
		if(col.tag == "shotGunProj" && enemy.life > 0 && start){
			enemy.life -= 1;
			anim.SetLayerWeight(1, 1);
			ShotgunProjectile proj = col.gameObject.GetComponent<ShotgunProjectile>();
			proj.Explode();
			StartCoroutine("HitReset");
		}
		
		if(col.tag == "lazerProj" && enemy.life > 0 && start){
			enemy.life -= 1;
			anim.SetLayerWeight(1, 1);
			StartCoroutine("HitReset");
			col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
		}
	}
	
	void DifferentDeath(int option)
	{
			GameObject death = ObjectPool.current.GetObject(explosion);
			death.transform.position = gameObject.transform.position;
			death.SetActive(true);
			
			anim.Play("Yellow_Death NoGun");
			
			GameObject shreads = ObjectPool.current.GetObject(shread);
			shreads.transform.position = gameObject.transform.position;
			shreads.SetActive(true);
				
			Destroy (gameObject);
	}
	
	void GiveCharts()
	{
			// chartType is 0 to 3 because the int upper bound is excluded. 0 drops nothing, while
			// 1 to 3 spawn charts[chartType] with an impulse of (0.5, 1)*4 = (2, 4).
			int chartType = Random.Range (0,4);
			switch(chartType)
			{
			case 0:
				//nothing happens
				break;
			case 1:
				GameObject donut1 = ObjectPool.current.GetObject(charts[chartType]);
				donut1.transform.position = gameObject.transform.position;
				donut1.SetActive(true);
				Rigidbody2D rig = donut1.GetComponent<Rigidbody2D>();
				rig.AddForce(new Vector2(0.5f, 1)*4, ForceMode2D.Impulse);
				break;
			case 2:
			
				GameObject donut2 = ObjectPool.current.GetObject(charts[chartType]);
                donut2.transform.position = gameObject.transform.position;
                donut2.SetActive(true);
                Rigidbody2D rig2 = donut2.GetComponent<Rigidbody2D>();
                rig2.AddForce(new Vector2(0.5f, 1)*4, ForceMode2D.Impulse);
				break;
			case 3:
				GameObject donut3 = ObjectPool.current.GetObject(charts[chartType]);
                donut3.transform.position = gameObject.transform.position;
                donut3.SetActive(true);
                Rigidbody2D rig3 = donut3.GetComponent<Rigidbody2D>();
                rig3.AddForce(new Vector2(0.5f, 1)*4, ForceMode2D.Impulse);
				
				break;
			}
	}
	
	/// <summary>
	/// Ends the hit flash: each hit raises animator layer 1 to full weight, and this drops it back
	/// to zero after 0.1 seconds.
	/// </summary>
	IEnumerator HitReset()
    {
        yield return new WaitForSeconds(.1f);
            anim.SetLayerWeight(1, 0);
    }


	
	public void StartMove(){
		start = true;
		spline.StartMove();
	}
}
