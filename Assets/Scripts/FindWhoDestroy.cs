using UnityEngine;

/// <summary>
/// An empty component with no behaviour.
/// </summary>
public class FindWhoDestroy : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
	    
	}

    void Update()
    {
    }

    void OnDestroy()
    {
    }
}
