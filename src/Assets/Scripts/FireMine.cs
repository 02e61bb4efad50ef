/*
 * Runs a four-flame trap. Start instantiates the Shreads resource, resolves the mode flags, and
 * then either holds flames on or starts a coroutine that cycles them every timeOfSwitch seconds.
 * Each cycle sets an Animator "off" bool, waits a tenth of timeOfSwitch, deactivates the flames
 * and restarts the coroutine by name. Bullets entering the trigger are impacted and pooled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FireMine : MonoBehaviour {
 
	public bool OnOffAll;
	public bool OnOffUpDown;
	public bool OnOffRightLeft;
	
	public bool On_Flame_01;
	public bool On_Flame_02;
	public bool On_Flame_03;
	public bool On_Flame_04;
	
	public bool OnOff_Flame_01;
	public bool OnOff_Flame_02;
	public bool OnOff_Flame_03;
	public bool OnOff_Flame_04;
	
	public GameObject Flame_01;
	public GameObject Flame_02;
	public GameObject Flame_03;
	public GameObject Flame_04;
	
	public Animator FlameAnim_01;
	public Animator FlameAnim_02;
	public Animator FlameAnim_03;
	public Animator FlameAnim_04;
	
	public float timeOfSwitch;
	
	public GameObject shread;
	// Use this for initialization
	void Start () {
	
		shread = Instantiate(Resources.Load("Shreads")) as GameObject;
		shread.name = "Shreads";
		// OnOffAll outranks everything: it clears every other flag, so the steady-on check below
		// cannot fire.
		if(OnOffAll){
			OnOffUpDown = false;
			OnOffRightLeft = false;
	
			On_Flame_01 = false;
			On_Flame_02 = false;
			On_Flame_03 = false;
			On_Flame_04 = false;
	
			OnOff_Flame_01 = false;
			OnOff_Flame_02 = false;
			OnOff_Flame_03 = false;
			OnOff_Flame_04 = false;
		}
		
		// Any steady-on flame cancels all cyclic modes, so a flame is never both held on and
		// toggled.
		if(On_Flame_01 || On_Flame_02 || On_Flame_03 || On_Flame_04){
			OnOffAll = false;
			OnOffUpDown = false;
			OnOffRightLeft = false;
	
			OnOff_Flame_01 = false;
			OnOff_Flame_02 = false;
			OnOff_Flame_03 = false;
			OnOff_Flame_04 = false;
		}
		
		FlameBehaviours();
	}
	
	void FlameBehaviours()
	{
		
		// Group modes are exclusive and picked in priority order: all, upper pair, side pair.
		if(OnOffAll){
			StartCoroutine("AllFlamesOn");
		}else if(OnOffUpDown){
			StartCoroutine("UpperFlames");
		}else if(OnOffRightLeft){
			StartCoroutine("SideFlames");
		}
		
		if(On_Flame_01){
			Flame_01.SetActive(true);
		}if(On_Flame_02){
			Flame_02.SetActive(true);
		}if(On_Flame_03){
			Flame_03.SetActive(true);
		}if(On_Flame_04){
			Flame_04.SetActive(true);
		}else if(OnOff_Flame_01){
			StartCoroutine("SingleFlameOnOff", Flame_01);
		}else if(OnOff_Flame_02){
			StartCoroutine("SingleFlameOnOff", Flame_02);
		}else if(OnOff_Flame_03){
			StartCoroutine("SingleFlameOnOff", Flame_03);
		}else if(OnOff_Flame_04){
			StartCoroutine("SingleFlameOnOff", Flame_04);
		}
		
	}
	
	IEnumerator AllFlamesOn()
	{
		Flame_01.SetActive(true);
		Flame_03.SetActive(true);
		// Both flames were just activated, so this always runs, and 02/04 replaces 01/03 within
		// the same frame.
		if(Flame_01.activeSelf && Flame_03.activeSelf){
			Flame_02.SetActive(true);
			Flame_04.SetActive(true);
			Flame_01.SetActive(false);
			Flame_03.SetActive(false);
		}
		
		yield return new WaitForSeconds(timeOfSwitch);
		
		FlameAnim_02.SetBool("off", true);
		FlameAnim_04.SetBool("off", true);
		
		// Example: timeOfSwitch 2 gives 2 s on and 0.2 s for the off animation before each pair
		// swap, so a full cycle takes 4.4 s.
		float newTime = timeOfSwitch * 0.1f;
		yield return new WaitForSeconds(newTime);
		if(Flame_02.activeSelf && Flame_04.activeSelf){
			Flame_01.SetActive(true);
			Flame_03.SetActive(true);
			Flame_02.SetActive(false);
			Flame_04.SetActive(false);
		}
		
		yield return new WaitForSeconds(timeOfSwitch);
		
		FlameAnim_01.SetBool("off", true);
		FlameAnim_03.SetBool("off", true);
		
		yield return new WaitForSeconds(newTime);
		// Restarts by name rather than looping; this instance then finishes, so only one copy
		// runs.
		StartCoroutine("AllFlamesOn");
	}
	
	IEnumerator SingleFlameOnOff(GameObject go){
		go.SetActive(true);
		
			yield return new WaitForSeconds(timeOfSwitch);
		// Uses the flame's own Animator, while the group modes use the assigned FlameAnim fields.
		Animator anim = go.GetComponent<Animator>();
		anim.SetBool("off", true);
		
		float newTime = timeOfSwitch * 0.1f;
		yield return new WaitForSeconds(newTime);
		
		
		go.SetActive(false);
	
		yield return new WaitForSeconds(timeOfSwitch);
		StartCoroutine("SingleFlameOnOff", go);
	}
	
	IEnumerator UpperFlames(){
		
		Flame_01.SetActive(true);
		Flame_03.SetActive(true);
		
		yield return new WaitForSeconds(timeOfSwitch);
		
		FlameAnim_01.SetBool("off", true);
		FlameAnim_03.SetBool("off", true);
		
		float newTime = timeOfSwitch * 0.1f;
		yield return new WaitForSeconds(newTime);
		Flame_01.SetActive(false);
		Flame_03.SetActive(false);
		
		yield return new WaitForSeconds(timeOfSwitch);
		StartCoroutine("UpperFlames");
	}
	
	IEnumerator SideFlames(){
		Flame_02.SetActive(true);
		Flame_04.SetActive(true);
		
		yield return new WaitForSeconds(timeOfSwitch);
		
		FlameAnim_02.SetBool("off", true);
		FlameAnim_04.SetBool("off", true);
		
		float newTime = timeOfSwitch * 0.1f;
		yield return new WaitForSeconds(newTime);
		Flame_02.SetActive(false);
		Flame_04.SetActive(false);
		
		yield return new WaitForSeconds(timeOfSwitch);
		StartCoroutine("SideFlames");
	}
	
	void OnTriggerEnter2D(Collider2D col)
	{
		// Only the tag is checked; the bullet is deactivated and pooled after its impact.
		if(col.tag == "bullet"){
			Bullet bullet = col.gameObject.GetComponent<Bullet>();
			bullet.Impact(); 
			col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
		}
	}
}
