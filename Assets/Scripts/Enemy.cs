using UnityEngine;

/// <summary>
/// Base stats for every enemy type; each scaled getter reads the matching GameManager level point
/// value, so the GameManager must be found before any getter without an argument is called.
/// </summary>
public class Enemy : MonoBehaviour
{
    // Podstawowe statystyki przeciwnika
    #region Podstawowe statystyki

    public float HealthBase;
    public float StrengthBase;
    public float SpeedBase;
    public float MagicBase;
    public float AccuracyBase;
    // Skalowanie
    #region Skalowanie
    public float HealthScalling;
    public float StrengthScalling;
    public float SpeedBaseScalling;
    public float MagicBaseScalling;
    public float AccuracyBaseScalling;
    #endregion
    // Statystyki

    #region Statystyki
    public float HealthCurrent;
    #endregion
    #endregion
    // Detekcja
    #region Detekcja
    public DetectionScript DetectionZone;
    public DetectionScript AttackZone;
    public bool ignoreBlocking = false;

    #endregion
    // Gracz oraz obsługa poruszania się przeciwnika w kierunku gracza
    #region Gracz obserwacja/atak

    protected GameObject player;
    protected NavMeshAgent navMeshAgent;
    protected bool followPlayer = false;
    protected bool attackPlayer = false;

    protected bool isDead = false;
    #endregion
    
    // Variables GameManager
    #region GameManager
    protected GameManager gameManager;
    #endregion

    private float fOrginalHeight;

    /* RunAway is a bool that is changed when the player defeat an enemy and that ennemy
         run away when the player have kill the other enemie in the zone.
      */
    public bool runAway = false;

    public ParticleSystem HitBloodParticle;
    public ParticleSystem DeadBloodParticle;
    public ParticleSystem GhostParticle;

    public int GetStrengthDamage()
    {
        /* Skalowanie działania siły dla przeciwnika */
        return (int) (StrengthBase + 3.0f*StrengthScalling*Mathf.Sqrt(2*gameManager.strength));
    }
    public int GetStrengthDamage(float str)
    {
        /* Skalowanie działania siły dla przeciwnika */
        return (int)(StrengthBase + 3.0f * StrengthScalling * Mathf.Sqrt(2 * str));
    }
    public float GetMagicDamage()
    {
        /* Skalowanie działania mocy (Magia) dla przeciwnika */
        return Mathf.Sqrt(MagicBase + gameManager.magic * 4 * 4 * MagicBaseScalling * MagicBaseScalling) / 2.5f; ;
    }
    public float GetMagicDamage(float mag)
    {
        /* Skalowanie działania mocy (Magia) dla przeciwnika */
        return Mathf.Sqrt(MagicBase + mag * 4.0f * 4.0f * MagicBaseScalling * MagicBaseScalling) / 2.5f; ;
    }

    public float GetSpeed()
    {
        /* Skalowanie działania szybkości dla przeciwnika */
        return SpeedBase + (Mathf.Sqrt(SpeedBaseScalling * (gameManager.speed - 0.99f))) / 5f;
    }
    public float GetSpeed(float spd)
    {
        /* Skalowanie działania szybkości dla przeciwnika */
        return SpeedBase + (Mathf.Sqrt(SpeedBaseScalling * (spd - 0.99f))) / 5f;
    }

    public int GetHitPoints()
    {
        /* Skalowanie działania utrzymania zdrowia dla przeciwnika */
        return (int)(HealthBase + gameManager.health * HealthScalling * 0.75f);
    }

    public float GetAccuracy()
    {
        /* Skalowanie działania przeciwnika */
        float power = (gameManager.accuracy * AccuracyBaseScalling + AccuracyBase) / 30f;
        // Decays toward zero as accuracy grows, starting at 2 when power is 0; power 30 gives
        // about 2 / 2.718 = 0.74.
        return 2 * Mathf.Pow(2.718f, -power);
    }
    public float GetAccuracy(float acc)
    {
        /* Skalowanie działania przeciwnika */
        float power = (acc * AccuracyBaseScalling + AccuracyBase) / 30f;
        return 2 * Mathf.Pow(2.718f, -power);
    }

    public float GetArrowShotDamage()
    {
        /* Skalowanie działania przeciwnika */
        return (int)(StrengthBase + Mathf.Sqrt(gameManager.accuracy + gameManager.strength/4f)* Mathf.Sqrt(gameManager.accuracy));
    }
    public float GetArrowShotDamage(float str, float acc)
    {
        /* Skalowanie działania przeciwnika */
        return (int)(StrengthBase + Mathf.Sqrt(acc + str / 4) * Mathf.Sqrt(acc));
    }

    protected void InitializeObject()
    {
        #region Find Objects

        this.player = GameObject.FindGameObjectWithTag("Player");
        this.navMeshAgent = this.GetComponent<NavMeshAgent>();
        this.gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
        // Remembered so CheckForDeath can pin the enemy back to its spawn height every call.
        this.fOrginalHeight = this.transform.position.y;

        #endregion
    }

