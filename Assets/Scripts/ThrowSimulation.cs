/*
 * Flies an object along a ballistic arc from its position to a target point and damages enemies it
 * touches on the way. StartSimulation records the target and starts SimulateProjectile, which
 * works out launch speed from distance, firingAngle and gravity, moves the object frame by frame
 * for the flight time, then re-enables the given NavMeshObstacle and hides the marker.
 */
using UnityEngine;
using System.Collections;

public class ThrowSimulation : MonoBehaviour {
 
    public Vector3 Target;
    public float firingAngle = 45.0f;
    public float gravity = 9.8f;
    public Transform Projectile;

    Transform myTransform;
    private bool bIsSimulating;
    void Awake()
    {
    }

    // Use this for initialization
    void Start () { 
    }

    public void StartSimulation(NavMeshObstacle navObstacle, GameObject disableMarker, Vector3 _target)
    {
        Target = _target;
        myTransform = transform;
        Projectile = transform;

        StartCoroutine(SimulateProjectile(navObstacle, disableMarker));
    }

    void OnTriggerEnter(Collider col)
    {
        // Each enemy trigger entered during flight costs that enemy 20 health; before launch and
        // after landing nothing happens.
        if(bIsSimulating && col.tag == "Enemy")
        {
            col.gameObject.GetComponent<Enemy>().HealthCurrent -= 20f;
        }
    }
   
    IEnumerator SimulateProjectile(NavMeshObstacle navObstacle, GameObject disableMarker)
    {
        // Waits one physics step and 0.11 s before launching; damage counts only from then on.
        yield return new WaitForFixedUpdate();
        yield return new WaitForSeconds(0.11f);
        bIsSimulating = true;
        Projectile.position = myTransform.position + new Vector3(0, 0.0f, 0);

        float target_Distance = Vector3.Distance(Projectile.position, Target);

        // Holds the squared launch speed, from range = v² sin 2θ / g; firingAngle must lie
        // strictly between 0 and 90 degrees for a positive result. Example: distance 4, 30° and g
        // 9.8 give v² ≈ 45.3, v ≈ 6.73, Vx ≈ 5.83, Vy ≈ 3.36 and a flight of about 0.69 s.
        float projectile_Velocity = target_Distance / (Mathf.Sin(2 * firingAngle * Mathf.Deg2Rad) / gravity);

        float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(firingAngle * Mathf.Deg2Rad);
        float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(firingAngle * Mathf.Deg2Rad);

        float flightDuration = target_Distance / Vx;

        Projectile.rotation = Quaternion.LookRotation(Target - Projectile.position);

        float elapse_time = 0;

        while (elapse_time < flightDuration)
        {

            // After facing the target, the object moves along its own axes: forward at a constant
            // Vx, and up by Vy less gravity × elapsed time.
            Projectile.Translate(0, (Vy - (gravity * elapse_time)) * Time.deltaTime, Vx * Time.deltaTime);

            elapse_time += Time.deltaTime;

            yield return null;
        }

        //thud!
        bIsSimulating = false;
        navObstacle.enabled = true;
        disableMarker.renderer.active = false;
    }
}
