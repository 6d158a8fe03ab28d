/*
 * Controls a ranged enemy that shoots arrows at the player and runs away when the player gets
 * close. A coroutine checks every physics step whether the enemy can attack, waits two seconds,
 * and fires only if the check still holds. Update switches between fleeing and the inherited
 * follow/attack behaviour using two radii, and the runAway flag is shared with the escape
 * coroutines. A flee ends when the player is far enough away, or after five seconds, whichever
 * comes first. Death runs once: it clears the AI flags, notifies the game manager, plays the death
 * sequence, then destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Archer : Enemy {

    public GameObject arrow;
    public Transform arrowSpawnPoint;
    public Animator animator;
    private GameObject[] spawnPoints;
    public float ArrowSpeed = 4;
    /// <summary>
    /// Fleeing starts when the player is within 7 units and ends only beyond 11. At 9 units the
    /// archer keeps doing whatever it was already doing, so it does not flip state every frame near
    /// one boundary.
    /// </summary>
    public float radiusStartEscape = 7;
    public float radiusStopEscape = 11;
    /// <summary>
    /// Set by InteruptEscaping and never cleared in this class, so after the first timed-out flee
    /// the archer never flees again.
    /// </summary>
    private bool lockEscaping = false;
    private void Awake()
    {
        InitializeObject();
    }

    void OnEnable()
    {
        EnableEvents();
    }

    void OnDisable()
    {
        DisableEvents();
    }

    // Use this for initialization
    void Start () {
        StartCoroutine(AttackCoroutine());
        SetParameters();
    }

    IEnumerator AttackCoroutine()
    {
        while(!isDead)
        {
            // Polls once per physics step. While the enemy is dead, out of range or fleeing, the
            // loop never reaches the two-second wait.
            yield return new WaitForFixedUpdate();
            // Range and fleeing are tested before the two-second wait and again after it.
            if (CanAttackPlayer() && !runAway)
            {
                yield return new WaitForSeconds(2f);
                if (CanAttackPlayer() && !runAway)
                    AttackPlayer();
            }
        }
    }
        
    // Update is called once per frame
    void Update ()
    {
        if(!isDead)
        {
            if (IsInRadius(player.transform.position, radiusStartEscape) && !runAway && !lockEscaping)
            {
                // DisableMainAI sets runAway, so this branch cannot fire again until the flee
                // ends.
                DisableMainAI();
                animator.SetBool("Walk", true);
            }
            // Stopping only beyond the larger radius gives the gap between the two radii.
            if (!IsInRadius(player.transform.position, radiusStopEscape) && runAway && !lockEscaping)
            {
                EnableMainAI();
            }

            
            // Follow and attack are skipped entirely while fleeing. Both flags can be true in the
            // same frame, and then the attack branch leaves Walk false.
            if (!runAway)
            {
                if (followPlayer)
                {
                    followAction();
                    animator.SetBool("Walk", true);
                }
                if (attackPlayer)
                {
                    attackAction();
                    animator.SetTrigger("Attack");
                    animator.SetBool("Walk", false);
                }
            }
        }

        CheckForDeath();
     }

    protected override void CheckForDeath()
    {
        // The cast truncates, so a fractional health of 0.7 already counts as dead.
        if ((int)HealthCurrent <= 0)
        {
            HealthCurrent = 0;
            // The isDead guard makes EnemyDied and the death coroutine run only once, even though
            // CheckForDeath is called every frame.
            if (!isDead)
            {
                isDead = true;
                DisableEvents();
                attackPlayer = false;
                followPlayer = false;
                gameManager.EnemyDied();
                StartCoroutine(KillArcherCoroutine());
            }
        }
    }

    /// <summary>
    /// The object is destroyed 4.8 seconds after death: 3.3 s for the death animation, then the
    /// ghost particles restart from the beginning, then 1.5 s more.
    /// </summary>
    IEnumerator KillArcherCoroutine()
    {
        animator.SetTrigger("Dead");       
        yield return new WaitForSeconds(3.3f);
        GhostParticle.Stop();
        GhostParticle.Play();
        yield return new WaitForSeconds(1.5f);
        Destroy(gameObject);
    }

    /// <summary>
    /// Every 2.5 s this picks a point three escape vectors away from the current position, until
    /// the flee ends or the enemy dies.
    /// </summary>
    public IEnumerator SetEscapeDestinantion()
    {
        while(runAway && !isDead)
        {
            Vector3 RunAwayVector = GetEscapeVector(player.transform);
            navMeshAgent.SetDestination(gameObject.transform.position + RunAwayVector * 3);
            yield return new WaitForSeconds(2.5f);
        }
    }

    void DisableMainAI()
    {
       runAway = true;
        // Started by name because EnableMainAI stops it with the string overload of StopCoroutine,
        // which only stops coroutines started by name.
        StartCoroutine("SetEscapeDestinantion");
        StartCoroutine(InteruptEscaping());
    }

    void EnableMainAI()
    {
        runAway = false;
        StopCoroutine("SetEscapeDestinantion");
    }

    public IEnumerator InteruptEscaping()
    {
        // This runs five seconds after a flee starts. It ends that flee even if the player is
        // still close, and it sets the lock.
        yield return new WaitForSeconds(5f);
        EnableMainAI();
        lockEscaping = true;
    }
	
    protected override void AttackPlayer ()
    {
        base.AttackPlayer();
        // Adds a random offset of up to ±accuracy on x and z and drops y to 0, so the arrow aims
        // at a ground-level point near the player.
        Vector3 randomizedVector = RandomizeTarget(player.transform.position, GetAccuracy());
        Vector3 shoot_dir = GetVector(arrowSpawnPoint.position, randomizedVector);
        GameObject Arrow_Projectile = (GameObject)Object.Instantiate(arrow, arrowSpawnPoint.position, Quaternion.identity);

            Vector3 vTargetDir = GetVector(transform.position, randomizedVector);
            // Vector3.Angle is unsigned (0–180). The sign of the cross product's y picks left or
            // right, so the product is a signed yaw. A target along +x gives angle 90 and cross
            // (0,1,0), which is +90.
            float fLookAng = Vector3.Angle(Vector3.forward, (randomizedVector - transform.position));
            Vector3 vCross = Vector3.Cross(Vector3.forward, vTargetDir);
            float nFlip = Mathf.Sign(vCross.y);
            Arrow_Projectile.transform.Rotate(new Vector3(90, fLookAng * nFlip, 0));
        // Only the horizontal part of the direction is used, scaled by ArrowSpeed, so the arrow
        // flies flat.
        Arrow_Projectile.rigidbody.velocity = new Vector3(shoot_dir.x, 0, shoot_dir.z) * ArrowSpeed;
        Arrow_Projectile.GetComponent<Arrow>().ArrowDamage = GetArrowShotDamage();
    }

    private Vector3 RandomizeTarget(Vector3 target, float randomValue)
    {
        return new Vector3(target.x + Random.Range(-randomValue, randomValue), 0, target.z + Random.Range(-randomValue, randomValue));
    }
}
