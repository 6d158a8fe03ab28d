/*
 * Shows the player's health as a horizontally scaled fill object and switches the prepare, menu,
 * controls and game-over panels on and off through public methods. Update reads Player.health each
 * frame and scales the fill's x by its ratio to the health recorded in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealthBar : MonoBehaviour
{
    public GameObject player;
    public GameObject healthFill;
    public Button prepareScreen;
    public Image menuScreen;
    public Button gameOverScreen;
    public Text lvlText;
    public Text killsText;
    public Text timeText;
    private Player playerScript;
    private float baseHealth;
    private float baseWidth;
    private float baseX;
    public Image controls;

    private GameManager gameManager;

    void Awake()
    {
        playerScript = player.GetComponent<Player>();
        // Health at Awake is taken as full, so health above that value draws a bar wider than the
        // original.
        baseHealth = playerScript.health;
        baseWidth = healthFill.transform.localScale.x;
        baseX = healthFill.transform.position.x;
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    void Update()
    {
        float health = playerScript.health;

        if (health > 0)
        {
            // Example: 75 of 100 gives 0.75 of the original width; y and z come from this object's
            // scale, not the fill's.
            float fillvalue = health / baseHealth;

            float newWidth = baseWidth * fillvalue;
            healthFill.transform.localScale = new Vector3(newWidth, transform.localScale.y,transform.localScale.z);
        }
        else if (health <= 0)
        {
            // At zero or below, the fill collapses on all axes.
            healthFill.transform.localScale = new Vector3(0,0,0);
        }
    }

    public void ShowPrepareScreen()
    {
        prepareScreen.gameObject.SetActive(true);
    }

    public void HidePrepareScreen()
    {
        prepareScreen.gameObject.SetActive(false);
    }

    public void ShowGameOver()
    {
        gameOverScreen.gameObject.SetActive(true);
        // Seconds since the level loaded, shown without rounding.
        string time = Time.timeSinceLevelLoad.ToString();
        timeText.text = time;
        // Level and kill counts are read from GameManager when the panel opens.
        lvlText.text = gameManager.LevelCount.ToString();
        killsText.text = gameManager.EnemiesKilled.ToString();
    }

    public void HideGameOver()
    {
        gameOverScreen.gameObject.SetActive(false);
    }

    public void ResumeGame()
    {
        menuScreen.gameObject.SetActive(false);
    }
    public void StartNewGame()
    {
        // Reloads the scene by name, which must be listed in the build settings.
        Application.LoadLevel("MainScene 1");
    }

    public void Controls()
    {
        controls.gameObject.SetActive(true);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void ShowMenu()
    {
        menuScreen.gameObject.SetActive(true);
    }

    public void BackFromControlls()
    {
        controls.gameObject.SetActive(false);
    }
}
