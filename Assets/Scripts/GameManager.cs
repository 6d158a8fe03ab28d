using UnityEngine;
using System.Collections;
using System.Linq;

public class GameManager : MonoBehaviour
{
    // Startowe Statystyki
    public int strength;
    public int accuracy;
    public int health;
    public int speed;
    public int magic;

    // Punkty 
    int points = 0;


    // Us³uga koñca poziomu
    ParticleSystem endLevelEffect;

    Player playerScript;
    PlayerHealthBar healthBarScript;

    int enemiesCount;


    public GameObject levelCompletedGUI;
    LevelCompleted levelCompleted;

    public GameObject endLevelEffectObject;
    public GameObject player;
    public GameObject healthBar;

    public int Strength
    {
        get { return strength; }
        // Each stat setter also spends one point, so the Awake assignments drop points to -5
        // before Start sets it to 3.
        set { strength = value; points--; }
    }
    public int Accuracy
    {
        get { return accuracy; }
        set { accuracy = value; points--; }
    }
    public int Health
    {
        get { return health; }
        set { health = value; points--; }
    }
    public int Speed
    {
        get { return speed; }
        set { speed = value; points--; }
    }
    public int Magic
    {
        get { return magic; }
        set { magic = value; points--; }
    }

    public int Points
    {
        get
        {
            return points;
        }
        set
        {
            points = value;
        }
    }

    // Poziom gry
    public int LevelCount;

    // Liczba zabitych
    public int EnemiesKilled;

    public bool isGameOver;

    public bool CanAddPoints()
    {
        // Returns false when one point is left, because the call that spends it ends the
        // enhancement screen.
        if (Points == 1)
        {
            ImprovingEnemiesEnd();
            return false;
        }
        return true;
    }

    public void EnemyDied()
    {
        /* Odejmowanie ilości przeciwników o 1 */
        enemiesCount--;
        EnemiesKilled++;

        /* Sprawdza czy ilość przeciwników wynosi 0 */
        if (enemiesCount == 0)
        {
            /* Wygrana */
            LevelWon();
        }
    }
    // Use this for initialization
    void Awake()
    {
        /* Odpalany podczas startu gry */
        Strength = 1;
        Accuracy = 1;
        Health = 1;
        Speed = 1;
        Magic = 1;

        LevelCount = 1;

        EnemiesKilled = 0;

        isGameOver = false;
    }

    // Use this for initialization
    void Start()
    {
        /* Po załadowaniu gry  */
        /* Ilość punktów do rozdania: 3 */
        Points = 3;
        
        endLevelEffect = endLevelEffectObject.GetComponent<ParticleSystem>();

        /* Skrypt gracza */
        playerScript = player.GetComponent<Player>();


        // Enemy

        /* Znajduje wszystkie obiekty z tagiem Enemy i zlicza je */
        enemiesCount = GameObject.FindGameObjectsWithTag("Enemy").Count();

        /* Health Bar Player */
        healthBarScript = healthBar.GetComponent<PlayerHealthBar>();

        /* Level Completed*/
        levelCompleted = levelCompletedGUI.GetComponent<LevelCompleted>();

    }

    // Update is called once per frame
    void Update()
    {


    }
    private void LevelWon()
    {
        LevelCount++;
        endLevelEffect.Play();

        StartCoroutine(WaitForEndLevelEffect());
    }

    private void ImprovingEnemiesEnd()
    {
        levelCompletedGUI.SetActive(false);
        healthBarScript.ShowPrepareScreen();
    }

    public void GameOver()
    {
        isGameOver = true;
        healthBarScript.ShowGameOver();
    }
    public void GameOverAfter()
    {
        /* Skrypt potwierdzaj¹cy to czy gracz accpetuje prze³adowanie po swojej przegranie */

        Application.LoadLevel("MainScene 1");
        // Reset after the load call, so the flag is cleared for the next scene.
        isGameOver = false;
    }


    public void PrepareScreenDismissed()
    {
        /* Metoda wywo³ywana przez CanvasScript gdy gracz ju¿ skoñczy ogl¹daæ */
        healthBarScript.HidePrepareScreen();
        RunSpawners();

        // Must follow RunSpawners so the newly instantiated enemies are counted.
        enemiesCount = GameObject.FindGameObjectsWithTag("Enemy").Count();
        Points = 3;
        levelCompleted.UpdateGUI();
    }
    public void GameOverDismissed()
    {
        /* Metoda wywo³ywana przez CanvasScript gdy gracz ju¿ skoñczy ogl¹daæ */
        healthBarScript.HideGameOver();
        GameOverAfter();
    }


    private IEnumerator WaitForEndLevelEffect()
    {
        yield return new WaitForSeconds(3);
        levelCompletedGUI.SetActive(true);

        // Odnawia zdrowie gracza po ko³cu poziomu
        playerScript.health = Player.BaseHealth;
    }

    private void RunSpawners()
    {
        GameObject[] Spawners = GameObject.FindGameObjectsWithTag("Spawner");

        foreach (GameObject spawner in Spawners)
        {
            EnemySpawner enemySpawner = spawner.GetComponent<EnemySpawner>();

            enemySpawner.Spawn();
        }
    }
}
