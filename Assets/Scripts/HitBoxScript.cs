/*
 * Raises OnInHitbox with true on trigger enter and false on exit, passing the other collider's
 * object. This happens only when that object's tag equals GameObjectTag.
 */
using UnityEngine;

public class HitBoxScript : MonoBehaviour
{
    public string GameObjectTag;

    public delegate void EnemyInZone(bool enter, GameObject gameObject);

    public event EnemyInZone OnInHitbox;

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider collider)
    {
        if(collider.gameObject.tag == GameObjectTag)
        {
            // The null check avoids invoking an event that has no subscribers.
            if (OnInHitbox != null)
                OnInHitbox.Invoke(true, collider.gameObject);
        }


    }
    void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.tag == GameObjectTag)
        {
            if (OnInHitbox != null)
                OnInHitbox.Invoke(false, collider.gameObject);
        }
    }
}
