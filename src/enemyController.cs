/*
 * Chases the player on a NavMesh, attacks at close range and dies when its life runs out.
 * Player-gun particle hits lower life, and Update handles death, pursuit and starting an attack.
 * The Attack coroutine uses isAttacking to keep one attack running at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class enemyController : MonoBehaviour
{
    public float life;
    public ParticleSystem damageParticle;
    public NavMeshAgent navMesh;
    public GameObject player;
    bool isAttacking;
    public float Range;
    public float attackRange;
    public GameObject deathParticles;
    public ParticleSystem attackParticle;
    public AudioClip stab;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<playerMovement>().gameObject;
        navMesh = GetComponent<NavMeshAgent>();
    }

    private void OnParticleCollision(GameObject other)
    {
        if (other.tag == "playerGun")
        {
            GetDamage();
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (life <= 0)
        {
            Instantiate(deathParticles, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
        // Outside Range no new destination is set, so the agent keeps heading to the last one.
        if (Vector3.Distance(player.transform.position, transform.position) < Range && isAttacking == false)
        {
            navMesh.SetDestination(player.transform.position);
        }
        if (Vector3.Distance(player.transform.position, transform.position) < attackRange && isAttacking == false)
        {
            // Attack sets isAttacking before its first yield, so no second attack starts next
            // frame; if the player is dead it exits at once and is started again each frame.
            StartCoroutine("Attack");
        }
    }

    public void GetDamage()
    {
        life--;
        damageParticle.Emit(1);
    }

    IEnumerator Attack()
    {
        print("attacking?");
        if(player.GetComponent<playerStats>().isalive)
        {
            isAttacking = true;
            yield return new WaitForSeconds(0.5f);
            GetComponent<AudioSource>().PlayOneShot(stab);
            attackParticle.gameObject.transform.LookAt(player.transform.position);
            attackParticle.Emit(1);
            // Distance is checked again after the half-second windup, so stepping out of
            // attackRange avoids the hit.
            if (Vector3.Distance(player.transform.position, transform.position) < attackRange)
            {
                player.GetComponent<playerStats>().getDamage();
            }
            yield return new WaitForSeconds(0.5f);
            isAttacking = false;
        }
    }
}
