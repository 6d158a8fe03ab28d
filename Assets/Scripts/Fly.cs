/*
 * Flies the object from mouse look and keyboard axes each frame, accumulating pitch and yaw before
 * moving.
 */
using System;
using UnityEngine;

[Serializable]
public class Fly : MonoBehaviour {
	public float speed;
	public float hoverDistance;
	public float rotateSpeed;
	public Vector3 rotation;
	public int div;

	public Fly ()
	{
		this.speed = 10f;
		this.hoverDistance = 5f;
		this.rotateSpeed = 10f;
		this.rotation = Vector3.zero;
		this.div = 2;
	}
	
	public virtual void LateUpdate ()
	{
		// Mouse deltas accumulate; with rotateSpeed 10 and div 2, one unit of Mouse X adds 5
		// degrees of yaw.
		this.rotation.y = this.rotation.y + Input.GetAxis("Mouse X") * this.rotateSpeed / this.div;
		this.rotation.x = this.rotation.x - Input.GetAxis("Mouse Y") * this.rotateSpeed / this.div;
		this.transform.eulerAngles = this.rotation;
		// Translate is local-space, so movement follows the rotation just set.
		this.transform.Translate(Input.GetAxis("Horizontal") * Time.deltaTime * this.speed, 0f, Input.GetAxis("Vertical") * Time.deltaTime * this.speed);
	}
	
	public virtual void Main ()
	{
	}
}
