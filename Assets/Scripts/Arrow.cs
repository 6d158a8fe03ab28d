/*
 * Applies an arrow's damage to the player and then retires the arrow. A hit on the front counts
 * only when the player is not blocking, and a hit on the back counts only while blocking. Any
 * collision stops the arrow, disables its collider and destroys it half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Arrow : MonoBehaviour {

    public float ArrowDamage;
    private Player playerToShoot;

	// Use this for initialization
	void Awake () {
        // The player is looked up once at spawn, so a "Player"-tagged object with a Player
        // component must already exist.
        playerToShoot = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
	}

    void Start()
    {
        
    }
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Player" && !playerToShoot.IsBlocking)
        {
                // Damage is truncated, so an ArrowDamage of 4.9 removes 4 health.
                playerToShoot.health -= (int)ArrowDamage;
        }
        if (collision.gameObject.tag == "PlayerBack" && playerToShoot.IsBlocking)
        {
                playerToShoot.health -= (int)ArrowDamage;
        }
        stopArrow();
        StartCoroutine(destroyOverTime());
    }

    IEnumerator destroyOverTime()
    {
        yield return new WaitForSeconds(0.5f);
        DestroyObject(gameObject);
    }

    void stopArrow()
    {
        rigidbody.velocity = new Vector3(0, 0, 0);
        rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        GetComponent<CapsuleCollider>().enabled = false;
    }
}
