/*
 * An enemy that, once a trigger tagged "activator" arms it, flies in along its local x axis,
 * follows the player's height for about six seconds while playing a shoot animation every 2 s,
 * then reverses and leaves. Update moves it by enemy.speed each frame. The MoveIn and Moveout
 * coroutines change that speed and the move flag over time, and Moveout also stops the shoot loop.
 * Each tagged player shot removes one life; on the first frame life is below 1, Update raises
 * onScore, drops loot and an optional donut, and DifferentDeath destroys the object.
 */
using UnityEngine;
using System.Collections;

public class Enemy14 : MonoBehaviour {

  public delegate void OnScore(int score);
  public static event OnScore onScore;

  public EnemyProperties enemy;
  bool start;
  /// <summary>
  /// While true, Update eases the enemy toward the player's current y at 0.5 units per second;
  /// MoveIn sets it and Moveout clears it.
  /// </summary>
  bool move;

  Animator anim;
  Transform playerPos;
  public GameObject[] charts;
  bool dead = false;
  Collider2D col_obj;
  Rigidbody2D rig;

  public GameObject bullet;

  public GameObject bulletPos;

  public GameObject explosion;

  public GameObject shread;

  public GameObject donut; 

  bool giveDonut = true;

  void Awake(){
    Medals.onDonutInit += HandleonDonutInit;
    Player.onDonutGet += HandleonDonutGet;
  }

  void OnDisable(){
    Medals.onDonutInit -= HandleonDonutInit;
    Player.onDonutGet -= HandleonDonutGet;
  }

  void HandleonDonutInit (bool hasDonut){
    giveDonut = hasDonut;
  }

  void HandleonDonutGet (){
    giveDonut = true;
  }

	// Use this for initialization
	void Start () 
	{
		col_obj = this.gameObject.GetComponent<Collider2D>();
		rig = this.gameObject.GetComponent<Rigidbody2D>();
		enemy = new EnemyProperties(0, 2, .5f, 0, 20);
		anim = this.gameObject.GetComponent<Animator> ();
		// Needs an object tagged Player in the scene at Start; if there is none, FindWithTag
		// returns null and this line throws.
		playerPos = GameObject.FindWithTag ("Player").transform;

    if (Random.Range(0.0f, 1.0f) < 0.1f) {
      shread = ObjectPool.current.GetObject("ShreadsScale");
      shread.name = "ShreadsScale";
    } else {
      shread = ObjectPool.current.GetObject("Shreads");
      shread.name = "Shreads"; 
    }

    explosion = ObjectPool.current.GetObject("SmallRedExplosion");
    explosion.name = "SmallRedExplosion";
	}

	// Update is called once per frame
	void Update () 
	{
		// Constant movement towards the left direction with respect to the PREFAB
		if (start == true && dead == false)
		{
			// Translate defaults to local space, so the negative speed set at the end of Moveout
			// moves the enemy the opposite way along its own x axis.
			this.gameObject.transform.Translate(Vector3.right*enemy.speed*Time.deltaTime);
		}

		// Tracks the player y position and moves accordingly
		if(move == true)
		{
			// The target keeps the current x, so only y changes and the tracking does not fight
			// the Translate above.
			this.gameObject.transform.position = Vector2.MoveTowards(this.gameObject.transform.position, new Vector2(this.gameObject.transform.position.x, playerPos.position.y), .5f * Time.deltaTime);
		}

		// life manager / score manager
		if(enemy.life < 1 && dead == false)
		{
			onScore (enemy.points);
			GiveCharts();
      this.gameObject.layer = 11; 
      // DifferentDeath in this class always spawns debris and destroys the enemy, whatever the
      // option.
      DifferentDeath(Random.Range(0, 2));
      StopCoroutine("PrepareShoot");
      SoundManage.PlayExplosion();

      if (!giveDonut) {
        if (donut != null) {
           GameObject donutPick = ObjectPool.current.GetObject(donut);
           donutPick.transform.position = this.gameObject.transform.position; 
           Rigidbody2D donutPickRig = donutPick.GetComponent<Rigidbody2D>();
           donutPick.SetActive(true);
           donutPickRig.AddForce(new Vector2(3f, 4.7f), ForceMode2D.Impulse);
        }
      }

			dead = true;
		}

		// Destroy only takes effect after the current Update, so this still runs on the death
		// frame.
		if (enemy.life < 1) {
			anim.Play ("Green_Shoot_Death");
		}
	}


  void OnTriggerEnter2D(Collider2D col) 
	{
   if(col.tag == "bullet" && enemy.life > 0 && start == true)
    {
      SoundManage.PlayEnemyHit();
      enemy.life--;
      anim.SetLayerWeight(1, 1f);
      StartCoroutine("HitReset");
      Bullet bullet = col.gameObject.GetComponent<Bullet>();
      bullet.Impact();

      col.gameObject.SetActive(false);
      ObjectPool.current.PoolObject(col.gameObject);
    } 

    if (col.tag == "projectile" && enemy.life > 0 && start == true) {
      enemy.life--;
      col.gameObject.SetActive(false);
      ObjectPool.current.PoolObject(col.gameObject);
      anim.SetLayerWeight(1, 1f);
      StartCoroutine("HitReset");
    }

    if (col.tag == "lazer" && enemy.life > 0 && start == true) {
      SoundManage.PlayEnemyHit();
      enemy.life--;
      anim.SetLayerWeight(1, 1f);
      StartCoroutine("HitReset");
    }

    if (col.tag == "shotGunProj" && enemy.life > 0 && start == true) {
      enemy.life--;
      anim.SetLayerWeight(1, 1f);
      ShotgunProjectile projectile = col.gameObject.GetComponent<ShotgunProjectile>();

      projectile.Explode();
      StartCoroutine("HitReset");
    }

    if (col.tag == "lazerProj" && enemy.life > 0 && start == true) {
      enemy.life--;
      anim.SetLayerWeight(1, 1f);
      StartCoroutine("HitReset");

      col.gameObject.SetActive(false);
      ObjectPool.current.PoolObject(col.gameObject);
    }

		if (col.tag == "activator") 
		{
			start = true;
      // The first shoot animation plays 2 s after arming, and MoveIn starts alongside it.
      StartCoroutine("PrepareShoot", 2f);
      StartCoroutine("MoveIn");
		}
  }

