using UnityEngine;

public class FlameBurstStop : MonoBehaviour {
	ParticleSystem pSys;
	float duration;
	// Use this for initialization
	void Start () {
	
		pSys = gameObject.GetComponent<ParticleSystem>();
		duration = pSys.duration;
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!pSys.IsAlive()){
			gameObject.SetActive(false);
		}
	}
}
