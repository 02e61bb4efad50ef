/*
 * Mine enemy: if the player touches it, it spawns an explosion and shreds and is destroyed.
 * Bullets are used up and returned to the pool without harming it. When DoExplode is set and an
 * activator collider enters, it waits 1.75 seconds, plays its blow animation and throws pooled
 * spikes outward before being destroyed. Start creates the explosion and shreds instances that
 * both death paths pass to ObjectPool.current.GetObject.
 */
using UnityEngine;
using System.Collections;

public class BiodomeMines : MonoBehaviour 
{
	public bool DoExplode;
	public GameObject shread;
	public GameObject explosion;
	
	public Transform[] spikesInfront;
	public Transform[] spikesBack;
	public GameObject spikeFrontPrefab;
	public GameObject spikeBackPrefab;
	
	/// <summary>
	/// Z angles in degrees for the spawned spikes, matched by index to spikesBack and
	/// spikesInfront, so each spike array may hold at most four transforms.
	/// </summary>
	int[] rotationsBack = new int[]{-45,-125,125,45};
	int[] rotationsFront = new int[]{0,-90,-180,90};
	
	private Animator anim;
	
	void Start ()
	{
		anim = gameObject.GetComponent<Animator> ();
		shread = Instantiate (Resources.Load ("Shreads")) as GameObject;
		shread.name = "Shreads";
		explosion = Instantiate (Resources.Load ("SmallRedExplosion")) as GameObject;
		explosion.name = "SmallRedExplosion";
		
		// Explode is only started when DoExplode is true, so the animator it drives is never the
		// disabled one.
		if(!DoExplode)
			anim.enabled = false;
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
		
		if(col.tag == "activator")
		{
			if(DoExplode)
				StartCoroutine("Explode");
		}
	}

    IEnumerator Explode()
    {
        yield return new WaitForSeconds(1.75f);
        anim.SetLayerWeight(1, 1);
        anim.Play("MineToBlow");
        MineExplosion();
    }
	
	public void MineExplosion()
	{
        GameObject expl = ObjectPool.current.GetObject(explosion);
        expl.transform.position = gameObject.transform.position;
        expl.SetActive(true);

        for (int i = 0; i < spikesBack.Length; i++)
        {
            GameObject newSpikeBack = ObjectPool.current.GetObject(spikeBackPrefab);
            newSpikeBack.transform.position = spikesBack[i].position;
            // Example: i = 1 turns the spike at the second back anchor to -125 degrees around z,
            // keeping its current x and y angles.
            newSpikeBack.transform.eulerAngles = new Vector3(
                newSpikeBack.transform.rotation.eulerAngles.x,
                newSpikeBack.transform.rotation.eulerAngles.y,
                rotationsBack[i]);
            newSpikeBack.SetActive(true);
        }

        for (int i = 0; i < spikesInfront.Length; i++)
        {
            GameObject newSpikeFront = ObjectPool.current.GetObject(spikeFrontPrefab);
            newSpikeFront.transform.position = spikesInfront[i].position;
            newSpikeFront.transform.eulerAngles = new Vector3(
                newSpikeFront.transform.rotation.eulerAngles.x,
                newSpikeFront.transform.rotation.eulerAngles.y,
                rotationsFront[i]);
            newSpikeFront.SetActive(true);
        }

		// Runs in the same frame as the animation is played, so the spikes and explosion appear as
		// the mine is removed.
		Destroy (gameObject);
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
