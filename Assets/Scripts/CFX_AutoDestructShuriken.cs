/*
 * Every half second, checks whether the particle system, or any of its children, still has live
 * particles. When none are left it either deactivates the object or destroys it.
 */
using UnityEngine;
using System.Collections;

//Automatically destroys the particle system after a period of inactivity.
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
	public bool OnlyDeactivate;

	void OnEnable()
	{
		// Starting the check on each enable lets a deactivated object be re-enabled and still
		// clean itself up.
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive ()
	{
		ParticleSystem ps = GetComponent<ParticleSystem>();

		while(ps != null)
		{
			yield return new WaitForSeconds(0.5f);
			if(!ps.IsAlive(true))
			{
				if(OnlyDeactivate)
				{
					gameObject.SetActive(false);
				}
				else
					GameObject.Destroy(gameObject);

				// Ends the check after acting once. A deactivated object restarts it through
				// OnEnable.
				break;
			}
		}
	}
}
