/*
 * A bomb that explodes when it touches the player. It spawns a pooled explosion and a pooled copy
 * of the Shreads object loaded at Start, then destroys itself. Bullets that hit it are consumed
 * and returned to the pool without harming it.
 */
using UnityEngine;

public class BlueBombs : MonoBehaviour 
{

    public GameObject shread;
    public GameObject explosion;

	// Use this for initialization
	void Start () 
	{
	    // Each bomb instantiates its own object from the Shreads resource and hands it to the pool
	    // as the template in DifferentDeath.
	    shread = Instantiate(Resources.Load("Shreads")) as GameObject;
        shread.name = "Shreads";
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		if(col.tag == "Player")
			DifferentDeath ();
		
		if(col.tag == "bullet")
		{
			Bullet bullet = col.gameObject.GetComponent<Bullet>();
			bullet.Impact ();
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
		}
	}
	
	void DifferentDeath()
	{
        GameObject expl = ObjectPool.current.GetObject(explosion);
        expl.transform.position = gameObject.transform.position;
        expl.SetActive(true);

        GameObject sh = ObjectPool.current.GetObject(shread);
        sh.transform.position = gameObject.transform.position;
        sh.SetActive(true);

        Destroy (gameObject);
	}
}
