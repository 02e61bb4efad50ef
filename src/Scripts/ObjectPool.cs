/*
 * Recycles game objects by template name. GetObject returns an inactive pooled object with a
 * matching name, or else a new inactive clone. Callers activate what they get, and when finished
 * they deactivate it and pass it to PoolObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour {

	public static ObjectPool current;

	public List<GameObject> templates = new List<GameObject>();
	List<GameObject> pooled = new List<GameObject>();

	void Awake(){
		current = this;
	}

	public GameObject GetObject(string name){
		for(int i = 0; i < templates.Count; i++){
			if(templates[i].name == name)
				return GetObject(templates[i]);
		}
		// A name that matches no template returns null.
		return null;
	}

	public GameObject GetObject(GameObject template){
		for(int i = 0; i < pooled.Count; i++){
			// The null check skips pooled objects that were destroyed, since a destroyed object
			// compares equal to null.
			if(pooled[i] != null && !pooled[i].activeSelf && pooled[i].name == template.name){
				GameObject obj = pooled[i];
				pooled.RemoveAt(i);
				return obj;
			}
		}
		GameObject newObj = Instantiate(template) as GameObject;
		// The clone takes the template's exact name, because reuse matches pooled objects against
		// the template by name.
		newObj.name = template.name;
		newObj.SetActive(false);
		return newObj;
	}

	public void PoolObject(GameObject obj){
		if(!pooled.Contains(obj))
			pooled.Add(obj);
	}
}
