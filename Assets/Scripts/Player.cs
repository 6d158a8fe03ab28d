/*
 * Drives the player character: Update reads joystick and keyboard axes, moves a
 * CharacterController relative to the camera, and turns the mesh through a restartable rotation
 * coroutine, while OnGUI draws touch buttons and an off-screen marker for an object tagged Enemy.
 * Attacks pick a random animation and schedule DealDamage coroutines that hit every enemy the
 * hitbox event has put in enemiesInHitbox. Carrying is a small state machine: trigger volumes fill
 * carryObjectsInRange, PickUp attaches the nearest stone, holding the throw input calls DropDown
 * to charge fThrowForce and place the marker, and releasing calls Throw, which hands the stone to
 * ThrowSimulation and returns to the normal state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(CharacterController))]
public class Player : MonoBehaviour
{

    /// <summary>
    /// NORMAL shows the attack, defence and pickup buttons in OnGUI; CARRYING swaps them for the
    /// throw and put-down buttons.
    /// </summary>
    public enum EPlayerState
    {
        PLAYER_STATE_NORMAL,
        PLAYER_STATE_CARRYING
    }

    //Binding
    public bool IsBlocking;
    public CNAbstractController MovementJoystick;
    public HitBoxScript hitbox;
    public Transform CenterPoint;
    public Transform Pointing;
    //private
    private CharacterController _characterController;
    private Transform _mainCameraTransform;
    private Transform _transformCache;
    private Transform _playerTransform;
    private GameObject hitBoxObject;
    private GameManager gameManager;
    /// <summary>
    /// Enemies currently inside the hitbox, kept by EnemyEnterZone from the hitbox event;
    /// DealDamage purges destroyed entries after hits that ask for it.
    /// </summary>
    private List<GameObject> enemiesInHitbox;

    //for normal player
    public const float ROTATE_SPEED = 15;
    public float movementSpeed = 5;
    public float pushBack = 1f;

    /// <summary>
    /// The initializer reads the static BaseHealth, so each new Player starts with whatever
    /// BaseHealth holds when it is created, 100 unless something has changed it.
    /// </summary>
    public int health = BaseHealth;
    public static int BaseHealth = 100;
    public float damage = 3f;

    public GameObject playerMesh;
    public GameObject playerAxe;
    public GameObject playerShield;

    public Animator playerAnimation;

    //GUI
    private GUIStyle buttonStyle;

    public GUISkin menuSkin;

    public Texture2D axeActiveButtonTexture;
    public Texture2D axeUnActiveButtonTexture;
    public Texture2D shieldActiveButtonTexture;
    public Texture2D shieldUnActiveButtonTexture;
    public Texture2D markerTexture;


    public Texture2D pickupObjectTexture;
    public Texture2D throwObjectTexture;
    public Texture2D putObjectTexture;

    //Animation States
    private int atakState = Animator.StringToHash("Base Layer.Attack");
    /// <summary>
    /// Full-path hashes of the Defense and RunWithShield states; Update sets IsBlocking while the
    /// base layer is in either one.
    /// </summary>
    private int defenceState = Animator.StringToHash("Base Layer.Defense");
    private int defenceState2 = Animator.StringToHash("Base Layer.RunWithShield");

    public bool UseKeyBoard = true;

    public EPlayerState ePlayerState;

    /// <summary>
    /// Objects tagged CarryObject whose triggers overlap the player, added by OnTriggerEnter and
    /// removed by OnTriggerExit.
    /// </summary>
    List<GameObject> carryObjectsInRange;
    /// <summary>
    /// The stone being held, or null; Throw and the put-down button clear it.
    /// </summary>
    GameObject currentCarryObject;

    public GameObject targetThrowMarker;
    /// <summary>
    /// Height captured in Awake; Update pins the player to it every frame, so CharacterController
    /// moves never change y.
    /// </summary>
    float fOrginalYPosition;

    /// <summary>
    /// True from the first DropDown until the next Throw; while it is set, Update grows
    /// fThrowForce, the throw distance, from 4 toward 10.
    /// </summary>
    bool bStartThrowing;
    float fThrowForce;

    private void Awake()
    {
        enemiesInHitbox = new List<GameObject>();
        // The throw marker stays hidden until DropDown shows it.
        targetThrowMarker.renderer.active = false;
        fOrginalYPosition = transform.position.y;
        // An object tagged GameManager must exist in the scene when Awake runs.
        gameManager = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable means a disabled player stops
        // collecting enemies and the handler is not added twice when it is re-enabled.
        hitbox.OnInHitbox += EnemyEnterZone;
    }

    void OnDisable()
    {
        hitbox.OnInHitbox -= EnemyEnterZone;
    }

    // Use this for initialization
    void Start()
    {
        // With keyboard play the on-screen joystick is hidden; Update still reads its axes and
        // adds them to the keyboard axes.
        if (UseKeyBoard)
            MovementJoystick.gameObject.SetActive(false);


        //get component
        _characterController = GetComponent<CharacterController>();
        _mainCameraTransform = Camera.main.GetComponent<Transform>();
        _transformCache = GetComponent<Transform>();
        // Rotation is applied to the child named Mesh rather than the root, so the
        // CharacterController itself never turns.
        _playerTransform = _transformCache.FindChild("Mesh");

        buttonStyle = menuSkin.button;
        // Throw distance in units at rest; Throw and the put-down button also reset it to this
        // value.
        fThrowForce = 4f;
        carryObjectsInRange = new List<GameObject>();
        currentCarryObject = null;
    }

    /// <summary>
    /// Moves the stone 5 units per second along forwardVector and 5 per second downward after each
    /// frame; the loop has no exit of its own.
    /// </summary>
    IEnumerator AnimateThrowedStone(GameObject stone, Vector3 forwardVector)
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            stone.transform.position += forwardVector * Time.deltaTime * 5 - new Vector3(0, 1.0f * Time.deltaTime * 5.0f, 0);
        }
    }

    /// <summary>
    /// Lets the 0.65 s pick-up animation play before the stone is parented to the mesh at a fixed
    /// local offset, so during the wait the stone stays where it lay.
    /// </summary>
    IEnumerator StonePickedAnimEnded()
    {
        playerAnimation.SetTrigger("pickedStone");
        yield return new WaitForSeconds(0.65f);
        // Thrown or put down during the wait: there is no stone left to carry.
        if (currentCarryObject == null)
            yield break;
        playerAnimation.SetBool("isStonePicked", true);

        Quaternion orginalRotation = currentCarryObject.transform.rotation;
        currentCarryObject.transform.parent = playerMesh.transform;
        currentCarryObject.transform.localPosition = new Vector3(1.16f, 1.08f, -0.11f);
        currentCarryObject.transform.localRotation = Quaternion.identity;

        // Turns off the navmesh obstacle on the stone's first child, so agents do not treat the
        // carried stone as an obstacle; ThrowSimulation turns it back on when the stone lands.
        currentCarryObject.transform.GetChild(0).GetComponent<NavMeshObstacle>().enabled = false;
    }

    void Attack()
    {
        //normal hit
        int index = 0;
        // Each branch makes a fresh Random.Range draw, so the chances chain: index 1 is 0.6 × 0.25
        // = 15%, index 2 is 0.6 × 0.75 × 0.15 ≈ 6.75%, index 3 is 0.6 × 0.75 × 0.85 × 0.10 ≈ 3.8%,
        // and index 0, the first 40% plus every fall-through, is about 74.4%.
        if (Random.Range(0f, 100f) > 60f)
            index = 0;
        else if (Random.Range(0f, 100f) > 75f)
            index = 1;
        else if (Random.Range(0f, 100f) > 85f)
            index = 2;
        else if (Random.Range(0f, 100f) > 90f)
            index = 3;

        playerAnimation.SetInteger("attackIndex", index);
        playerAnimation.SetTrigger("attackTrigger");
        // Indexes 0 to 2 land one hit after 0.1 s with multipliers 1.0, 1.3 and 1.6; index 3 lands
        // a 1.3 hit at 0.5 s that leaves destroyed entries in the list, then a 2.0 hit at 2 s that
        // purges them.
        if (index < 3)
        {
            StartCoroutine(DealDamage(0.1f, 1f + index * 0.3f));
        }
        else
        {
            StartCoroutine(DealDamage(0.5f, 1.3f, false));
            StartCoroutine(DealDamage(2f, 2f));
        }
    }

    void PickUp()
    {
        // The state switches at once, so OnGUI shows the carrying buttons during the pick-up
        // animation.
        ePlayerState = EPlayerState.PLAYER_STATE_CARRYING;
        //find view in range for picking up
        float fMin = 999;
        for (int i = 0; i < carryObjectsInRange.Count; i++)
        {
            float fDistance = (transform.position - carryObjectsInRange[i].transform.position).magnitude;
            if (fDistance < fMin)
            {
                currentCarryObject = carryObjectsInRange[i];
                fMin = fDistance;
            }
        }

        StartCoroutine(StonePickedAnimEnded());
    }

    void DropDown()
    {
        // Called every frame while the throw input is held, so the marker follows the growing
        // fThrowForce.
        bStartThrowing = true;
        targetThrowMarker.active = true;
        // The marker goes to the ground point below the stone plus fThrowForce along the mesh's
        // forward, then 0.2 further forward and 0.7 to the right; with force 4 it sits 4.2 ahead
        // and 0.7 right of that point.
        targetThrowMarker.transform.position = new Vector3(currentCarryObject.transform.position.x, 0.0f, currentCarryObject.transform.position.z) + playerMesh.transform.forward * fThrowForce;
        targetThrowMarker.transform.position += playerMesh.transform.forward * 0.2f;
        targetThrowMarker.transform.position += playerMesh.transform.right * 0.7f;
    }

    void Throw()
    {
        NavMeshObstacle navObstacle = currentCarryObject.transform.GetChild(0).GetComponent<NavMeshObstacle>();

        playerAnimation.SetBool("isStonePicked", false);
        playerAnimation.SetBool("throwStone", true);
        ePlayerState = EPlayerState.PLAYER_STATE_NORMAL;
        // Unparenting lets the stone stop following the player mesh before ThrowSimulation moves
        // it.
        currentCarryObject.transform.parent = null;

        // The target is fThrowForce ahead of the ground point below the stone, without the
        // marker's 0.2 and 0.7 offsets, and is reached along a 30° arc.
        currentCarryObject.GetComponent<ThrowSimulation>().firingAngle = 30.0f;
        currentCarryObject.GetComponent<ThrowSimulation>().StartSimulation(navObstacle, targetThrowMarker, new Vector3(currentCarryObject.transform.position.x, 0.0f, currentCarryObject.transform.position.z) + playerMesh.transform.forward * fThrowForce);

     
        currentCarryObject = null;

        // Resetting here makes the next charge start again from 4.
        fThrowForce = 4f;
        bStartThrowing = false;
    }

    void ShowMarkerOnScreen(Vector3 vTargetPosition, Texture2D markerTexture)
    {
        // Sizes are scaled from a 1920×1080 layout: 100×100 px at that resolution, 50×50 at
        // 960×540.
        float fWidth = (Screen.width / 1920f) * 100f;
        float fHeight = (Screen.height / 1080f) * 100f;

        Vector3 vTarget = Camera.mainCamera.WorldToScreenPoint(vTargetPosition);
        // WorldToScreenPoint counts y from the bottom and GUI rects count from the top, so y is
        // flipped.
        vTarget.y = Screen.height - vTarget.y;
        // Clamping keeps the whole marker on screen, pinning it to the nearest edge when the
        // target is off screen.
        vTarget.x = Mathf.Clamp(vTarget.x, 0, Screen.width - fWidth);
        vTarget.y = Mathf.Clamp(vTarget.y, 0, Screen.height - fHeight);

        Rect m_Rect = new Rect(50, 50, Screen.width - fWidth - 100, Screen.height - fHeight - 100);

        // The marker is drawn only when the target falls outside the inner area, which keeps the
        // whole marker 50 px in from every edge.
        if (!m_Rect.Contains(vTarget))
        {
            GUI.DrawTexture(new Rect(vTarget.x, vTarget.y, fWidth, fHeight), markerTexture);
        }
    }

    void OnGUI()
    {
        //targetNameDisplay
        GameObject enemyToDisplayName = GameObject.FindGameObjectWithTag("Enemy");

        // One object with the Enemy tag gets a marker; any others get none.
        if (enemyToDisplayName != null)
        {
            ShowMarkerOnScreen(enemyToDisplayName.transform.position, markerTexture);
        }
        else
        {
            Debug.LogError("nullllllllllllllllllllllllllll");
        }

        // OnGUI runs once per GUI event, several times a frame; the Repaint checks below make the
        // release actions run once per frame instead of on every event.
        if (ePlayerState == EPlayerState.PLAYER_STATE_NORMAL)
        {
            //Attack button
            buttonStyle.normal.background = axeUnActiveButtonTexture;
            buttonStyle.active.background = axeActiveButtonTexture;
            buttonStyle.hover.background = axeUnActiveButtonTexture;
            // Buttons exist only for touch play, since Update handles the same actions for the
            // keyboard; their sizes use the same 1920×1080 scaling as the marker.
            if ((!UseKeyBoard) && GUI.Button(new Rect(Screen.width * 0.75f, Screen.height * 0.7f, (Screen.width / 1920f) * 200f, (Screen.height / 1080f) * 200f), string.Empty, buttonStyle))
            {
                Attack();
            }

            //deffence input
            buttonStyle.normal.background = shieldUnActiveButtonTexture;
            buttonStyle.active.background = shieldActiveButtonTexture;
            buttonStyle.hover.background = shieldUnActiveButtonTexture;
            if (!UseKeyBoard)
            {
                // RepeatButton returns true on each event while it is held, so defence stays on;
                // after release, the next Repaint turns isDefense off.
                if (GUI.RepeatButton(new Rect(Screen.width * 0.85f, Screen.height * 0.8f, (Screen.width / 1920f) * 200f, (Screen.height / 1080f) * 200f), string.Empty, buttonStyle))
                {
                    Deffence();
                }
                else if (Event.current.type == EventType.Repaint && playerAnimation.GetBool("isDefense"))
                {
                    playerAnimation.SetBool("isDefense", false);
                }
            }

            buttonStyle.normal.background = pickupObjectTexture;
            buttonStyle.active.background = pickupObjectTexture;
            buttonStyle.hover.background = pickupObjectTexture;
            // The pickup button appears only when a stone is in range and none is held.
            if ((carryObjectsInRange.Count > 0) && (currentCarryObject == null) && GUI.Button(new Rect(Screen.width * 0.85f, Screen.height * 0.6f, (Screen.width / 1920f) * 200f, (Screen.height / 1080f) * 200f), string.Empty, buttonStyle))
            {
                PickUp();
            }
        }
        else if(ePlayerState == EPlayerState.PLAYER_STATE_CARRYING)
        {
            buttonStyle.normal.background = throwObjectTexture;
            buttonStyle.active.background = throwObjectTexture;
            buttonStyle.hover.background = throwObjectTexture;
            if (!UseKeyBoard)
            {
                // Holding charges the throw through DropDown; the first Repaint after release
                // throws, and only if a charge was started.
                if (GUI.RepeatButton(new Rect(Screen.width * 0.75f, Screen.height * 0.7f, (Screen.width / 1920f) * 200f, (Screen.height / 1080f) * 200f), string.Empty, buttonStyle))
                {
                    DropDown();
                }
                else
                {
                    playerAnimation.SetBool("throwStone", false);
                    if (Event.current.type == EventType.Repaint && ((ePlayerState == EPlayerState.PLAYER_STATE_CARRYING) && bStartThrowing))
                    {
                        Throw();
                    }
                }
            }

            //drop stone (place down)
            buttonStyle.normal.background = putObjectTexture;
            buttonStyle.active.background = putObjectTexture;
            buttonStyle.hover.background = putObjectTexture;
            // Put-down reuses the throw path with the current fThrowForce, which is 4 unless a
            // charge is running, so the stone lands about 4 units ahead along the same 30° arc.
            if (!UseKeyBoard && GUI.Button(new Rect(Screen.width * 0.85f, Screen.height * 0.8f, (Screen.width / 1920f) * 200f, (Screen.height / 1080f) * 200f), string.Empty, buttonStyle))
            {
                playerAnimation.SetBool("isStonePicked", false);
                playerAnimation.SetBool("throwStone", true);

                ePlayerState = EPlayerState.PLAYER_STATE_NORMAL;
                currentCarryObject.transform.parent = null;
                currentCarryObject.GetComponent<ThrowSimulation>().firingAngle = 30.0f;
                currentCarryObject.GetComponent<ThrowSimulation>().StartSimulation(currentCarryObject.transform.GetChild(0).GetComponent<NavMeshObstacle>(), targetThrowMarker, new Vector3(currentCarryObject.transform.position.x, 0.0f, currentCarryObject.transform.position.z) + playerMesh.transform.forward * fThrowForce);

              
                currentCarryObject = null;

                fThrowForce = 4f;
                bStartThrowing = false;
            }
        }
    }

    private void Deffence()
    {
        playerAnimation.SetBool("isDefense", true);
    }
    // Update is called once per frame
    void Update()
    {
        // The isGameOver check makes game over fire once while health stays at or below zero.
        if(health <= 0 && !gameManager.isGameOver)
        {
            gameManager.GameOver();
        }

        transform.position = new Vector3(transform.position.x, fOrginalYPosition, transform.position.z);

        if (bStartThrowing)
        {
            // The charge grows by 4 per second up to 10, so a full charge from the reset value of
            // 4 takes 1.5 s.
            fThrowForce += Time.deltaTime * 4.0f;
            if (fThrowForce > 10.0f)
                fThrowForce = 10.0f;
        }

        UpdateAnimationStates();

        Vector3 inputDirection = new Vector3(MovementJoystick.GetAxis("Horizontal"), 0.0f, MovementJoystick.GetAxis("Vertical"));

        Vector3 movementVector = new Vector3(Input.GetAxis("Horizontal"), 0.0f, Input.GetAxis("Vertical"));

        //keyboard controlls
        if (UseKeyBoard)
        {
            //if attack
            if (Input.GetKeyDown(KeyCode.Q))
            {
                Attack();
            }

            //if starts block
            if (Input.GetKeyDown(KeyCode.W))
            {
                Deffence();
            }
            //if stops block
            if (!Input.GetKeyDown(KeyCode.W) && Input.GetKeyUp(KeyCode.W) && playerAnimation.GetBool("isDefense"))
            {
                playerAnimation.SetBool("isDefense", false);
            }

            // Keyboard mirrors the touch buttons: E picks up when a stone is in range and none is
            // held; otherwise, while carrying, pressing E starts the charge, DropDown then runs
            // every frame while bStartThrowing is set, and releasing E throws.
            if (carryObjectsInRange.Count > 0 && currentCarryObject == null)
            {
                if (Input.GetKeyDown(KeyCode.E))
                {
                    PickUp();
                }
            }
            else if (ePlayerState == EPlayerState.PLAYER_STATE_CARRYING)
            {
                buttonStyle.normal.background = throwObjectTexture;
                buttonStyle.active.background = throwObjectTexture;
                buttonStyle.hover.background = throwObjectTexture;

                if (UseKeyBoard)
                {
                    if (Input.GetKeyDown(KeyCode.E) || bStartThrowing)
                    {
                        DropDown();
                    }

                    if (Input.GetKeyUp(KeyCode.E))
                    {
                        playerAnimation.SetBool("throwStone", false);
                        if ((ePlayerState == EPlayerState.PLAYER_STATE_CARRYING) && bStartThrowing)
                        {
                            Throw();
                        }
                    }
                }
            }
        }

        if (inputDirection.magnitude + movementVector.magnitude > 0.0f)
            playerAnimation.SetBool("isWalking", true);
        else
            playerAnimation.SetBool("isWalking", false);

        // IsBlocking follows the animator's current state rather than the isDefense parameter, so
        // it turns true only once the animator has entered one of those states.
        if (playerAnimation.GetCurrentAnimatorStateInfo(0).nameHash == defenceState || playerAnimation.GetCurrentAnimatorStateInfo(0).nameHash == defenceState2)
        {
            IsBlocking = true;
        }
        else
        {
            IsBlocking = false;
        }

        // The joystick and keyboard vectors are added, and CommonMovementMethod normalizes the
        // sum, so using both at once does not move the player faster.
        CommonMovementMethod(inputDirection + movementVector);
    }

    void UpdateAnimationStates()
    {
    }

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "CarryObject")
        {
            carryObjectsInRange.Add(col.gameObject);
        }
    }

    void OnTriggerExit(Collider col)
    {
        // The stone being carried is not removed when it leaves the trigger, so it stays in the
        // list.
        if (col.gameObject.tag == "CarryObject" && col.gameObject != currentCarryObject)
        {
            carryObjectsInRange.Remove(col.gameObject);
        }
    }

    public Vector3 GetPointingVector()
    {
        // Horizontal offset from CenterPoint to Pointing with y dropped, not normalized.
        Vector3 pt = Pointing.position;
        Vector3 ct = CenterPoint.position;
        return new Vector3(pt.x - ct.x, 0, pt.z - ct.z);
    }

    public Vector3 GetPushBackVector(Transform enemy)
    {
        // Horizontal offset from CenterPoint to the enemy; DealDamage normalizes it to push the
        // enemy straight away from the player by pushBack units.
        Vector3 et = enemy.position;
        Vector3 ct = CenterPoint.position;
        return new Vector3(et.x - ct.x, 0, et.z - ct.z);
    }


    private void MoveWithEvent(Vector3 inputMovement)
    {
        // Maps the input's x and y onto the ground plane's x and z.
        Vector3 movement = new Vector3(inputMovement.x, 0, inputMovement.y);

        CommonMovementMethod(movement);
    }

    private void CommonMovementMethod(Vector3 movement)
    {
        // Transforn movement from camera rotation space, dimention-y set to 0
        movement = _mainCameraTransform.TransformDirection(movement);
        movement.y = 0;
        movement.Normalize();

        FaceDirection(movement);
        _characterController.Move(movement * movementSpeed * Time.deltaTime);
    }

    public void FaceDirection(Vector3 direction)
    {
        // Restarting by name keeps only one rotation running; the string form is needed because
        // StopCoroutine by name stops only coroutines started by name.
        StopCoroutine("RotateCoroutine");
        StartCoroutine("RotateCoroutine", direction);
    }

    IEnumerator RotateCoroutine(Vector3 direction)
    {
        if (direction == Vector3.zero)
        {
            yield break;
        }

        // Each frame eases the mesh a ROTATE_SPEED × deltaTime fraction toward the target, about a
        // quarter at 60 fps, and stops once forward and direction differ by a squared length of
        // 0.2 or less, which for a unit direction is within about 26°.
        Quaternion lookRotation = Quaternion.LookRotation(direction);
        do
        {
            _playerTransform.rotation = Quaternion.Lerp(_playerTransform.rotation, lookRotation, Time.deltaTime * ROTATE_SPEED);
            yield return null;

            Vector3 rotationDifference = direction - _playerTransform.forward;
            if (rotationDifference.sqrMagnitude <= 0.2f)
            {
                break;
            }
        } while (true);
    }

    IEnumerator DealDamage(float fWaitForAnimTime, float fDamageMulti, bool bRemoveAll = true)
    {
        // The wait lets the attack animation run before health drops.
        yield return new WaitForSeconds(fWaitForAnimTime);
       
        foreach(GameObject enemy in enemiesInHitbox)
        {
            // Destroyed enemies compare equal to null and are skipped; bRemoveAll then purges them
            // from the list.
            if (enemy != null)
            {
                if (enemy.GetComponent<Enemy>().DeadBloodParticle != null)
                {
                    enemy.GetComponent<Enemy>().DeadBloodParticle.Stop();
                    enemy.GetComponent<Enemy>().DeadBloodParticle.Play();
                }
                // Each enemy loses damage × multiplier, e.g. 3 × 1.3 = 3.9 for attack index 1, and
                // is shoved pushBack units away from CenterPoint.
                enemy.GetComponent<Enemy>().HealthCurrent -= damage * fDamageMulti;
                enemy.transform.position = enemy.transform.position + GetPushBackVector(enemy.transform).normalized * pushBack;
            }
        }
        if (bRemoveAll)
            enemiesInHitbox.RemoveAll((enemy) =>
            {
                return enemy == null;
            });

        Debug.Log("Damage");

    }

    void EnemyEnterZone(bool enter, GameObject enemy)
    {
        // An enemy reported as entering twice is listed twice and takes each hit twice until it is
        // reported as leaving.
        if (enter)
        {
            enemiesInHitbox.Add(enemy);
        }
        else
        {
            enemiesInHitbox.Remove(enemy);
        }
    }
}