    /// <summary>
    /// Must run after InitializeObject, since both lines need the GameManager and the NavMeshAgent.
    /// </summary>
    protected void SetParameters()
    {
            this.HealthCurrent = GetHitPoints();
            this.navMeshAgent.speed = GetSpeed();
    }

    protected void EnableEvents()
    {
        #region On Events

        // Every += here needs a matching -= in DisableEvents, otherwise a dead enemy keeps
        // reacting to zone events.
        this.DetectionZone.OnZoneEnter += this.FollowEnable;
        this.AttackZone.OnZoneEnter += this.StartAttack;

        #endregion
    }

    protected void DisableEvents()
    {
        #region On Events

        this.DetectionZone.OnZoneEnter -= this.FollowEnable;
        this.AttackZone.OnZoneEnter -= this.StartAttack;

        #endregion
    }

    // -----------------------
    // USTAWIA AKCJE PRZECIWNIKA W ZALEŻNOŚCI OD TEGO CZY GRACZ WKROCZY NA POLE ATAKU
    // -----------------------
    protected void StartAttack(bool attack)
    {
        // Entering the attack zone stops following; leaving it resumes following.
        followPlayer = !attack;
        attackPlayer = attack;

        if (attack)
        {
            this.navMeshAgent.Stop();
            Debug.Log("InAttackZone");
        }
        else
        {
            Debug.Log("OutAttackZone");
        }
    }

    // -----------------------
    // USTAWIA AKCJE PRZECIWNIKA W ZALEŻNOŚCI OD TEGO CZY GRACZ WKROCZY NA POLE DETEKCJI
    // -----------------------
    protected void FollowEnable(bool follow)
    {
        // While attacking, the detection zone is ignored so leaving it cannot cancel an attack.
        if (!attackPlayer)
        {
            this.followPlayer = follow;

            if (follow)
            {
                Debug.Log("Follow Player");
            }
            else
            {
                this.navMeshAgent.Stop();
                Debug.Log("Target Lost");
            }
        }
    }
    // -----------------------
    // ZWRACA WARTOŚĆ CZY PRZECIWNIK MOŻE ATAKOWAĆ OD
    // -----------------------
    public bool CanAttackPlayer()
    {
        return attackPlayer;
    }
    public bool IsDead()
    {
        return isDead;
    }

    /// <summary>
    /// Sprawdza czy przeciwnik żyje czy jego życie jest mniejsze równe od 0
    /// </summary>
    protected virtual void CheckForDeath()
    {
        // Runs on every check, not just on death, keeping the enemy from drifting off its starting
        // height.
        this.transform.position = new Vector3(this.transform.position.x, this.fOrginalHeight, this.transform.position.z);
        // Compares the truncated value, so health between 0 and 1 already counts as dead.
        if ((int)this.HealthCurrent <= 0)
        {
            this.HealthCurrent = 0f;

            // The isDead guard makes GameManager.EnemyDied fire once per enemy, keeping the level
            // enemy count correct.
            if (!isDead)
            {
                isDead = true;
                this.DisableEvents();
                this.attackPlayer = false;
                this.followPlayer = false;

                gameManager.EnemyDied();
            }
        }
    }

    /// <summary>
    /// Uciekaj od gracza
    /// </summary>
    public Vector3 GetEscapeVector(Transform player)
    {
        Vector3 playerDirection = player.GetComponent<Player>().CenterPoint.position;
        Vector3 direction = this.transform.position;
        
        // The height is dropped so the escape direction stays on the ground plane; it is not
        // normalized.
        return new Vector3(direction.x - playerDirection.x, 0f, direction.z - playerDirection.z);
    }

    protected virtual void AttackPlayer()
    {
        Debug.Log("Attack!");
    }
    protected virtual void followAction()
    {
        ///* Przeciwnik kieruje się w stroną gracza */
        this.navMeshAgent.SetDestination(player.transform.position);
    }
    protected virtual void attackAction()
    {
        this.transform.forward = (player.transform.position - this.transform.position).normalized;
        
        // Keeps only the yaw so the enemy does not tilt when the player is above or below it.
        this.transform.eulerAngles = new Vector3(0,this.transform.eulerAngles.y,0);
    }


    protected bool IsInRadius(Vector3 player, float radius)
    {
        Vector3 enemyPosition = this.transform.position;

        /* Wyszukiwanie odległości */
        float distanceSqr = (enemyPosition.z - player.z) * (enemyPosition.z - player.z) + 
            (enemyPosition.x - player.x) * (enemyPosition.x - player.x);

        /* Kwadrat promienia */
        float radiusSqr = radius * radius;

        if(distanceSqr < radiusSqr)
        {
            return true;
        }
        return false;
    }
    protected Vector3 GetVector(Vector3 start, Vector3 end)
    {
        /* Zwraca wekotr od pozycji gracza do pozycji wroga */
        return new Vector3(end.x - start.x, end.y - start.y, end.z - start.z);
    }

}
