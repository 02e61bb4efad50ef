/*
 * An enemy with no movement of its own that ignores everything until a trigger tagged "activator"
 * arms it. From then on, a self-restarting coroutine plays shoot animations on this object and its
 * parent at random intervals. Each tagged player shot removes one life and flashes a hit layer. On
 * the first frame life is below 1, Update raises the static onScore event, drops loot, plays a
 * death effect and stops the shoot loop. The giveDonut flag, fed by Medals and Player events,
 * decides whether a donut pickup also flies out.
 */
using UnityEngine;
using System.Collections;

public class Enemy12 : MonoBehaviour {

  public delegate void OnScore(int score);

  /// <summary>
  /// Static, so one subscription hears every Enemy12 kill; it is raised once per death with
  /// enemy.points.
  /// </summary>
  public static event OnScore onScore;
  public EnemyProperties enemy;
  bool start;
  Animator anim;
  Transform playerPos;
  public GameObject[] charts;
  /// <summary>
  /// Latches the one-time death block in Update and turns Shoot into a no-op.
  /// </summary>
  bool dead = false;
  Collider2D col_obj;
  Rigidbody2D rig;
  public GameObject shread;
  public GameObject explosion;

  public GameObject bullet;
  public GameObject bulletPos;

  Animator parentAnim;

  public GameObject donut; 

  /// <summary>
  /// A death launches a donut only while this is false; Medals sets it, and the Player event sets
  /// it back to true.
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

  void HandleonDonutInit (bool hasDonut){
    giveDonut = hasDonut;
  }

  void HandleonDonutGet (){
    giveDonut = true;
  }

  // Use this for initialization
  void Start () {
    enemy = new EnemyProperties(0, 3, 0, 0, 30);
    anim = this.gameObject.GetComponent<Animator>();
    // Needs a parent with an Animator, which plays the base rotate and dead states alongside this
    // one.
    parentAnim = this.gameObject.transform.parent.GetComponent<Animator>();

    // Random.Range(0f, 1f) below 0.1 picks the ShreadsScale debris about one time in ten. The
    // fetched object is only kept as a template: DifferentDeath passes it to GetObject to get the
    // debris that is shown.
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
		// dead is set at the end of this block, so later frames with life still below 1 skip it.
		if(enemy.life < 1 && dead == false)
		{
			onScore (enemy.points);
			GiveCharts();
      this.gameObject.layer = 11; 
      // The int overload excludes its upper bound, so option is 0 or 1 with even odds: 0 leaves
      // the body in place, while 1 swaps it for debris and destroys it.
      DifferentDeath(Random.Range(0, 2));
      // Stopping by name works because every PrepareShoot start uses the string form.
      StopCoroutine("PrepareShoot");
      SoundManage.PlayExplosion();

      if (!giveDonut) {
        if (donut != null) {
           GameObject donutPick = ObjectPool.current.GetObject(donut);
           donutPick.transform.position = this.gameObject.transform.position; 
           Rigidbody2D donutPickRig = donutPick.GetComponent<Rigidbody2D>();
           donutPick.SetActive(true);
           // An impulse of (3, 4.7) tosses the pickup up and to the right.
           donutPickRig.AddForce(new Vector2(3f, 4.7f), ForceMode2D.Impulse);
        }
      }

			dead = true;
		}

    if (enemy.life < 1) {
      anim.Play("BlueCam_Death");
      parentAnim.Play("BlueCamBaseDead");
    }
	}



  void OnTriggerEnter2D (Collider2D col){
    // Every branch needs life above 0 and start, so contacts before activation or after death do
    // nothing; a collider has one tag, so at most one branch matches.
    if(col.tag == "bullet" && enemy.life > 0 && start == true)
    {
      SoundManage.PlayEnemyHit();
      enemy.life--;
      anim.SetLayerWeight(1, 1f);
      StartCoroutine("HitReset");
      Bullet bullet = col.gameObject.GetComponent<Bullet>();
      bullet.Impact();

      // Bullets, projectiles and lazerProj hits are pooled; a lazer is left active, and a shotgun
      // projectile is told to Explode instead.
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
      // The first shoot animation plays 0.4 s after arming.
      StartCoroutine("PrepareShoot", 0.4f);
		}
  }

  /// <summary>
  /// Waits, plays the shoot states on both Animators, then starts a fresh copy of itself with a
  /// delay drawn from 0.4 to 1 s, looping until Update stops it by name.
  /// </summary>
  IEnumerator PrepareShoot(float time)
  {
    yield return new WaitForSeconds(time);
    anim.Play("BlueCam_Shoot");
    anim.Play("BlueCam_Shoot Hit");
    parentAnim.Play("BlueCam_Rotate");
    StartCoroutine("PrepareShoot", Random.Range(0.4f, 1f));
  }

  void Shoot()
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

    anim.Play("BlueCam_Death");
    parentAnim.Play("BlueCamBaseDead");

    switch(option)
    {
      case 0:
        break;

      case 1:
        GameObject currentShread = ObjectPool.current.GetObject(shread);
        currentShread.transform.position = this.gameObject.transform.position;
        currentShread.SetActive(true);
        Destroy (this.gameObject);
        break;

      default:
        break;
    }
  }

  /// <summary>
  /// Random.Range(0, 4) gives 0 to 3: 0 drops nothing, and 1 to 3 spawn charts[chart], so charts
  /// needs at least four entries. Each drop gets an impulse of (0.5, 1) * 4 = (2, 4).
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
        rigChart1.AddForce(new Vector2(0.5f, 1)*4, ForceMode2D.Impulse);
        break;

      case 2:
        int chart2 = chart;
        GameObject currentBullet2 = ObjectPool.current.GetObject(charts[chart2]);
        currentBullet2.transform.position = this.gameObject.transform.position;
        currentBullet2.SetActive(true);
        Rigidbody2D rigChart2 = currentBullet2.GetComponent<Rigidbody2D>();
        rigChart2.AddForce(new Vector2(0.5f, 1)*4, ForceMode2D.Impulse);
        break;

      case 3:
        int chart3 = chart;
        GameObject currentBullet3 = ObjectPool.current.GetObject(charts[chart3]);
        currentBullet3.transform.position = this.gameObject.transform.position;
        currentBullet3.SetActive(true);
        Rigidbody2D rigChart3 = currentBullet3.GetComponent<Rigidbody2D>();
        rigChart3.AddForce(new Vector2(0.5f, 1)*4, ForceMode2D.Impulse);
        break;

      default:
        break;
    }
  }

  IEnumerator HitReset()
  {
    yield return new WaitForSeconds (0.1f);
    anim.SetLayerWeight (1, 0f);
  }

}
