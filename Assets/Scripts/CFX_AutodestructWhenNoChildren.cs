using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
	{
		// Runs every frame, so an object that starts childless goes on its first Update.
		if(transform.childCount == 0)
			GameObject.Destroy(gameObject);
	}
}
