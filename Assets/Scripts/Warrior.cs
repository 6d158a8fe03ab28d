/*
 * Runs a melee enemy that walks toward or attacks the player while alive, using base-class flags.
 * Its hitbox event starts or stops a repeating attack coroutine. Death runs once and ends in a
 * timed animation and particle burst before the object is destroyed.
 */
using System.Collections;
using UnityEngine;

public class Warrior : Enemy
{
	private bool playerInDamageZone;
	public HitBoxScript hitBox;
	public Animator animator;

	private void Awake()
	{
		InitializeObject();
	}

	private void OnEnable()
	{
		hitBox.OnInHitbox += PlayerInAttackZone;
		EnableEvents();
	}

	private void OnDisable()
	{
		hitBox.OnInHitbox -= PlayerInAttackZone;
		DisableEvents();
	}

	private void Start()
	{
		SetParameters();
	}

	private void Update()
	{
		if (isDead == false)
		{
			if (followPlayer)
			{
				followAction();
				animator.SetBool("IsWalking", true);
			}
			if (attackPlayer)
			{
				animator.SetBool("IsWalking", false);
				attackAction();
			}
		}
		CheckForDeath();
	}

	protected override void CheckForDeath()
	{
		// Health is truncated before the test, so 0.7 counts as dead. isDead keeps the death
		// sequence from running twice.
		if ((int)HealthCurrent <= 0)
		{
			HealthCurrent = 0;
			if (isDead == false)
			{
				isDead = true;
				DisableEvents();
				attackPlayer = false;
				followPlayer = false;
				gameManager.EnemyDied();
				animator.SetTrigger("Dead");
				StartCoroutine(DeadAnimCoroutine());
			}
		}
	}

	/// <summary>
	/// Destroys the object 3.5 s after death, restarting the particles at 2 s.
	/// </summary>
	private IEnumerator DeadAnimCoroutine()
	{
		yield return new WaitForSeconds(2);
		GhostParticle.Stop();
		GhostParticle.Play(true);
		yield return new WaitForSeconds(1.5f);
		Destroy(gameObject);
	}

	protected override void AttackPlayer()
	{
		base.attackAction();
		animator.SetTrigger("Attack2");
		if (playerInDamageZone)
		{
			var p = player.GetComponent<Player>();
			if (p.IsBlocking == false || ignoreBlocking)
				p.health = p.health - GetStrengthDamage();
		}
	}

	private void PlayerInAttackZone(bool enter, GameObject playerObject)
	{
		// An exit, or an entry by anything not tagged Player, clears the flag and stops the loop.
		// Starting the coroutine by name is what allows StopCoroutine by name.
		if (enter && playerObject.tag == "Player")
		{
			playerInDamageZone = true;
			StartCoroutine("AttackCoroutine");
		}
		else
		{
			playerInDamageZone = false;
			StopCoroutine("AttackCoroutine");
		}
	}

	private IEnumerator AttackCoroutine()
	{
		// The first hit lands 0.5 s after entry, then one every 1.5 s while CanAttackPlayer holds.
		yield return new WaitForSeconds(0.5f);
		while (CanAttackPlayer())
		{
			AttackPlayer();
			yield return new WaitForSeconds(1.5f);
		}
	}
}
