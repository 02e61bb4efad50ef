/*
 * Handles an enemy that becomes damageable only after touching an activator. On death it scores,
 * plays an explosion and death animation, turns on a particle effect and may drop a pickup.
 * OnTriggerEnter2D lowers creat_enemy.life, and Update checks it each frame, using the dead flag
 * so the death sequence runs once. The object itself is not destroyed here.
 */
using UnityEngine;
using System.Collections;

public class Extinguisher : MonoBehaviour {

	bool dead;
	Animator anim;
	public EnemyProperties creat_enemy;
	public GameObject[] charts;
	bool start=false;
	
	public GameObject explosion;
	
	public delegate void OnScore(int score);
    public static event OnScore onScore;
	
	public GameObject particle;
	
	// Use this for initialization
	void Start () {

		anim = gameObject.GetComponent<Animator>();
		// Overwrites any Inspector value, and the points sent through onScore come from this
		// object.
		creat_enemy = new EnemyProperties (0, 1, 0f, 0f, 5);
		
		explosion = ObjectPool.current.GetObject("SmallRedExplosion");
		explosion.name = "SmallRedExplosion";
	}

	// Update is called once per frame
	void Update () {

		if(creat_enemy.life < 1 && !dead){
			
			// player gets 5 points
			onScore(creat_enemy.points);
			
			GameObject death = ObjectPool.current.GetObject(explosion);
			death.transform.position = gameObject.transform.position;
			death.SetActive(true);
			anim.Play("Exting_dead");
			
			
			GiveCharts();
			SoundManage.PlayExplosion();
			dead = true;
		}
			
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		// All three shot types are returned to the pool, and none of them triggers a hit flash or
		// sound here.
		if(col.tag == "bullet" && creat_enemy.life >0 && start){
			creat_enemy.life -= 1;
			col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
		}
		if(col.tag == "lazer" && creat_enemy.life >0 && start){
			creat_enemy.life-=1;
			col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
		}
		if(col.tag == "projectile" && creat_enemy.life >0 && start){
			creat_enemy.life -=1;
			col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
		}
		if(col.tag == "activator"){
            start = true;
        }
	}
	
	void GiveCharts()
	{
		
		particle.SetActive(true);
		
			// Random.Range with int bounds excludes the upper one, so chartType is 0 to 3. 0 drops
			// nothing, and 1 to 3 spawn the charts entry of that index with an impulse of (0.5,
			// 1)*4 = (2, 4), so charts needs at least four entries.
			int chartType = Random.Range (0,4);
			switch(chartType)
			{
			case 0:
				//nothing happens
				break;
			case 1:
				GameObject nearest1 = ObjectPool.current.GetObject(charts[chartType]);
				nearest1.transform.position = gameObject.transform.position;
				nearest1.SetActive(true);
				Rigidbody2D rig = nearest1.GetComponent<Rigidbody2D>();
				rig.AddForce(new Vector2(0.5f, 1)*4, ForceMode2D.Impulse);
				break;
			case 2:
			
				GameObject nearest2 = ObjectPool.current.GetObject(charts[chartType]);
                nearest2.transform.position = gameObject.transform.position;
                nearest2.SetActive(true);
                Rigidbody2D rig2 = nearest2.GetComponent<Rigidbody2D>();
                rig2.AddForce(new Vector2(0.5f, 1)*4, ForceMode2D.Impulse);
				break;
			case 3:
				GameObject nearest3 = ObjectPool.current.GetObject(charts[chartType]);
                nearest3.transform.position = gameObject.transform.position;
                nearest3.SetActive(true);
                Rigidbody2D rig3 = nearest3.GetComponent<Rigidbody2D>();
                rig3.AddForce(new Vector2(0.5f, 1)*4, ForceMode2D.Impulse);
			
				break;
			}
	}
	
	/// <summary>
	/// Drops animator layer 1 back to zero weight after 0.1 seconds.
	/// </summary>
	IEnumerator Reset()
    {
        yield return new WaitForSeconds(.1f);
            anim.SetLayerWeight(1, 0);
    }
}
