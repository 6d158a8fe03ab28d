/*
 * Builds every scene from code and loads one. Start clears the Engine, registers five builder
 * methods, and passes the requested scene to Load; the order of registration gives each scene its
 * build index. Load queues the scene through Application.LoadLevel and calls Engine.Flush. Flush
 * destroys the old root objects and runs the builder while Engine.loading is set, so Awake and
 * OnEnable wait until Flush enables the new active roots. The builders compose objects through
 * Make and small helpers that each add one configured component. MainScene wires the player, the
 * interface screens, the inactive prefab templates, the spawners and the first enemies to each
 * other, so an object must exist before a button or field can refer to it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The start: builds in code the scenes that the editor held, in build order (0 "Menu",
/// 1 "MainScene 1", 2 "VideoTest", 3 "MyVideoTest", 4 "Demo"), and loads one of them.
/// </summary>
public static class Scenes
{
    public static void Start(string scene)
    {
        // Reset empties the scene list along with the objects, so it has to come before the
        // AddScene calls; the order of those calls is what makes "Menu" index 0 and "Demo" index
        // 4.
        Engine.Reset();
        Engine.AddScene("Menu", Menu);
        Engine.AddScene("MainScene 1", MainScene);
        // Both video scenes share one builder, each lambda fixing the component type it adds.
        Engine.AddScene("VideoTest", () => VideoScene<CVideoTest>());
        Engine.AddScene("MyVideoTest", () => VideoScene<CMyVideoTest>());
        Engine.AddScene("Demo", Demo);
        Load(scene);
    }

    // A scene by name or build index, loaded at once.
    public static void Load(string scene)
    {
        // Text that parses as an integer is taken as a build index, so "1" loads "MainScene 1";
        // any other text is looked up by name, and an unknown name only logs an error and loads
        // nothing.
        int index;
        if (int.TryParse(scene, out index))
            Application.LoadLevel(index);
        else
            Application.LoadLevel(scene);
        // Application.LoadLevel only records the pending level; Flush performs it now, so when
        // Load returns the new scene's objects exist and their Awake and OnEnable have run.
        Engine.Flush();
    }

    /// <summary>
    /// With a null parent the object is a root, which Flush enables after the builder and destroys
    /// at the next load; the parent is set before localPosition so the position counts from the
    /// parent.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 localPosition, string tag = "Untagged")
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        return go;
    }

    static T Make<T>(string name, Transform parent, Vector3 localPosition) where T : Component
    {
        return Make(name, parent, localPosition).AddComponent<T>();
    }

    /// <summary>
    /// The engine treats every collider as a sphere: radius is the contact distance, and isTrigger
    /// selects OnTrigger messages over OnCollisionEnter.
    /// </summary>
    static SphereCollider Sphere(GameObject go, float radius, bool isTrigger)
    {
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.isTrigger = isTrigger;
        return sphere;
    }

    /// <summary>
    /// Nothing plays until Play is called; with loop false the system counts as playing only for
    /// duration seconds after that.
    /// </summary>
    static ParticleSystem Particles(GameObject go, bool loop, float duration)
    {
        ParticleSystem ps = go.AddComponent<ParticleSystem>();
        ps.loop = loop;
        ps.duration = duration;
        return ps;
    }

    /// <summary>
    /// The listener is bound to an existing instance, so the object that handles a click must be
    /// built before its button; active false hides the button together with its children.
    /// </summary>
    static Button MakeButton(string name, Transform parent, UnityAction action, bool active = true)
    {
        Button button = Make<Button>(name, parent, Vector3.zero);
        button.onClick.AddListener(action);
        button.gameObject.SetActive(active);
        return button;
    }

    /// <summary>
    /// A 1x1 texture that carries only a name, which is what its ToString shows, e.g. "marker 1x1".
    /// </summary>
    static Texture2D Blank(string name)
    {
        Texture2D texture = new Texture2D(1, 1);
        texture.name = name;
        return texture;
    }

    static void Menu()
    {
        // The Menu component is made first because the three buttons bind to its methods.
        Menu menu = Make<Menu>("Menu", null, Vector3.zero);
        MakeButton("Start", null, menu.StartButtonAction);
        MakeButton("Settings", null, menu.SettingsButtonAction);
        MakeButton("Exit", null, menu.ExitButtonAction);
    }

    static void MainScene()
    {
        // Tagged MainCamera so Camera.main finds it; 20 up and 14 back with 20/14 close to tan 55
        // degrees, so the tilted view centres on the origin.
        GameObject camera = Make("Main Camera", null, new Vector3(0, 20, -14), "MainCamera");
        camera.AddComponent<Camera>();
        camera.transform.rotation = Quaternion.Euler(55, 0, 0);

        // Made before the player and the screens because their buttons and fields refer to it.
        GameManager gameManager = Make("GameManager", null, Vector3.zero, "GameManager").AddComponent<GameManager>();
        gameManager.endLevelEffectObject = Particles(Make("EndLevelEffect", null, Vector3.zero), false, 2).gameObject;

        // Player
        GameObject playerObject = Make("Player", null, new Vector3(0, 1.5f, 0), "Player");
        Player player = playerObject.AddComponent<Player>();
        player.CenterPoint = Make("CenterPoint", playerObject.transform, Vector3.zero).transform;
        GameObject mesh = Make("Mesh", playerObject.transform, Vector3.zero);
        player.playerMesh = mesh;
        player.playerAnimation = mesh.AddComponent<Animator>();
        // Animator.Evaluate takes the first row whose bool parameters, after the state name, are
        // all true: isDefense with isWalking gives RunWithShield, isDefense alone gives Defense,
        // neither gives the default Idle; with the rows swapped, Defense would win while walking
        // too.
        player.playerAnimation.runtimeAnimatorController.states = new string[][] {
            new string[] { "Base Layer.RunWithShield", "isDefense", "isWalking" },
            new string[] { "Base Layer.Defense", "isDefense" } };
        player.playerAxe = Make("Axe", mesh.transform, new Vector3(0.5f, 0, 0.3f));
        player.playerShield = Make("Shield", mesh.transform, new Vector3(-0.5f, 0, 0.3f));
        player.hitbox = Make<HitBoxScript>("HitBox", mesh.transform, new Vector3(0, 0, 1));
        player.hitbox.GameObjectTag = "Enemy";
        // A trigger sphere of radius 1 centred one unit ahead of the mesh, so it reaches from the
        // body to two units in front.
        Sphere(player.hitbox.gameObject, 1f, true);
        player.Pointing = Make("Pointing", mesh.transform, new Vector3(0, 0, 1)).transform;
        GameObject back = Make("Back", mesh.transform, new Vector3(0, 0, -0.7f), "PlayerBack");
        // Not a trigger: with another plain collider it raises OnCollisionEnter only when either
        // side has a Rigidbody, as the arrows and magic bolts do.
        Sphere(back, 0.5f, false);
        back.AddComponent<BackScript>();
        player.MovementJoystick = Make<CNJoystick>("Joystick", null, Vector3.zero);
        player.targetThrowMarker = Make<Renderer>("ThrowMarker", null, Vector3.zero).gameObject;
        player.menuSkin = new GUISkin();
        player.axeActiveButtonTexture = Blank("axeActive");
        player.axeUnActiveButtonTexture = Blank("axeUnActive");
        player.shieldActiveButtonTexture = Blank("shieldActive");
        player.shieldUnActiveButtonTexture = Blank("shieldUnActive");
        player.markerTexture = Blank("marker");
        player.pickupObjectTexture = Blank("pickupObject");
        player.throwObjectTexture = Blank("throwObject");
        player.putObjectTexture = Blank("putObject");
        gameManager.player = playerObject;

        // Player's health bar, the prepare and game over screens and the in-game menu
        PlayerHealthBar healthBar = Make<PlayerHealthBar>("Canvas", null, Vector3.zero);
        Transform canvas = healthBar.transform;
        healthBar.player = playerObject;
        healthBar.healthFill = Make("HealthFill", canvas, Vector3.zero);
        // Both screens start hidden; a click on either calls the GameManager handler bound here.
        healthBar.prepareScreen = MakeButton("PrepareScreen", canvas, gameManager.PrepareScreenDismissed, false);
        healthBar.gameOverScreen = MakeButton("GameOverScreen", canvas, gameManager.GameOverDismissed, false);
        Transform gameOver = healthBar.gameOverScreen.transform;
        // The three result texts sit under the game over screen, so they are shown and hidden with
        // it.
        healthBar.lvlText = Make<Text>("LevelText", gameOver, Vector3.zero);
        healthBar.killsText = Make<Text>("KillsText", gameOver, Vector3.zero);
        healthBar.timeText = Make<Text>("TimeText", gameOver, Vector3.zero);
        healthBar.menuScreen = Make<Image>("MenuScreen", canvas, Vector3.zero);
        Transform menu = healthBar.menuScreen.transform;
        MakeButton("Resume", menu, healthBar.ResumeGame);
        MakeButton("NewGame", menu, healthBar.StartNewGame);
        MakeButton("Controls", menu, healthBar.Controls);
        MakeButton("Exit", menu, healthBar.ExitGame);
        // The menu is hidden only after its buttons are added; while it is inactive they are not
        // active in the hierarchy, so the host's click command cannot reach them.
        healthBar.menuScreen.gameObject.SetActive(false);
        healthBar.controls = Make<Image>("ControlsScreen", canvas, Vector3.zero);
        MakeButton("Back", healthBar.controls.transform, healthBar.BackFromControlls);
        healthBar.controls.gameObject.SetActive(false);
        // The one button left visible on the canvas, calling ShowMenu.
        MakeButton("Menu", canvas, healthBar.ShowMenu);
        gameManager.healthBar = healthBar.gameObject;

        // Level completed screen: one Button a stat
        LevelCompleted levelCompleted = Make<LevelCompleted>("LevelCompleted", null, Vector3.zero);
        Transform screen = levelCompleted.transform;
        levelCompleted.gameManager = gameManager;
        levelCompleted.pointsText = Make<Text>("PointsText", screen, Vector3.zero);
        levelCompleted.strengthText = Make<Text>("StrengthText", screen, Vector3.zero);
        levelCompleted.accuracyText = Make<Text>("AccuracyText", screen, Vector3.zero);
        levelCompleted.healthText = Make<Text>("HealthText", screen, Vector3.zero);
        levelCompleted.speedText = Make<Text>("SpeedText", screen, Vector3.zero);
        levelCompleted.magicText = Make<Text>("MagicText", screen, Vector3.zero);
        MakeButton("AddStrength", screen, levelCompleted.AddStrength);
        MakeButton("AddAccuracy", screen, levelCompleted.AddAccuracy);
        MakeButton("AddHealth", screen, levelCompleted.AddHealth);
        MakeButton("AddSpeed", screen, levelCompleted.AddSpeed);
        MakeButton("AddMagic", screen, levelCompleted.AddMagic);
        // Deactivated while the scene is still loading, so Flush skips it and
        // LevelCompleted.OnEnable, which fills all six texts through UpdateGUI, first runs when
        // the screen is shown; the texts must be assigned above before that.
        levelCompleted.gameObject.SetActive(false);
        gameManager.levelCompletedGUI = levelCompleted.gameObject;

        Make<FPSDisplayScript>("FPS", null, Vector3.zero).textStyle = new GUIStyle();

        // Stones
        Stone("Stone1", new Vector3(4, 1.5f, 0));
        Stone("Stone2", new Vector3(-6, 1.5f, -4));

        // Prefabs, kept inactive, and the spawners that clone them
        Transform prefabs = Make("Prefabs", null, Vector3.zero).transform;
        // The templates are children of an inactive root, so the engine never updates them or
        // tests them for contacts; Engine.Clone marks each copy active, so spawned enemies do run.
        prefabs.gameObject.SetActive(false);
        GameObject arrow = Make("Arrow", prefabs, Vector3.zero);
        arrow.AddComponent<Rigidbody>();
        // The Rigidbody lets the arrow's contact with a plain collider raise OnCollisionEnter; the
        // capsule counts as a sphere of radius 0.1.
        arrow.AddComponent<CapsuleCollider>().radius = 0.1f;
        arrow.AddComponent<Arrow>();
        GameObject magic = Magic("Magic", prefabs);
        GameObject magic2 = Magic("Magic2", prefabs);
        GameObject warrior = Warrior("Warrior", prefabs, Vector3.zero, false);
        // An enemy template's reference to the arrow or magic template points outside its own
        // hierarchy, so a copy made by Engine.Clone keeps pointing at the shared template.
        GameObject archer = Archer("Archer", prefabs, Vector3.zero, arrow);
        GameObject schaman = Schaman("Schaman", prefabs, Vector3.zero, magic, magic2);
        // HobGoblin goes through the warrior builder with the stronger stat set.
        GameObject hobGoblin = Warrior("HobGoblin", prefabs, Vector3.zero, true);
        // Both spawners, at x 10 and x -10 with z -10, clone the same four templates.
        Spawner("Spawner1", new Vector3(10, 0, -10), warrior, archer, schaman, hobGoblin);
        Spawner("Spawner2", new Vector3(-10, 0, -10), warrior, archer, schaman, hobGoblin);

        // First wave
        Warrior("Warrior", null, new Vector3(0, 1.5f, 14), false);
        Archer("Archer", null, new Vector3(-16, 1.5f, 10), arrow);
        Schaman("Schaman", null, new Vector3(16, 1.5f, 10), magic, magic2);
    }

    static void Stone(string name, Vector3 position)
    {
        // Tagged CarryObject; its trigger of radius 1.2 makes overlaps raise OnTrigger messages
        // rather than collisions.
        GameObject stone = Make(name, null, position, "CarryObject");
        Sphere(stone, 1.2f, true);
        stone.AddComponent<ThrowSimulation>();
        Make<NavMeshObstacle>("Obstacle", stone.transform, Vector3.zero);
    }

    static void Spawner(string name, Vector3 position, GameObject warrior, GameObject archer, GameObject schaman, GameObject hobGoblin)
    {
        GameObject go = Make(name, null, position, "Spawner");
        // A trigger sphere of radius 4 around the spawner.
        Sphere(go, 4f, true);
        EnemySpawner spawner = go.AddComponent<EnemySpawner>();
        spawner.Warrior = warrior;
        spawner.Archery = archer;
        spawner.Szchaman = schaman;
        spawner.HobGoblin = hobGoblin;
    }

    static GameObject Magic(string name, Transform parent)
    {
        GameObject magic = Make(name, parent, Vector3.zero);
        magic.AddComponent<Rigidbody>();
        // A 0.3 cube counts in this engine as a sphere of radius 0.15, half its largest side.
        magic.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        BulletPlayerDamage bullet = magic.AddComponent<BulletPlayerDamage>();
        bullet.BulletSpeed = 2f;
        // A looping particle system on the bolt itself, so it plays until stopped.
        bullet.systemToStopAfterHit = Particles(magic, true, 1);
        return magic;
    }

    // The parts every enemy has: collider, agent, zones, health bar, animator and particles.
    static T Enemy<T>(string name, Transform parent, Vector3 position, float detection, float attack) where T : Enemy
    {
        GameObject go = Make(name, parent, position, "Enemy");
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<NavMeshAgent>();
        T enemy = go.AddComponent<T>();
        enemy.DetectionZone = Make<DetectionScript>("DetectionZone", go.transform, Vector3.zero);
        Sphere(enemy.DetectionZone.gameObject, detection, true);
        enemy.AttackZone = Make<DetectionScript>("AttackZone", go.transform, Vector3.zero);
        Sphere(enemy.AttackZone.gameObject, attack, true);
        // The health bar floats 2.2 above the centre, flattened to 1 by 0.15 by 0.05.
        Make<HealthBar>("HealthBar", go.transform, new Vector3(0, 2.2f, 0)).transform.localScale = new Vector3(1, 0.15f, 0.05f);
        enemy.DeadBloodParticle = Particles(Make("DeadBlood", go.transform, Vector3.zero), false, 0.5f);
        enemy.GhostParticle = Particles(Make("Ghost", go.transform, Vector3.zero), false, 1.5f);
        // StrengthBase is left to each builder.
        enemy.HealthBase = 20;
        enemy.HealthScalling = 8;
        enemy.StrengthScalling = 1;
        enemy.SpeedBase = 2.5f;
        enemy.SpeedBaseScalling = 1;
        enemy.AccuracyBase = 10;
        enemy.AccuracyBaseScalling = 5;
        return enemy;
    }

    static GameObject Warrior(string name, Transform parent, Vector3 position, bool hobGoblin)
    {
        Warrior warrior = Enemy<Warrior>(name, parent, position, 8, 1.5f);
        warrior.animator = warrior.gameObject.AddComponent<Animator>();
        // Plain warrior against HobGoblin: health 30 plus 10 or 60 plus 15 as scaling, strength 8
        // plus 1 or 14 plus 2, speed 3 or 2; both notice within 8 and attack within 1.5.
        warrior.HealthBase = hobGoblin ? 60 : 30;
        warrior.HealthScalling = hobGoblin ? 15 : 10;
        warrior.StrengthBase = hobGoblin ? 14 : 8;
        warrior.StrengthScalling = hobGoblin ? 2 : 1;
        warrior.SpeedBase = hobGoblin ? 2 : 3;
        warrior.hitBox = Make<HitBoxScript>("HitBox", warrior.transform, new Vector3(0, 0, 1));
        warrior.hitBox.tag = "EnemyHitBox";
        warrior.hitBox.GameObjectTag = "Player";
        Sphere(warrior.hitBox.gameObject, 0.8f, true);
        return warrior.gameObject;
    }

    static GameObject Archer(string name, Transform parent, Vector3 position, GameObject arrow)
    {
        // Archers and shamans notice within 14 and attack within 10, and keep the default health
        // 20 and speed 2.5.
        Archer archer = Enemy<Archer>(name, parent, position, 14, 10);
        archer.animator = archer.gameObject.AddComponent<Animator>();
        archer.StrengthBase = 4;
        archer.arrow = arrow;
        archer.ArrowSpeed = 2;
        // Arrows start one unit ahead of the archer.
        archer.arrowSpawnPoint = Make("SpawnPoint", archer.transform, new Vector3(0, 0, 1)).transform;
        return archer.gameObject;
    }

    static GameObject Schaman(string name, Transform parent, Vector3 position, GameObject magic, GameObject magic2)
    {
        Schaman schaman = Enemy<Schaman>(name, parent, position, 14, 10);
        schaman.animator = schaman.gameObject.AddComponent<Animator>();
        schaman.StrengthBase = 2;
        schaman.MagicBase = 4;
        schaman.MagicBaseScalling = 1;
        schaman.magic = magic;
        schaman.magic2 = magic2;
        schaman.magicSpawnPoint = Make("SpawnPoint", schaman.transform, new Vector3(0, 0, 1)).transform;
        return schaman.gameObject;
    }

    static void VideoScene<T>() where T : Component
    {
        // Camera 10 units back from the video object at the origin.
        Make("Main Camera", null, new Vector3(0, 0, -10), "MainCamera").AddComponent<Camera>();
        GameObject video = Make("Video", null, Vector3.zero);
        video.AddComponent<Renderer>();
        video.AddComponent<T>();
    }

    static void Demo()
    {
        // A locked help component at the centre, whose transform the camera circles.
        CFX_InspectorHelp help = Make<CFX_InspectorHelp>("Center", null, Vector3.zero);
        help.Locked = true;
        help.Title = "Demo";
        help.HelpText = "The effects turn and move; the camera circles the center.";
        GameObject camera = Make("Main Camera", null, new Vector3(0, 5, -10), "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CFX_Demo_RotateCamera>().rotationCenter = help.transform;
        Make<Fly>("Fly", null, new Vector3(0, 2, -5));

        GameObject effect = Make("Effect", null, new Vector3(0, 1, 0));
        ParticleSystem effectParticles = Particles(effect, false, 3);
        Particles(Make("Sparks", effect.transform, Vector3.zero), false, 2);
        Particles(Make("Smoke", effect.transform, Vector3.zero), false, 2);
        effect.AddComponent<CFX_AutoDestructShuriken>();
        effect.AddComponent<CFX_ShurikenThreadFix>();
        effect.AddComponent<CFX2_AutoRotate>();
        effect.AddComponent<CFX_Demo_RandomDir>();
        effect.AddComponent<CFX_Demo_Translate>().speed = 2;
        // Play(true) starts the effect with its Sparks and Smoke children; with loop false they
        // count as playing for 3, 2 and 2 seconds.
        effectParticles.Play(true);

        GameObject group = Make("Group", null, new Vector3(3, 1, 0));
        group.AddComponent<CFX_AutodestructWhenNoChildren>();
        GameObject shortEffect = Make("ShortEffect", group.transform, Vector3.zero);
        // Play with no argument includes children; this one has none and plays for 1 second.
        Particles(shortEffect, false, 1).Play();
        shortEffect.AddComponent<CFX_AutoDestructShuriken>();
    }
}
