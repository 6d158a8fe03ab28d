using UnityEngine;

public class HealthBar : MonoBehaviour
{

    private float baseHealth;
    private float factor;
    private float baseWidth;
    private Enemy parentEnemyScript;

    // Use this for initialization
    void Awake()
    {
        /* Pobiera informacje dotycz¹ce bazy <face potwora */
        Transform parent = gameObject.transform.parent;

        parentEnemyScript = parent.GetComponent<Enemy>();

        // The bar scales against base health, not the scaled hit points, so a stronger enemy's bar
        // can start wider than its original width.
        baseHealth = parentEnemyScript.HealthBase;

        baseWidth = this.transform.localScale.x;
    }

    // Use this for initialization
    void Start()
    {

    }

    void Update()
    {
        float health = parentEnemyScript.HealthCurrent;
        if (health > 0)
        {
            float factor = health / baseHealth;

            /* wyliczanie aktualnego zdrowia <face potwora w stosunku do zdrowia bazowego */
            float healthWidth = baseWidth * factor;

            /* Usawienie wartoœci czerwonego prostok¹ta wskazuj¹cego stan zdrowia */
            this.transform.localScale = new Vector3(healthWidth, this.transform.localScale.y, this.transform.localScale.z);
        }
        else if (health <= 0)
        {
            // Collapses the bar entirely on death instead of leaving a zero-width sliver.
            this.transform.localScale = new Vector3(0f, 0f, 0f);
        }
    }
}
