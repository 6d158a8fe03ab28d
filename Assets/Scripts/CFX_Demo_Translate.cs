/*
 * Start gives the object a random orientation, then Update moves it along its own local axis at
 * speed units per second. The rotation vector masks which angles are randomised: (0,1,0) keeps a
 * random yaw and zeroes the other two.
 */
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
	public bool gravity = false;
	public float speed = 30;
	public Vector3 rotation = Vector3.forward;
	public Vector3 axis = Vector3.forward;

	private Vector3 dir;

	void Start ()
	{
		dir = new Vector3(Random.Range(0f,360f), Random.Range(0f,360f), Random.Range(0f,360f));
		// Scale multiplies component by component, so a 0 in rotation zeroes that angle.
		dir.Scale(rotation);
		transform.localEulerAngles = dir;
	}

	void Update ()
	{
		transform.Translate(axis * speed * Time.deltaTime, Space.Self);
	}
}
