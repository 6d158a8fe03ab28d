/*
 * Sits on the player's back trigger. It sets ignoreBlocking on an enemy while that enemy's hit box
 * is inside the trigger, and clears it when the hit box leaves.
 */
using UnityEngine;

public class BackScript : MonoBehaviour {
    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "EnemyHitBox")
        {
            // The hit box must be a direct child of the object that carries the Enemy component.
            collider.gameObject.transform.parent.gameObject.GetComponent<Enemy>().ignoreBlocking = true;
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.tag == "EnemyHitBox")
        {
            collider.gameObject.transform.parent.gameObject.GetComponent<Enemy>().ignoreBlocking = false;
        }
    }
}
