using UnityEngine;

public class Resize : MonoBehaviour {

	/// <summary>
	/// Only holds a texture reference; Start and Update do nothing.
	/// </summary>
	public Texture movieTexture;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