  /// <summary>
  /// Plays the shoot states after the delay and restarts itself every 2 s until Moveout or the
  /// death block stops it by name.
  /// </summary>
  IEnumerator PrepareShoot(float time)
  {
    yield return new WaitForSeconds(time);
    anim.Play("Green_Shoot_Shoot Hit");
    anim.Play("Green_Shoot_Shoot");
    StartCoroutine("PrepareShoot", 2f);
  }

	/// <summary>
	/// After 0.7 s, adds 0.3 to speed four times, 0.1 s apart (1.2 in total over 0.4 s). It then
	/// fixes speed at 3 and starts the tracking and the exit timer.
	/// </summary>
	IEnumerator MoveIn()
	{
		yield return new WaitForSeconds(.7f);
		for (int i = 0; i < 4; i++) 
		{
			enemy.speed += .3f;
			yield return new WaitForSeconds (.1f);
		}
    
		enemy.speed = 3f;
		move = true;
		StartCoroutine ("Moveout");
	}

	/// <summary>
	/// After 5 s, speed jumps to 4; after another 0.5 s, it drops by 0.35 four times (4, 3.65, 3.3,
	/// 2.95, 2.6). It is then set to 3, tracking and the shoot loop stop, and after a zero-second
	/// wait it flips to -3.7 to fly back out.
	/// </summary>
	IEnumerator Moveout()
	{
		yield return new WaitForSeconds (5f);
		enemy.speed = 4;
		yield return new WaitForSeconds (.5f);
		for (int i = 0; i < 4; i++) 
		{
			enemy.speed -= .35f;
			yield return new WaitForSeconds (.1f);
		}
    SoundManager.PlaySFX("DroidFlyBy2", false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
		enemy.speed = 3f;
		move = false;
		StopCoroutine ("PrepareShoot");
		yield return new WaitForSeconds(0f);
		enemy.speed = -3.7f;
	}

	/// <summary>
	/// Public and guarded by dead, so a call after death spawns nothing.
	/// </summary>
	public void Shoot()
	{
    if (!dead) {
      SoundManager.PlaySFX("rounddroid_shoot", false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
      GameObject currentBullet = ObjectPool.current.GetObject(bullet);
      currentBullet.transform.position = bulletPos.transform.position;
      currentBullet.transform.rotation = bulletPos.transform.rotation;
      currentBullet.SetActive(true);
    }
	}

	void DifferentDeath( int option )
	{
    GameObject currentExplosion = ObjectPool.current.GetObject(explosion);
    currentExplosion.transform.position = this.gameObject.transform.position;
    currentExplosion.SetActive(true);

    anim.Play("Green_Shoot_Death");
    GameObject currentShread = ObjectPool.current.GetObject(shread);
    currentShread.transform.position = this.gameObject.transform.position;
    currentShread.SetActive(true);
    Destroy (this.gameObject);
	}

	/// <summary>
	/// Random.Range(0, 4) gives 0 to 3; 0 drops nothing and the rest use that value as the charts
	/// index, so charts must hold four entries. Each drop gets an impulse of (0.5, 1) * 4 = (2, 4).
	/// </summary>
	void GiveCharts()
	{
		int chart = Random.Range(0, 4); 

		switch(chart)
		{
		case 0:
			//random = 0 Give no charts
			break;

		case 1:
			//random = 1 Give a dragon Chart
			int chart1 = chart;
			GameObject currentBullet = ObjectPool.current.GetObject(charts[chart1]);
			currentBullet.transform.position = this.gameObject.transform.position;
			currentBullet.SetActive(true);
			Rigidbody2D rigChart1 = currentBullet.GetComponent<Rigidbody2D>();
			rigChart1.AddForce(new Vector2(.5f, 1)*4, ForceMode2D.Impulse);
			break;

		case 2:
			int chart2 = chart;
			GameObject currentBullet2 = ObjectPool.current.GetObject(charts[chart2]);
			currentBullet2.transform.position = this.gameObject.transform.position;
			currentBullet2.SetActive(true);
			Rigidbody2D rigChart2 = currentBullet2.GetComponent<Rigidbody2D>();
			rigChart2.AddForce(new Vector2(.5f, 1)*4, ForceMode2D.Impulse);
			break;

		case 3:
			int chart3 = chart;
			GameObject currentBullet3 = ObjectPool.current.GetObject(charts[chart3]);
			currentBullet3.transform.position = this.gameObject.transform.position;
			currentBullet3.SetActive(true);
			Rigidbody2D rigChart3 = currentBullet3.GetComponent<Rigidbody2D>();
			rigChart3.AddForce(new Vector2(.5f, 1)*4, ForceMode2D.Impulse);
			break;
		}
	}

  IEnumerator HitReset()
  {
    yield return new WaitForSeconds (0.1f);
    anim.SetLayerWeight (1, 0f);
  }
}
