/*
 * Deactivates its object 0.6 s after each enable, leaving it inactive rather than destroyed.
 */
using UnityEngine;
using System.Collections;

public class BusrtDestroy : MonoBehaviour 
{
    void OnEnable()
    {
        StartCoroutine("PoolParticle");
    }

    IEnumerator PoolParticle()
    {
        yield return new WaitForSeconds(.6f);
        gameObject.SetActive(false);
    }
}
