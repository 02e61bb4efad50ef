/*
 * A boss that ignores damage until an activator trigger sets start, then loses one life per weapon
 * hit with a 0.1 s flash on Animator layer 1. When life drops below 1, Update reports its points
 * through onScore, detaches it, plays sounds, untags it, and spawns a pooled explosion and glass
 * shreds at instPosition before playing BossDead. OnFadeIn raises onBossDeath and plays the fade
 * sound; it is public and is not called within this class.
 */
using System;
using UnityEngine;
using System.Collections;

public class Boss : MonoBehaviour
{
    public GameObject shread;
    private Animator anim;
    public EnemyProperties enemy;
    bool start;
    bool dead;
    public GameObject explosion;
    public GameObject instPosition;

    public delegate void OnScore(int score);
    /// <summary>
    /// Static events, so any listener receives the score and death notice from whichever Boss
    /// raises them.
    /// </summary>
    public static event OnScore onScore;

    public delegate void OnBossDeath();
    public static event OnBossDeath onBossDeath;

    // Use this for initialization
    void Start()
    {
        anim = gameObject.GetComponent<Animator>();
        enemy = new EnemyProperties(0, 2, 0, 0, 100);
        shread = Instantiate(Resources.Load("GlassShreads")) as GameObject;
        shread.name = "GlassShreads";
    }

    void Update()
    {
        if (enemy.life < 1 && !dead)
        {
            // The score is reported before the death effects, and the dead flag limits it to one
            // report.
            onScore(enemy.points);
            int randomChoice = UnityEngine.Random.Range(0, 2);
            DifferentDeath(randomChoice);
            // Once detached, the dying boss no longer follows its former parent's movement.
            this.gameObject.transform.parent = null;
            SoundManage.PlayExplosion();
            // Clearing the tag means tag checks elsewhere stop matching this object.
            this.gameObject.tag = "Untagged";
            dead = true;
        }
    }
    
    public void OnFadeIn()
    {
        onBossDeath();
        SoundManager.PlaySFX("FadeToWhite");
    }
    
    void DifferentDeath(int option)
    {
        GameObject expl = ObjectPool.current.GetObject(explosion);
        expl.transform.position = instPosition.transform.position;
        expl.transform.rotation = instPosition.transform.rotation;
        expl.SetActive(true);

        GameObject sh = ObjectPool.current.GetObject(shread);
        sh.transform.position = instPosition.transform.position;
        sh.transform.rotation = instPosition.transform.rotation;
        sh.SetActive(true);

        SoundManager.PlaySFX("Boss_DeathSound");
        anim.Play("BossDead");
    }
    
    void OnTriggerEnter2D(Collider2D col)
    {
        // Unlike the bomber, a projectile costs only one life here, and every hit before start is
        // ignored.
        if (col.tag == "bullet" && enemy.life > 0 && start)
        {
            enemy.life--;
            anim.SetLayerWeight(1, 1);
            StartCoroutine("HitReset");
            Bullet bullet = col.gameObject.GetComponent<Bullet>();
            bullet.Impact();
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
        }
        if (col.tag == "projectile" && enemy.life > 0 && start)
        {
            enemy.life--;
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
            anim.SetLayerWeight(1, 1);
            StartCoroutine("HitReset");
        }
        if (col.tag == "lazer" && enemy.life > 0 && start)
        {
            enemy.life--;
            anim.SetLayerWeight(1, 1);
            StartCoroutine("HitReset");
        }
        if (col.tag == "shotGunProj" && enemy.life > 0 && start)
        {
            enemy.life--;
            anim.SetLayerWeight(1, 1);
            ShotgunProjectile proj = col.gameObject.GetComponent<ShotgunProjectile>();
            proj.Explode();
            StartCoroutine("HitReset");
        }
        if (col.tag == "lazerProj" && enemy.life > 0 && start)
        {
            enemy.life--;
            anim.SetLayerWeight(1, 1);
            StartCoroutine("HitReset");
            col.gameObject.SetActive(false);
            ObjectPool.current.PoolObject(col.gameObject);
        }
        // Touching an object tagged activator arms the boss, and start is never cleared again in
        // this class.
        if (col.tag == "activator")
        {
            start = true;
        }
    }

    IEnumerator HitReset()
    {
        yield return new WaitForSeconds(.1f);
        anim.SetLayerWeight(1, 0);
    }
}
