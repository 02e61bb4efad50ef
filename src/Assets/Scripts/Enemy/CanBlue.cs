/*
 * Destructible enemy that loses one life for each bullet, lazer or projectile hit, but only after
 * an activator trigger has armed it. Update polls life each frame. On the first frame life is
 * below 1 it raises onScore, places a pooled explosion, plays the death animation, may drop a
 * chart and a donut, and then sets dead so this runs only once. Whether a donut drops follows
 * giveDonut, which Medals and Player events update.
 */
using UnityEngine;
using System.Collections;

public class CanBlue : MonoBehaviour {

    private bool dead;
    private Animator anim;
    public EnemyProperties creat_enemy;
    public GameObject[] charts;
    private bool start;

    public GameObject explosion;
    public GameObject particle;
    public GameObject donut;

    /// <summary>
    /// Handlers are added once here but removed in OnDisable, so a can that is disabled and then
    /// re-enabled stops receiving donut events.
    /// </summary>
    void Awake()
    {
        Medals.onDonutInit += HandleonDonutInit;
        Player.onDonutGet += HandleonDonutGet;
    }

    void OnDisable()
    {
        Medals.onDonutInit -= HandleonDonutInit;
        Player.onDonutGet -= HandleonDonutGet;
    }

    /// <summary>
    /// A donut drops only while this is false.
    /// </summary>
    void HandleonDonutInit(bool hasDonut)
    {
        giveDonut = hasDonut;
    }
    void HandleonDonutGet()
    {
        giveDonut = true;
    }
    /// <summary>
    /// Starts true, so no donut drops until Medals reports false.
    /// </summary>
    private bool giveDonut = true;

    void Start () 
    {
        anim = gameObject.GetComponent<Animator>();
        creat_enemy = new EnemyProperties(0, 2, 0, 0, 10);
        // Replaces any Inspector explosion, and Start also overwrites creat_enemy. This fetched
        // object is then the template passed to GetObject on each death in Update.
        explosion = ObjectPool.current.GetObject("SmallRedExplosion");
        explosion.name = "SmallRedExplosion";
    }

    void Update () 
    {
        if(creat_enemy.life < 1 && dead == false){
            onScore(creat_enemy.points);
            GameObject a = ObjectPool.current.GetObject(explosion);
            a.transform.position = gameObject.transform.position;
            a.SetActive(true);
            anim.Play("BlueCanDead");
            GiveCharts();
            SoundManage.PlayExplosion();
            // Needs both no donut held and a donut assigned. The drop is pushed up and right with
            // an impulse of (3, 4.7).
            if(!giveDonut && donut != null)
            {
                GameObject d = ObjectPool.current.GetObject(donut);
                d.transform.position = gameObject.transform.position;
                Rigidbody2D don = d.GetComponent<Rigidbody2D>();
                d.SetActive(true);
                don.AddForce(new Vector2(3f,4.7f), ForceMode2D.Impulse);
            }
            dead = true;
        }

    }
    public delegate void OnScore(int score);
    public static event OnScore onScore;
 
    /// <summary>
    /// Each damaging tag costs one life and returns the hitting object to the pool. Before an
    /// activator has set start, or once life is 0, these hits are ignored and the shot is not
    /// consumed. A hit sets animator layer 1 to full weight until Reset clears it.
    /// </summary>
    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == "bullet" && creat_enemy.life >0 && start == true )
        {
            creat_enemy.life = creat_enemy.life - 1;
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
            anim.SetLayerWeight(1, 1);
            StartCoroutine("Reset");
        }
        if(col.tag == "lazer" && creat_enemy.life >0 && start == true )
        {
            creat_enemy.life = creat_enemy.life - 1;
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
            anim.SetLayerWeight(1, 1);
            StartCoroutine("Reset");
        }
        if(col.tag == "projectile" && creat_enemy.life >0 && start == true )
        {
            creat_enemy.life = creat_enemy.life - 1;
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
            anim.SetLayerWeight(1, 1);
            StartCoroutine("Reset");
        }
        if(col.tag == "activator" )
        {
            start = true;
        }
    }

    /// <summary>
    /// Random.Range(0,4) on ints gives 0 to 3. A 0 drops nothing, which is one kill in four on
    /// average, while 1 to 3 launch charts[ran] with impulse (0.5,1)*4 = (2,4), so charts needs at
    /// least four entries. The particle is switched on every time.
    /// </summary>
    private void GiveCharts()
    {
        particle.SetActive(true);
        int ran = Random.Range(0,4);
        switch(ran)
        {
            case 0:
                break;
            case 1:
                GameObject a = ObjectPool.current.GetObject(charts[ran]);
                a.transform.position = gameObject.transform.position;
                a.SetActive(true);
                Rigidbody2D a2d = a.GetComponent<Rigidbody2D>();
                a2d.AddForce(new Vector2(0.5f,1f)*4,ForceMode2D.Impulse);
                break;
            case 2:
                GameObject b = ObjectPool.current.GetObject(charts[ran]);
                b.transform.position = gameObject.transform.position;
                b.SetActive(true);
                Rigidbody2D b2d = b.GetComponent<Rigidbody2D>();
                b2d.AddForce(new Vector2(0.5f,1f)*4,ForceMode2D.Impulse);
                break;
            case 3:
                GameObject c = ObjectPool.current.GetObject(charts[ran]);
                c.transform.position = gameObject.transform.position;
                c.SetActive(true);
                Rigidbody2D c2d = c.GetComponent<Rigidbody2D>();
                c2d.AddForce(new Vector2(0.5f,1f)*4,ForceMode2D.Impulse);
                break;
        }
    }

    /// <summary>
    /// After 0.1 s of scaled time, sets layer 1 weight back to 0, ending the effect a hit started.
    /// </summary>
    IEnumerator Reset()
    {
        yield return new WaitForSeconds(0.1f); 
        anim.SetLayerWeight(1, 0);
    }


}
