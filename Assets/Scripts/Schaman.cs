/*
 * Ranged enemy built on Enemy that keeps its distance from the player and fires alternating magic
 * projectiles. Update switches between fleeing and Enemy's follow and attack actions using two
 * radii, AttackCoroutine separately paces shots while CanAttackPlayer holds, and CheckForDeath
 * ends both by setting isDead and starting a death sequence that destroys the object.
 */
using UnityEngine;
using System.Collections;

public class Schaman : Enemy
{
    public GameObject magic;
    public GameObject magic2;
    public Transform magicSpawnPoint;
    public Animator animator;

    private int iCurrentMagic;

    public float magicSpeed = 4;

    public float radiusStartEscape = 7;
    public float radiusStopEscape = 11;
    // Use this for initialization
    void Awake()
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

    void Start()
    {
        StartCoroutine(AttackCoroutine());
        SetParameters();
    }

    IEnumerator AttackCoroutine()
    {
        while (!isDead)
        {
            // The coroutine checks once per physics step. The 2 s wait plus 0.75 s of animation
            // sets the pace of firing; death or fleeing during either wait calls the attack off.
            yield return new WaitForFixedUpdate();
            if (CanAttackPlayer())
            {
                yield return new WaitForSeconds(2f);
                if (!CanAttackPlayer())
                    continue;
                animator.SetTrigger("Attack");

                yield return new WaitForSeconds(0.75f);
                if (CanAttackPlayer())
                    AttackPlayer();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isDead)
        {
            // Fleeing starts inside 7 units and stops only beyond 11, so a player between the two
            // radii does not flip the state every frame; events are disabled while fleeing and
            // enabled again when it stops.
            if (IsInRadius(player.transform.position, radiusStartEscape) && !runAway)
            {
                DisableEvents();

                attackPlayer = false;
                followPlayer = false;

                runAway = true;
                // Started and stopped by name so that StopCoroutine can find it.
                StartCoroutine("SetEscapeDestinantion");
            }

            if (!IsInRadius(player.transform.position, radiusStopEscape) && runAway)
            {
                StopCoroutine("SetEscapeDestinantion");
                runAway = false;
                EnableEvents();
            }

            if (!runAway)
            {
                if (followPlayer)
                {
                    followAction();
                }

                if (attackPlayer)
                {
                    attackAction();
                }
            }
        }

        CheckForDeath();
    }

    void AttackPlayer()
    {
        // iCurrentMagic starts at 0, so shots go magic2, magic, magic2 and so on.
        iCurrentMagic++;
        iCurrentMagic = iCurrentMagic % 2;

        GameObject magicOr;

        if (iCurrentMagic == 0)
            magicOr = magic;
        else
            magicOr = magic2;

        attackAction();

        float fMagicDamage = GetMagicDamage();
        // The aim point is shifted by up to ±GetAccuracy() on x and z independently, at ground
        // height.
        Vector3 vRandomTarget = RandomizeTarget(player.transform.position, GetAccuracy());
        Vector3 vPrevision = GetVector(magicSpawnPoint.position, vRandomTarget);
        GameObject magicInstance = (GameObject)Instantiate(magicOr, magicSpawnPoint.position, Quaternion.identity);
        Vector3 vTargetDir = GetVector(transform.position, vRandomTarget);
        // Unsigned angle between world forward and the aim; the 90° x turn applied with it lays
        // the prefab flat.
        float fAngle = Vector3.Angle(Vector3.forward, vRandomTarget - transform.position);
        Vector3 crossVect = Vector3.Cross(Vector3.forward, vTargetDir);
        // Vector3.Angle has no sign, so the y of the cross product with forward sets which way the
        // missile turns about y.
        float sign = Mathf.Sign(crossVect.y);
        magicInstance.GetComponent<BulletPlayerDamage>().DealDamage = fMagicDamage;
        magicInstance.transform.Rotate(new Vector3(90.0f, fAngle * sign, 0.0f));
        // Only the horizontal part of the spawn-to-target vector is used, scaled by the
        // projectile's BulletSpeed.
        magicInstance.rigidbody.velocity = new Vector3(vPrevision.x, 0f, vPrevision.z) * magicInstance.GetComponent<BulletPlayerDamage>().BulletSpeed;
    }

    IEnumerator DeathAnimation()
    {
        // Ghost particles start 2 s into the death animation and the object is destroyed 1.5 s
        // later, 3.5 s after death.
        animator.SetTrigger("Dead");
        yield return new WaitForSeconds(2);
        GhostParticle.Stop();
        GhostParticle.Play(true);

        yield return new WaitForSeconds(1.5f);
        Destroy(this.gameObject);
    }

    public IEnumerator SetEscapeDestinantion()
    {
        while (runAway && !isDead)
        {
            Vector3 RunAwayVector = GetEscapeVector(player.transform);
            
            // Re-aims every 2.5 s at a point three escape vectors from the current position, so
            // the path follows the player's movement.
            navMeshAgent.SetDestination(transform.position + RunAwayVector * 3);

            yield return new WaitForSeconds(2.5f);
        }
    }
    protected override void CheckForDeath()
    {
        // The int cast truncates toward zero, so any health below 1, such as 0.9 or -0.5, counts
        // as dead.
        if ((int)HealthCurrent <= 0)
        {
            HealthCurrent = 0;

            // isDead makes the rest run once, so GameManager counts one death and one death
            // coroutine starts even though Update keeps calling this method.
            if (!isDead)
            {
                isDead = true;
                DisableEvents();
                attackPlayer = false;
                followPlayer = false;
                gameManager.EnemyDied();
                StartCoroutine(DeathAnimation());
            }
        }
    }

    Vector3 RandomizeTarget(Vector3 target, float randomValue)
    {
        return new Vector3(target.x + Random.Range(-randomValue, randomValue), 0f, target.z + Random.Range(-randomValue, randomValue));
    }
}
