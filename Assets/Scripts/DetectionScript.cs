/*
 * Turns a trigger volume into one event: subscribers receive true when a "Player"-tagged collider
 * enters and false when it leaves. Nothing is raised while there are no subscribers.
 */
using UnityEngine;

public class DetectionScript : MonoBehaviour {

	public delegate void MyAction(bool enter);
    
    public event MyAction OnZoneEnter;

    void OnTriggerEnter(Collider other)

    {
        if (other.gameObject.tag == "Player" && OnZoneEnter != null) 
        {
            OnZoneEnter(true);
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player" && OnZoneEnter != null)
        {
            OnZoneEnter(false);
        }
    }
}
