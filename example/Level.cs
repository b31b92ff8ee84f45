/*
 * Builds the whole level in code through one static Build call, which the host makes before the
 * first Engine.Frame. Build resets the stub engine and seeds Random, then creates objects in a
 * fixed order with its helpers. Make creates every object and its optional sprite, Area and
 * Animation add attack colliders and hidden animation children under a parent, Ranged wires a bow
 * attack, and Enemy and Creature place the opponents. One inactive projectile object serves as the
 * prefab for the player's bow, the enemies and the tester turret. The controller, HUD and dialog
 * boxes built here are kept in static fields for the host to read.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Does the Unity editor's part: builds the level's objects and components and sets what the scene
/// would set in the inspector, prefabs kept inactive. The player stands at the origin; an archer east
/// of it with a wall to the archer's north-west, the boss north, three creatures west, the exit
/// (inactive) south.
/// </summary>
public static class Level
{
    /// <summary>
    /// Each Build fills these and the next Build replaces them; Program reads hud and dialogs when
    /// it prints the screen.
    /// </summary>
    public static GameController controller;
    public static GUIController hud;
    public static List<SingleDialog> dialogs;

    /// <summary>The whole level, or with projectileTest the tester turret instead of the enemies.</summary>
    public static void Build(bool projectileTest = false)
    {
        // This must run before any object is made. Every GameObject adds itself to the engine's
        // list in its constructor, and Reset clears that list along with the clocks, input and any
        // recorded scene load.
        Engine.Reset();
        // A fixed seed makes every later Random call give the same sequence on each run, so two
        // runs fed the same commands match.
        Random.InitState(0);
        var mainCamera = Make("Main Camera", null, 0, 0);
        // Camera.main finds the camera by this tag.
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();

        var player = Make("Player", null, 0, 0);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<BoxCollider2D>();
        var controls = player.AddComponent<PlayerControls>();
        controls.MaxHP = 5f;
        controls.onHitSounds = new[] { player.AddComponent<AudioSource>(), player.AddComponent<AudioSource>() };
        controls.spriteCharacterDead = new Sprite { name = "heroDead" };
        var movement = player.AddComponent<PlayerMovement>();
        movement.footstepsSource = Make("Footsteps", player, 0, 0);
        movement.footstepsSource.AddComponent<AudioSource>();
        movement.footstepsSource.SetActive(false);
        // The weapon, shoot point and attack areas all hang off this Body child, so they move and
        // turn with it; PlayerMovement gets its transform and PlayerControls its renderer.
        var body = Make("Body", player, 0, 0, "hero");
        movement.bodyTrans = body.transform;
        controls.mainBodyRenderer = body.GetComponent<SpriteRenderer>();
        // Positions are local to the parent, so the sword sits 0.6 units along the body's local x
        // axis.
        var weapon = Make("Weapon", body, 0.6f, 0, "sword");

        var projectile = Make("Projectile", null, 0, 0, "arrow");
        // It stays inactive so it gets no frame messages and takes part in no collisions; the
        // stub's Instantiate makes each copy active.
        projectile.SetActive(false);
        projectile.layer = 2;
        projectile.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        var flight = projectile.AddComponent<RangedProjectile>();
        flight.lifetime = 3f;
        flight.onHit = new UnityEvent();
        flight.onImpactSound = projectile.AddComponent<AudioSource>();

        var ranged = body.AddComponent<RangedAttack>();
        // A shootX of 1 puts the player's shoot point one unit along the body's local x axis.
        Ranged(ranged, body, 1f, weapon, flight);

        // This is a 1.5 by 1.5 box one unit ahead of the body; its collider stays off until the
        // slash coroutine turns it on.
        var slashArea = Area("SlashArea", body, 1.5f);
        // SlashAttack goes on the same object as the slash collider because the engine sends
        // OnTriggerEnter2D only to behaviours on the collider's own object.
        controls.slash = slashArea.AddComponent<SlashAttack>();
        controls.slash.cooldown = new CooldownTracker { duration = 0.5f };
        controls.slash.slashArea = slashArea.GetComponent<Collider2D>();
        controls.slash.slashAnimation = Animation("SlashAnim", slashArea, "slash");
        controls.slash.staticWeapon = weapon;

        // The deflect box is larger, 2 by 2, at the same spot, and its collider also starts off.
        var deflectArea = Area("DeflectArea", body, 2f);
        controls.deflect = deflectArea.AddComponent<DeflectProjectile>();
        controls.deflect.cooldown = new CooldownTracker { duration = 1f };
        controls.deflect.deflectArea = deflectArea.GetComponent<Collider2D>();
        controls.deflect.deflectAnimation = Animation("DeflectAnim", deflectArea, "deflect");
        controls.deflect.staticWeapon = weapon;
        controls.deflect.deflectSound = deflectArea.AddComponent<AudioSource>();
        controls.deflect.myEotype = EOType.PLAYER;
        controls.ranged = ranged;

        var sceneExit = Make("SceneExit", null, 0, -8, "exit");
        sceneExit.AddComponent<BoxCollider2D>();
        sceneExit.AddComponent<SceneExit>();
        sceneExit.SetActive(false);
        var pauseMenu = Make("PauseMenu", null, 0, 0);
        pauseMenu.SetActive(false);

        var game = Make("GameController", null, 0, 0);
        var dialog = game.AddComponent<DialogController>();
        dialog.dialogPrefabs = new List<DialogController.StringAndSingleDialog>();
        dialogs = new List<SingleDialog>();
        // Each speaker gets one hidden box; the name string in each pair, Guide or Hero, is what
        // ties a speaker to its box.
        foreach (var speaker in new[] { "Guide", "Hero" })
        {
            var box = Make(speaker + "Dialog", null, 0, 0).AddComponent<SingleDialog>();
            // Both texts sit on one object, so only these fields tell them apart:
            // GetComponent<TextMeshProUGUI> would always return the first one.
            box.text = box.gameObject.AddComponent<TextMeshProUGUI>();
            box.name = box.gameObject.AddComponent<TextMeshProUGUI>();
            box.gameObject.SetActive(false);
            dialogs.Add(box);
            dialog.dialogPrefabs.Add(new DialogController.StringAndSingleDialog { name = speaker, gameobject = box });
        }
        // No Awake or Start has run yet. They wait for the first Engine.Frame and run in creation
        // order, so every field set in Build is in place before them.
        controller = game.AddComponent<GameController>();
        controller.playerControls = controls;
        controller.playerMovement = movement;
        controller.dialog = dialog;
        controller.startingDialogFile = "starting.txt";
        controller.harmlessKilledDialogFile = "harmlessKilled.txt";
        controller.playerKilledDialogFile = "playerKilled.txt";
        controller.playerWonDialogFile = "playerWon.txt";
        controller.playerLostDialogFile = "playerLost.txt";
        controller.bossDiedDialogFile = "bossDied.txt";
        controller.onGamePause = new UnityEvent();
        controller.sceneExit = sceneExit;
        controller.pauseMenu = pauseMenu;

        var gui = Make("HUD", null, 0, 0);
        hud = gui.AddComponent<GUIController>();
        hud.harmlessCounter = gui.AddComponent<TextMeshProUGUI>();
        hud.healthBar = gui.AddComponent<Image>();
        // The listener added here is the only link between the manager and the HUD that Build sets
        // up.
        var manager = Make("HarmlessEntityManager", null, 0, 0).AddComponent<HarmlessEntityManager>();
        manager.onValueChanged = new UnityEvent<int, int, int>();
        manager.onValueChanged.AddListener(hud.HarmlessCntChanged);

        // This places three creatures at x -5, with y at -3, 0 and 3.
        for (var i = 0; i < 3; i++)
            Creature("Creature" + (i + 1), -5, 3 * (i - 1));
        // The wall's 1 by 3 collider spans y 1.5 to 4.5 at x 8, four units west of the archer.
        Make("Wall", null, 8, 3, "wall").AddComponent<BoxCollider2D>().size = new Vector2(1, 3);

        // The test keeps the player, creatures and wall but puts a turret at (8, 0) in place of
        // the archer and boss. Its shoot point, at local x -1, is on the side facing the player.
        if (projectileTest)
        {
            var turret = Make("Turret", null, 8, 0, "turret");
            turret.AddComponent<ProjectileTesterAutoattack>().attackRate = 1f;
            Ranged(turret.AddComponent<RangedAttack>(), turret, -1f, Make("TurretBow", turret, -0.5f, 0, "bow"), flight);
            return;
        }
        // The archer at (12, 0) with 2 HP and the boss at (0, 12) with 3 HP share the enemy setup,
        // the archer sprite and the same projectile prefab.
        Enemy("Archer", "Reg", 12, 0, 2f, flight);
        Enemy("Boss", "Boss", 0, 12, 3f, flight);
    }

    /// <summary>
    /// Creates an object under parent, or at the root when parent is null, and sets its position
    /// relative to that parent. Given a sprite name, it adds a SpriteRenderer holding a new Sprite
    /// of that name, which is what the screen printout lists.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x, float y, string sprite = null)
    {
        var made = new GameObject(name);
        made.transform.SetParent(parent?.transform);
        made.transform.localPosition = new Vector3(x, y);
        if (sprite != null)
            made.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
        return made;
    }

    /// <summary>
    /// Returns a child one unit along the body's x axis with a square collider of the given side;
    /// the collider starts disabled.
    /// </summary>
    static GameObject Area(string name, GameObject body, float size)
    {
        var area = Make(name, body, 1f, 0);
        var collider = area.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(size, size);
        collider.enabled = false;
        return area;
    }

    /// <summary>
    /// Makes an inactive child at local x 0.6 showing the given sprite and returns its Animator;
    /// the child shows only once something activates it.
    /// </summary>
    static Animator Animation(string name, GameObject parent, string sprite)
    {
        var animation = Make(name, parent, 0.6f, 0, sprite);
        animation.SetActive(false);
        return animation.AddComponent<Animator>();
    }

    /// <summary>
    /// Gives a ranged attack a 0.5 s cooldown, a shoot point child at shootX on the owner's x axis,
    /// a hidden bowDrawn animation child, the weapon to hide and the projectile prefab. Child names
    /// start with the owner's name.
    /// </summary>
    static void Ranged(RangedAttack ranged, GameObject owner, float shootX, GameObject weapon, RangedProjectile prefab)
    {
        ranged.cd = new CooldownTracker { duration = 0.5f };
        ranged.shootPoint = Make(owner.name + "ShootPoint", owner, shootX, 0).transform;
        ranged.animator = Animation(owner.name + "RangedAnim", owner, "bowDrawn");
        ranged.staticWeapon = weapon;
        ranged.prefab = prefab;
    }

    /// <summary>
    /// Builds a root enemy with a collider, a NavMeshAgent that stops 0.05 units short, an
    /// AIMovement with the given max HP, and a RangedAttackAI. That attack has a 1 s cooldown and
    /// uses the enemy's own transform as its body.
    /// </summary>
    static void Enemy(string name, string field, float x, float y, float maxHp, RangedProjectile prefab)
    {
        var enemy = Make(name, null, x, y, "archer");
        enemy.AddComponent<BoxCollider2D>();
        enemy.AddComponent<NavMeshAgent>().stoppingDistance = 0.05f;
        var ai = enemy.AddComponent<AIMovement>();
        ai.name = field;
        ai.MaxHP = maxHp;
        ai.replacementDead = new Sprite { name = "archerDead" };
        var attack = enemy.AddComponent<RangedAttackAI>();
        attack.cd = new CooldownTracker { duration = 1f };
        attack.body = enemy.transform;
        attack.prefab = prefab;
    }

    /// <summary>
    /// A creature has no sprite of its own. Three children at its spot hold the healthy, damaged
    /// and dead sprites, and only the healthy one starts active, so one sprite is listed per
    /// creature.
    /// </summary>
    static void Creature(string name, float x, float y)
    {
        var creature = Make(name, null, x, y);
        var harmless = creature.AddComponent<HarmlessEntity>();
        harmless.MaxHealth = 3f;
        harmless.roamRadius = 1f;
        harmless.agent = creature.AddComponent<NavMeshAgent>();
        harmless.agent.speed = 1f;
        harmless.coll = creature.AddComponent<BoxCollider2D>();
        // Its sound is started at build time, before any frame runs.
        creature.AddComponent<AudioSource>().Play();
        harmless.healthy = Make(name + "Healthy", creature, 0, 0, "creature");
        harmless.damaged = Make(name + "Damaged", creature, 0, 0, "creatureHurt");
        harmless.dead = Make(name + "Dead", creature, 0, 0, "creatureDead");
        harmless.damaged.SetActive(false);
        harmless.dead.SetActive(false);
    }
}
