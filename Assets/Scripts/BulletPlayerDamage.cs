/*
 * Damages the player when a bullet hits, following the same front/back blocking rule as arrows.
 * Damage is DealDamage times Damage, truncated to int: DealDamage 1.5 with the default 5 removes 7
 * health. Hitting the player stops the bullet and its particles, and any collision schedules
 * destruction after DestroyTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletPlayerDamage : MonoBehaviour {

    public float DealDamage;
    private Player playerToShoot;
    public ParticleSystem systemToStopAfterHit;
    // Use this for initialization
    public float Damage = 5f;
    public float DestroyTime = 5f;
    public float BulletSpeed = 5f;
	void Start () {
        // The player is looked up in Start, so a collision before the first frame would find this
        // field unset.
        playerToShoot = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    // Update is called once per frame
    void Update () {
		
	}

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            if (!playerToShoot.IsBlocking)
            {
                playerToShoot.health -= (int)(DealDamage * Damage);
            }
            // The bullet is stopped and its collider disabled only on player hits. Other
            // collisions leave it moving and able to collide again.
            stopBullet();
        }
        if (collision.gameObject.tag == "PlayerBack")
        {
            if (playerToShoot.IsBlocking)
            {
                playerToShoot.health -= (int)(DealDamage * Damage);
            }
            stopBullet();
        }
        // Each collision starts its own timer, and the earliest timer destroys the object.
        StartCoroutine(DestroyCoroutine());
    }

    private IEnumerator DestroyCoroutine()
    {
        yield return new WaitForSeconds(DestroyTime);
        Destroy(transform.gameObject);
    }

    void stopBullet()
    {

        rigidbody.velocity = new Vector3(0, 0, 0);
        rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        GetComponent<BoxCollider>().enabled = false;
        if (systemToStopAfterHit != null)
        {
            // Passing true also stops child particle systems.
            systemToStopAfterHit.Stop(true);
        }
    }

}
