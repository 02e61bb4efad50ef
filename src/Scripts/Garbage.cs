/*
 * Builds a destructible garbage object that counts player shots only after an activator trigger
 * arms it. Each counted hit lowers enemy.life. When life falls below 1, the sprite is swapped, a
 * pooled donut may be launched and a particle object is shown, and then the object disarms.
 * Whether a donut drops comes from the Medals.onDonutInit event, so that event must fire before
 * the kill for its value to apply.
 */
using UnityEngine;

public class Garbage : MonoBehaviour {

	public Sprite spriteGarbage;
	private SpriteRenderer spriteRend;
	public EnemyProperties enemy;
	/// <summary>
	/// A donut spawns only when this is false, so none drops until the Medals event sets it false.
	/// </summary>
	private bool giveDonut = true;
	/// <summary>
	/// Stays false until an "activator" trigger is entered, and every hit branch requires it. It is
	/// cleared once life runs out, so a destroyed object ignores later hits.
	/// </summary>
	private bool start;

	public GameObject particle;
	public GameObject donut;

	// Use this for initialization
	void Awake () {
		Medals.onDonutInit += HandleonDonutInit;
	}

	void OnDisable()
	{
		Medals.onDonutInit -= HandleonDonutInit;
	}

	void HandleonDonutInit (bool hasDonut)
	{
		giveDonut = hasDonut;
	}

	void Start()
	{
		// Replaces any Inspector-assigned enemy with fresh values each time Start runs; the hit
		// branches read and decrement its life field.
		enemy = new EnemyProperties (0,2,0f,0f,0);
		spriteRend = gameObject.GetComponent<SpriteRenderer> ();
	}
	
	/// <summary>
	/// Every weapon tag follows one pattern: require life above 0 and start, decrement life,
	/// dispose of the shot, and run the destruction steps at 0. For example, with life 2 and start
	/// set, the first bullet leaves 1 and the second leaves 0, which swaps the sprite and clears
	/// start.
	/// </summary>
	void OnTriggerEnter2D (Collider2D col) {
	
		if (col.tag == "bullet") {
			if (enemy.life > 0 && start) {
				enemy.life--;
				col.gameObject.SetActive (false);
				// Shots go back to the shared pool instead of being destroyed, so they can be
				// reused.
				ObjectPool.current.PoolObject (col.gameObject);

				if (enemy.life < 1 ) {
					// The sprite swap, donut and particles all sit inside this null check, so
					// without spriteGarbage only start is cleared.
					if (spriteGarbage != null){
						spriteRend.sprite = spriteGarbage;

						if(donut != null && giveDonut == false){
							GameObject donutInstance = ObjectPool.current.GetObject(donut);
							donutInstance.transform.position = gameObject.transform.position;
							Rigidbody2D donutRB = donutInstance.GetComponent<Rigidbody2D>();
							donutInstance.SetActive(true);
							// A single impulse throws the donut up and to the right from the
							// object's position.
							donutRB.AddForce(new Vector2(3f,4.7f), ForceMode2D.Impulse);
						}

						particle.SetActive(true);
					}
					start = false;
				}
			}
		}
		if (col.tag == "projectile") {
			if (enemy.life > 0 && start) {
				enemy.life--;
				col.gameObject.SetActive(false);
				ObjectPool.current.PoolObject (col.gameObject);

				if (enemy.life < 1) {
					if (spriteGarbage != null) {
						spriteRend.sprite = spriteGarbage;


						if(donut != null && giveDonut == false){
							GameObject donutInstance = ObjectPool.current.GetObject(donut);
							donutInstance.transform.position = gameObject.transform.position;
							Rigidbody2D donutRB = donutInstance.GetComponent<Rigidbody2D>();
							donutInstance.SetActive(true);
							donutRB.AddForce(new Vector2(3f,4.7f), ForceMode2D.Impulse);
						}
						particle.SetActive(true);
					}
					start = false;
				}
			}
		}

		if (col.tag == "lazer") {
			if(enemy.life > 0 && start){
				// Unlike the other shots, the laser is neither deactivated nor pooled here.
				enemy.life--;
				
				
				if (enemy.life < 1) {
					if (spriteGarbage != null){
						spriteRend.sprite = spriteGarbage;


						if(donut != null && giveDonut == false){
							GameObject donutInstance = ObjectPool.current.GetObject(donut);
							donutInstance.transform.position = gameObject.transform.position;
							Rigidbody2D donutRB = donutInstance.GetComponent<Rigidbody2D>();
							donutInstance.SetActive(true);
							donutRB.AddForce(new Vector2(3f,4.7f), ForceMode2D.Impulse);
						}
						particle.SetActive(true);
					}
					start = false;
				}
			}
		}
		
		if (col.tag == "shotGunProj") {
			if (enemy.life > 0 && start) {
				enemy.life--;
				ShotgunProjectile shotScript = col.gameObject.GetComponent<ShotgunProjectile> ();
				// Shotgun shots are not pooled here; their Explode method is called instead.
				shotScript.Explode();

				if (enemy.life < 1) {
					if (spriteGarbage != null) {
						spriteRend.sprite = spriteGarbage;

						if(donut != null && giveDonut == false){
							GameObject donutInstance = ObjectPool.current.GetObject(donut);
							donutInstance.transform.position = gameObject.transform.position;
							Rigidbody2D donutRB = donutInstance.GetComponent<Rigidbody2D>();
							donutInstance.SetActive(true);
							donutRB.AddForce(new Vector2(3f,4.7f), ForceMode2D.Impulse);
						}

						particle.SetActive(true);
					}
					start = false;
				}
			}
		}
		if (col.tag == "lazerProj") {
			if (enemy.life > 0 && start) {
				enemy.life--;
				col.gameObject.SetActive(false);
				ObjectPool.current.PoolObject (col.gameObject);

				if (enemy.life < 1) {
					if (spriteGarbage != null) {
						spriteRend.sprite = spriteGarbage;

						if(donut != null && giveDonut == false){
							GameObject donutInstance = ObjectPool.current.GetObject(donut);
							donutInstance.transform.position = gameObject.transform.position;
							Rigidbody2D donutRB = donutInstance.GetComponent<Rigidbody2D>();
							donutInstance.SetActive(true);
							donutRB.AddForce(new Vector2(3f,4.7f), ForceMode2D.Impulse);
						}
						particle.SetActive(true);
					}
					start = false;
				}
			}
		}
		// Arming is separate from hits, so an activator must be entered before any shot counts.
		if (col.tag == "activator") {
			start = true;
		}
	}
}
