/*
 * Destructible computer that takes one life per bullet or projectile hit once an activator trigger
 * has armed it. Update polls life and, on the first frame it is below 1, raises onScore, places a
 * pooled object for the Inspector-assigned explosion, plays Comp_dest and may drop a chart. It
 * then sets dead so this happens only once.
 */
using UnityEngine;
using System.Collections;

public class Computer : MonoBehaviour {

    private bool dead;
    private Animator anim;
    public EnemyProperties computer_enemy;
    public GameObject[] charts;

    public GameObject explosion;
    private bool start;

    void Start () 
    {
        anim = gameObject.GetComponent<Animator>();
        // Overwrites any Inspector value; Update reads life and points from this object.
        computer_enemy = new EnemyProperties(0, 10, 0, 0, 10);
    }

    void Update () 
    {
        if(computer_enemy.life < 1 && dead == false){
            onScore(computer_enemy.points);
            GameObject a = ObjectPool.current.GetObject(explosion);
            a.transform.position = gameObject.transform.position;
            a.SetActive(true);
            anim.Play("Comp_dest");
            GiveCharts();
            dead = true;
        }

    }
    public delegate void OnScore(int score);
    public static event OnScore onScore;
 
    void OnTriggerEnter2D(Collider2D col)
    {
        // A hit counts only after start is set and while life is above 0. It costs one life,
        // returns the shot to the pool and sets animator layer 1 to weight 1 until Reset. Lazer
        // tags are not handled here.
        if(col.tag == "bullet" && computer_enemy.life >0 && start == true )
        {
            computer_enemy.life = computer_enemy.life - 1;
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
            anim.SetLayerWeight(1, 1);
            StartCoroutine("Reset");
        }
        if(col.tag == "projectile" && computer_enemy.life >0 && start == true )
        {
            computer_enemy.life = computer_enemy.life - 1;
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
    /// Random.Range(0,4) gives 0 to 3. A 0 means no drop, while 1 to 3 launch charts[ran] with
    /// impulse (0.5,1)*4 = (2,4), so charts needs at least four entries.
    /// </summary>
    private void GiveCharts()
    {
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

    IEnumerator Reset()
    {
        // Returns layer 1 to weight 0 after 0.1 s of scaled time.
        yield return new WaitForSeconds(0.1f); 
        anim.SetLayerWeight(1, 0);
    }
}
