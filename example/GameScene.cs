/*
 * Builds a whole game scene out of plain game objects and runs it frame by frame through Host.
 * Build clears any earlier scene and creates the managers, the player with its projectile
 * templates and child objects, the Infestor and Overseer, the enemies, food, coins and obstacles.
 * It fills each script's public fields as a scene file would, and the GameScene it returns keeps
 * references to those objects. Main sets the static start flag, starts the player's volleys,
 * changes the mouse button and the mother maggot at fixed frames, steps 1500 frames of 0.02 s and
 * prints a status line every simulated second. Order inside Build matters: the managers come
 * first, so their Awake has set the static instances before anything reads them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: builds the game's scene from the real classes, as the engine would load
/// it, and runs its frames.
/// </summary>
public class GameScene
{
    /// <summary>
    /// References kept so that Main can reach the built objects after Build returns.
    /// </summary>
    public GameManager gameManager;
    public Player player;
    public Tongue tongue;
    public Unicorn unicorn;
    public Teratoma teratoma;
    public Orbit orbit;
    public Magnet magnet;
    public Infestor infestor;
    public Overseer overseer;
    public RainOfFlesh rainOfFlesh;
    public MotherMaggot motherMaggot;
    /// <summary>
    /// Keeps enemies even after they are destroyed; Main counts the ones that now compare equal to
    /// null.
    /// </summary>
    public List<Enemy> enemies = new List<Enemy>();
    public List<Edible> edibles = new List<Edible>();
    public List<Edible> coins = new List<Edible>();
    public GameObject enemyProjectile;

    /// <summary>
    /// The parent is set before the position, so x and y are world coordinates even under a parent.
    /// Activation comes last, so components added later to an inactive object get no Awake until it
    /// is activated.
    /// </summary>
    static GameObject Make(string name, float x, float y, string tag = "Untagged", Transform parent = null, bool active = true)
    {
        GameObject gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.SetParent(parent);
        gameObject.transform.position = new Vector3(x, y, 0f);
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// The size is in the object's own units; the overlap test multiplies it by the transform's
    /// lossy scale.
    /// </summary>
    static BoxCollider2D Box(GameObject gameObject, float width, float height)
    {
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    /// <summary>
    /// Sprites carry only a name and a world size, for example 3 by 0.3 for the tongue, which
    /// SpriteRenderer.bounds scales.
    /// </summary>
    static Sprite Blank(string name, float width = 1f, float height = 1f)
    {
        return new Sprite { name = name, size = new Vector2(width, height) };
    }

    /// <summary>
    /// Every edible gets a 0.5 by 0.5 box so that the trigger pass can find it; callers set the
    /// coin or meat flags afterwards.
    /// </summary>
    static Edible Food(GameObject gameObject, float health, float exp, float gold)
    {
        Edible edible = gameObject.AddComponent<Edible>();
        edible.recoverHealthAmount = health;
        edible.increaseExpAmount = exp;
        edible.dropGold = gold;
        Box(gameObject, 0.5f, 0.5f);
        return edible;
    }

    public static GameScene Build()
    {
        // gameStart is static, so it is reset here; otherwise it would carry over from an earlier
        // run into the new scene.
        Host.Clear();
        GameManager.gameStart = false;
        GameScene scene = new GameScene();

        GameObject managers = Make("GameManager", 0f, 0f);
        // The manager object is active, so each AddComponent below runs that component's Awake at
        // once, and DataManager sets its Instance before SetGoldText reads it.
        GameManager gameManager = scene.gameManager = managers.AddComponent<GameManager>();
        gameManager.healthText = managers.AddComponent<Text>();
        gameManager.goldText = managers.AddComponent<Text>();
        gameManager.expBar = managers.AddComponent<Image>();
        // Starts below maxHealth, so the health text reads "60 / 100".
        gameManager.currentHealth = 60f;
        SoundManager sound = managers.AddComponent<SoundManager>();
        sound.audioSource = managers.AddComponent<AudioSource>();
        sound.playerShootClip = new AudioClip { name = "shoot" };
        sound.laserClip = new AudioClip { name = "laser" };
        sound.enemyAttackedClip = new AudioClip { name = "attacked" };
        sound.tongueClip = new AudioClip { name = "tongue" };
        sound.pickGoldClip = new AudioClip { name = "gold" };
        sound.eatMeatClip = new AudioClip { name = "eat" };
        sound.flipCardClip = new AudioClip { name = "flip" };
        managers.AddComponent<DataManager>();
        ObjectPooler pooler = managers.AddComponent<ObjectPooler>();
        // The pool templates are inactive, so they take part in neither the update pass nor the
        // trigger checks; ObjectPooler clones them on demand.
        pooler.smallMeat = Make("SmallMeat", 0f, 0f, "ObjectPoolEdible", active: false);
        Food(pooler.smallMeat, 5f, 1f, 0f).meat = true;
        pooler.bigMeat = Make("BigMeat", 0f, 0f, "ObjectPoolEdible", active: false);
        Food(pooler.bigMeat, 7f, 1.5f, 0f).meat = true;
        // These three calls need healthText, goldText, expBar and DataManager.Instance, all set
        // above; if they ran earlier, they would hit a null.
        gameManager.SetHealthText();
        gameManager.SetGoldText();
        gameManager.SetExp();

        // The player sits at x = -5, with the enemies to its right and the EndLine at x = 12.
        GameObject playerObject = Make("Player", -5f, 0f);
        Player player = scene.player = playerObject.AddComponent<Player>();
        Box(playerObject, 1.2f, 1.2f);
        // Child objects are made at the player's own position (-5, 0), so their local offset is
        // zero and they move with it.
        player.faceSR = Make("Face", -5f, 0f, parent: playerObject.transform).AddComponent<SpriteRenderer>();
        player.face_idle = player.faceSR.sprite = Blank("face_idle");
        player.face_eat = Blank("face_eat");
        // The projectile templates are inactive, so Scarab and ThirdEye get their scripts now but
        // have no Awake until an active copy is made.
        player.hedgehogProjectile = Make("Hedgehog", 0f, 0f, active: false);
        player.scarabProjectile = Make("Scarab", 0f, 0f, active: false);
        player.scarabProjectile.AddComponent<Scarab>();
        player.thirdEyeProjectile = Make("ThirdEye", 0f, 0f, active: false);
        player.thirdEyeProjectile.AddComponent<ThirdEye>();
        Box(player.thirdEyeProjectile, 0.4f, 0.4f);

        // The tongue's base is inside the player's box; its tip point sits at the sprite's end.
        GameObject tongueObject = Make("Tongue", -5f, 0f, parent: playerObject.transform);
        // Its 3-unit length matches the tip: TonguePoint at x = -2 is 3 units right of the base at
        // x = -5.
        tongueObject.AddComponent<SpriteRenderer>().sprite = Blank("tongue", 3f, 0.3f);
        scene.tongue = tongueObject.AddComponent<Tongue>();
        scene.tongue.tonguePoint = Make("TonguePoint", -2f, 0f, parent: tongueObject.transform).transform;
        // The Unicorn sits 1.5 units ahead of the player and the Teratoma 1.2 units above it; both
        // are children, so they follow the player.
        GameObject unicornObject = Make("Unicorn", -3.5f, 0f, parent: playerObject.transform);
        scene.unicorn = unicornObject.AddComponent<Unicorn>();
        Box(unicornObject, 0.6f, 0.6f);
        GameObject teratomaObject = Make("Teratoma", -5f, 1.2f, parent: playerObject.transform);
        scene.teratoma = teratomaObject.AddComponent<Teratoma>();
        Box(teratomaObject, 0.6f, 0.6f);
        // The Orbit is made inactive and is activated only after center is set, so any Awake or
        // OnEnable it has runs with center already set.
        GameObject orbitObject = Make("Orbit", -3f, 0f, active: false);
        scene.orbit = orbitObject.AddComponent<Orbit>();
        scene.orbit.center = playerObject.transform;
        orbitObject.SetActive(true);
        // The Magnet is not a child of the player; it is given the player's transform instead.
        scene.magnet = Make("Magnet", -5f, 0f).AddComponent<Magnet>();
        scene.magnet.playerTransform = playerObject.transform;

        GameObject infestorObject = Make("Infestor", -4f, -1.5f);
        Infestor infestor = scene.infestor = infestorObject.AddComponent<Infestor>();
        infestor.infestorSpriteR = infestorObject.AddComponent<SpriteRenderer>();
        infestor.infestorSprite = new[] { Blank("infestor_idle"), Blank("infestor_fire") };
        infestor.infestorSpriteR.sprite = infestor.infestorSprite[0];
        infestor.parasite = Make("Parasite", 0f, 0f, active: false);
        infestor.parasite.AddComponent<Parasite>();
        // The bounds keep the Infestor between x -6 and -2 and y -2.4 and 0, below the Overseer's
        // band of 1 to 3.
        infestor.coolTime = 4f;
        (infestor.minX, infestor.maxX, infestor.minY, infestor.maxY) = (-6f, -2f, -2.4f, 0f);

        GameObject overseerObject = Make("Overseer", -4f, 2f);
        Overseer overseer = scene.overseer = overseerObject.AddComponent<Overseer>();
        overseer.overseerSpriteR = overseerObject.AddComponent<SpriteRenderer>();
        overseer.overseerSprite = new[] { Blank("overseer_idle"), Blank("overseer_fire") };
        // The laser is a child at (2, 2), 6 units right of the Overseer. Its 12.34-wide box
        // reaches about 6.17 to each side, so it spans x from about -4.2 to 8.2 at y = 2.
        overseer.laser = Make("Laser", 2f, 2f, parent: overseerObject.transform);
        overseer.laser.AddComponent<SpriteRenderer>().sprite = Blank("laser0");
        overseer.laserBoxcollider = Box(overseer.laser, 12.34f, 0.27f);
        overseer.laserSprite = new[] { Blank("laser0"), Blank("laser1"), Blank("laser2") };
        overseer.coolTime = 4f;
        (overseer.minX, overseer.maxX, overseer.minY, overseer.maxY) = (-6f, -2f, 1f, 3f);

        // Enemies to the right: weak ones first, for the tongue and the homing shots to pick;
        // tough ones after, which hurt the player on contact.
        float[,] enemyPlaces = { { 3f, 0f, 1f }, { 6f, 1.5f, 1f }, { 9f, -2.4f, 1f }, { 4f, -1.6f, 50f }, { 8f, -1.6f, 50f }, { 12f, -1.6f, 50f } };
        // Each row holds x, y and hp. Only rows with hp above 1 get reflectionDamagable; the row
        // (4, -1.6, 50), for example, gives a tough enemy with reflectionDamage 20, while the hp 1
        // rows do not.
        for (int i = 0; i < enemyPlaces.GetLength(0); i++)
        {
            GameObject enemyObject = Make("Enemy", enemyPlaces[i, 0], enemyPlaces[i, 1], "Edible");
            // Enemies are edible as well: each gives 10 health, 10 exp and 5 gold and carries the
            // same Edible tag as the snacks.
            Food(enemyObject, 10f, 10f, 5f);
            Enemy enemy = enemyObject.AddComponent<Enemy>();
            // The shadow is a child half a unit below the enemy, so it follows the enemy's
            // movement and knockback.
            enemy.shadow = Make("Shadow", enemyPlaces[i, 0], enemyPlaces[i, 1] - 0.5f, parent: enemyObject.transform);
            enemy.hp = enemyPlaces[i, 2];
            enemy.reflectionDamagable = enemy.hp > 1f;
            enemy.reflectionDamage = 20f;
            scene.enemies.Add(enemy);
        }
        scene.edibles.Add(Food(Make("Snack", -5f, 2f, "Edible"), 5f, 5f, 1f));
        scene.edibles.Add(Food(Make("Snack", -5f, -2f, "Edible"), 5f, 5f, 1f));
        // Coins carry only gold, 10 each, and the pool tag. The first coin sits exactly on the
        // Teratoma at (-5, 1.2), so their boxes overlap in the first trigger pass.
        scene.coins.Add(Food(Make("Coin", -5f, 1.2f, "ObjectPoolEdible"), 0f, 0f, 10f));
        scene.coins.Add(Food(Make("Coin", -5f, -1.2f, "ObjectPoolEdible"), 0f, 0f, 10f));
        scene.coins.ForEach(coin => coin.coin = true);
        // It starts clear of the player's box: the gap of 2.8 is more than the combined
        // half-heights, 0.6 + 0.15.
        scene.enemyProjectile = Make("EnemyProjectile", -5f, 2.8f, "EnemyProjectile");
        Box(scene.enemyProjectile, 0.3f, 0.3f);
        // The 1 by 20 EndLine box stands at the same x as the last enemy, (12, -1.6), so that
        // enemy overlaps it in the first trigger pass.
        Box(Make("EndLine", 12f, 0f, "EndLine"), 1f, 20f);

        scene.rainOfFlesh = Make("RainOfFlesh", 0f, 0f).AddComponent<RainOfFlesh>();
        // Two start points and two drop points share the x values -3 and -1 and run from y = 6
        // down to y = -3.
        scene.rainOfFlesh.startPos = new[] { Make("Start", -3f, 6f).transform, Make("Start", -1f, 6f).transform };
        scene.rainOfFlesh.dropPos = new[] { Make("Drop", -3f, -3f).transform, Make("Drop", -1f, -3f).transform };

        // The maggot is made inactive; Main activates it at frame 500. Its 3 by 6 box at x = -1
        // covers y from -3 to 3, so it overlaps the four objects below as soon as it becomes
        // active.
        GameObject maggotObject = Make("MotherMaggot", -1f, 0f, active: false);
        scene.motherMaggot = maggotObject.AddComponent<MotherMaggot>();
        scene.motherMaggot.player = player;
        scene.motherMaggot.gameManager = gameManager;
        Box(maggotObject, 3f, 6f);
        // One object per tag, each tagged with its own name, stacked down from y = 2 in steps of
        // 1.3: 2, 0.7, -0.6 and -1.9.
        string[] inTheWay = { "Box", "Hazard", "AirSupport", "EnemyProjectile" };
        for (int i = 0; i < inTheWay.Length; i++)
        {
            Box(Make(inTheWay[i], -1f, 2f - 1.3f * i, inTheWay[i]), 0.5f, 0.5f);
        }
        return scene;
    }

    public static void Main()
    {
        GameScene scene = Build();
        // Start methods run only in the first Host.Step, which comes after this flag is set.
        GameManager.gameStart = true;
        // These calls come before any frame, so any coroutine they start runs to its first yield
        // at once.
        scene.player.StartShootHedgehogProjectile(3);
        scene.player.StartShootScarabProjectile(2);
        scene.player.StartShootThirdEyeProjectile(2f);
        scene.rainOfFlesh.RainOfFleshStart();
        scene.overseer.ChangeLaser(1);
        // Mouse button 0 is held from the start and released at frame 100, two seconds in.
        Host.SetMouseButton(0, true);

        // 30 seconds at 50 frames a second.
        for (int frame = 1; frame <= 1500; frame++)
        {
            if (frame == 100)
            {
                Host.SetMouseButton(0, false);
            }
            if (frame == 500)
            {
                // At 10 s the summon flag is raised and the maggot is activated in the same frame;
                // activation runs its Awake and OnEnable before the next Step.
                scene.gameManager.motherMaggotSummonState = true;
                scene.motherMaggot.gameObject.SetActive(true);
            }
            if (frame == 750)
            {
                // At 15 s the maggot's own DisableObject is called instead of deactivating the
                // object here.
                scene.motherMaggot.DisableObject();
            }
            Host.Step(0.02f);
            // Prints once every 50 frames, that is, once per simulated second; frame 100 prints "
            // 2s". The counts come from FindObjectsOfType, which sees only active objects, so
            // inactive pool copies are not counted.
            if (frame % 50 == 0)
            {
                Console.WriteLine($"{frame / 50,2}s  HP {scene.gameManager.healthText.text}  gold {scene.gameManager.goldText.text}  exp {scene.gameManager.expBar.fillAmount:0.00}  "
                    + $"y {scene.player.transform.position.y:0.0}  enemies {UnityEngine.Object.FindObjectsOfType<Enemy>().Length}  parasites {UnityEngine.Object.FindObjectsOfType<Parasite>().Length}  "
                    + $"scarabs {UnityEngine.Object.FindObjectsOfType<Scarab>().Length}  third eyes {UnityEngine.Object.FindObjectsOfType<ThirdEye>().Length}  boxes {scene.gameManager.getBoxNumber}");
            }
        }
        // An enemy destroyed during the run compares equal to null, so FindAll counts the ones
        // gone; for example, 4 destroyed of 6 built prints "4 of 6".
        Console.WriteLine($"Done: {scene.enemies.FindAll(enemy => enemy == null).Count} of {scene.enemies.Count} enemies gone, {scene.player.sumOfGoldThisRound} gold this round, "
            + $"HP {scene.gameManager.healthText.text}, game over: {scene.gameManager.gameOver}");
    }
}
