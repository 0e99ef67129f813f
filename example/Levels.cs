/*
 * Register has to run before Host.Load, which looks levels up by index, so the order of the
 * AddLevel calls gives "Start" index 0 and "Factory" index 1. Every GameObject enters the scene in
 * its constructor, so each prefab built here is passed through Host.Asset, which takes it and its
 * children back out of the scene and, given a path, lists it with Resources. BuildFactory runs on
 * each load of the factory level. It wires scene objects to one another and to those prefabs
 * through fields set right after AddComponent. Make and Circle are the shared helpers for placing,
 * tagging, parenting and adding colliders.
 */
using UnityEngine;
using UnityEngine.UI;

// The engine's part for this game: builds the levels "Start" and "Factory" from the scripts' own components, as the
// Unity scenes did, and registers the assets that the scripts load.
public static class Levels {
  /// <summary>
  /// Each name becomes a clip named with " 1" appended, filed under "Audio/Sounds/"; "shot" gives
  /// the path "Audio/Sounds/shot 1", so Resources.LoadAll("Audio/Sounds") returns all ten clips.
  /// </summary>
  static readonly string[] soundCategories = {
    "siren", "shot", "bite", "dash", "vampiredeath", "vampiredamage", "zombiedamage", "enemydamage", "policemantalk", "workertalk"
  };

  public static void Register(bool keyboard) {
    Host.AddLevel("Start", BuildStart);
    // The lambda captures the keyboard flag, so it picks the player's input component on every
    // later load of the factory, not just the first.
    Host.AddLevel("Factory", () => BuildFactory(keyboard));

    foreach (var category in soundCategories)
      Host.Asset(new AudioClip { name = category + " 1", length = 0.5f }, "Audio/Sounds/" + category + " 1");
    // Once Host.Asset takes the arrow out of the scene, it gets no Start or Update and is found
    // through its path.
    var arrow = new GameObject("arrowToEnemy");
    arrow.AddComponent<SpriteRenderer>();
    Host.Asset(arrow, "arrowToEnemy");
    for (int i = 1; i <= 7; i++) {
      // Each junk object starts in the scene at the origin with tag "junk"; the Asset call below
      // removes it and files it under its own name, junk1 to junk7.
      var junk = Make("junk" + i, 0, 0, "junk");
      junk.AddComponent<Rigidbody2D>();
      junk.AddComponent<Junk>();
      Circle(junk, 0.3f, true);
      Host.Asset(junk, junk.name);
    }
    foreach (var name in new[] { "bloodSplatter01", "bloodSplatter02" }) {
      var splatter = new GameObject(name);
      var blood = splatter.AddComponent<BloodSprite>();
      blood.renderer = splatter.AddComponent<SpriteRenderer>();
      blood.sprites = new[] { new Sprite(), new Sprite(), new Sprite() };
      Host.Asset(splatter, name);
    }
  }

  static void BuildStart() {
    var splash = new GameObject("Splash");
    splash.AddComponent<Animator>().clipLength = 2;
    splash.AddComponent<SplashController>();
    new GameObject("GameStarter").AddComponent<GameStarter>();
  }

  static void BuildFactory(bool keyboard) {
    // Camera.main finds this object by the MainCamera tag; with orthographic size 5 and the 800 x
    // 600 aspect, the view reaches 5 units up and down and 5 × 4/3 ≈ 6.67 to either side.
    var cam = Make("Main Camera", 0, 0, "MainCamera");
    cam.AddComponent<Camera>().orthographicSize = 5;
    cam.AddComponent<CameraShake>();
    var follow = cam.AddComponent<FollowerCamBehavior>();
    // The two corner markers stay in the scene at (-15, 10) and (15, -10), and the follower holds
    // only their transforms.
    follow.upperLeft = Make("UpperLeft", -15, 10).transform;
    follow.lowerRight = Make("LowerRight", 15, -10).transform;

    Make("SoundController").AddComponent<SoundController>();
    var progress = Make("progress").AddComponent<ProgressBar>();
    progress.bar = progress.gameObject.AddComponent<Image>();
    progress.colorProgress = new Gradient { colorKeys = new[] { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.red, 1) } };
    var announcement = Make("AnnouncementCanvas");
    announcement.AddComponent<Announcement>();
    // These three text slots start inactive, so Program.VisibleTexts skips them until one is
    // activated.
    for (int i = 0; i < 3; i++) Make("AnnouncementText", parent: announcement.transform).AddComponent<Text>().gameObject.SetActive(false);
    var canvas = Make("Canvas", 0, 0, "canvas");
    for (int i = 0; i < 3; i++) {
      var panel = Make("Panel", parent: canvas.transform);
      Make("BubbleText", parent: panel.transform).AddComponent<Text>();
      // The panel is turned off after its BubbleText child is added, so the child is inactive in
      // hierarchy as well and gets neither Start nor a place in the printed texts.
      panel.SetActive(false);
    }
    var life = Make("LifeBar");
    life.AddComponent<RectTransform>();
    life.AddComponent<LifeVisualization>();
    var flash = Make("RedFlash");
    flash.AddComponent<Image>().color = new Color(1, 0, 0, 0.5f);
    flash.AddComponent<AttackFeedback>();

    foreach (var x in new[] { -10f, 10f }) {
      var light = Make("Light", x, 8, "Light");
      light.AddComponent<SpriteRenderer>();
      light.AddComponent<Licht>();
      // Make attaches the parent before setting the position, and the setter stores the offset
      // from the parent: a radius made at (-10, 8) under a light at (-10, 8) gets local offset
      // zero and moves with the light.
      Make("LightRadius", x, 8, "Untagged", light.transform).AddComponent<SpriteRenderer>();
    }
    var glow = Make("Glow", 0, 8, "ProgressReactive");
    glow.AddComponent<SpriteRenderer>();
    glow.AddComponent<GlowController>();
    // Four solid circles of radius 4 at x = ±19 and y = ±14; anything overlapping them gets
    // OnCollisionEnter2D rather than trigger messages.
    foreach (var (x, y) in new[] { (-19f, 0f), (19f, 0f), (0f, 14f), (0f, -14f) }) Circle(Make("Wall", x, y, "Geometry"), 4);
    Make("Machine", -8, 6).AddComponent<Machine>();
    var belt = Make("ConveyerBelt", 6, -4);
    belt.AddComponent<ConveyerBelt>();
    Circle(belt, 1.5f, true);

    // Built with new GameObject rather than Make, the bullet keeps the Untagged tag; Host.Asset
    // without a path takes it out of the scene without a Resources entry, and the pool keeps it as
    // its prefab.
    var bullet = new GameObject("Bullet");
    var shot = bullet.AddComponent<scrBullet>();
    shot.bulletSpeed = 8;
    shot.bulletDamage = 1;
    Circle(bullet, 0.1f);
    AddPool(Make("BulletPool"), Host.Asset(bullet), 10);
    var zombies = Make("Zombies");
    // One prefab per level, with health 1 to 3, each with its own pool of 3; all three Pool
    // components sit on the single "Zombies" object, the name that the enemies'
    // Suckable.zombiePoolsName holds.
    for (int level = 1; level <= 3; level++) {
      var zombie = Make("Zombie", 0, 0, "Zombie");
      zombie.AddComponent<Zombie>();
      zombie.AddComponent<Health>().health = level;
      zombie.AddComponent<Speech>();
      Circle(zombie, 0.4f);
      AddPool(zombies, Host.Asset(zombie), 3);
    }
    var policeMen = AddPool(Make("PoliceMen"), Enemy("PoliceMan", true), 5);
    var workers = AddPool(Make("Workers"), Enemy("Worker", false), 5);
    var spawnPoints = Make("SpawnPoints").transform;
    Make("SpawnPoint", -9, -6, "Untagged", spawnPoints);
    Make("SpawnPoint", 9, 6, "Untagged", spawnPoints);

    var game = Make("Game");
    game.AddComponent<Game>();
    var player = Make("Player", 0, 0, "Player", game.transform);
    player.AddComponent<Rigidbody2D>();
    Circle(player, 0.5f);
    player.AddComponent<MotionController>();
    if (keyboard) player.AddComponent<KeyboardInputHandler>();
    else player.AddComponent<InputHandler>();
    player.AddComponent<Vampire>().dashMotionMetrics = new MotionMetrics(9, 40, 15);
    var health = player.AddComponent<Health>();
    health.health = 3;
    // Points the player's Health at the RedFlash object, which carries AttackFeedback.
    health.messageTarget = flash;
    player.AddComponent<Animator>();
    player.AddComponent<ArrowToEnemyScript>();
    Make("arrow", parent: player.transform).AddComponent<SpriteRenderer>();
    Make("BloodParticles", parent: player.transform).AddComponent<ParticleSystem>();
    var attackRadius = Make("AttackRadius", parent: player.transform);
    Circle(attackRadius, 1, true);
    // A trigger circle of radius 1 that moves with the player; its watcher is limited to the Enemy
    // tag, which Enemy() gives to both enemy prefabs.
    attackRadius.AddComponent<CollisionWatcher>().targetTags = new[] { "Enemy" };
    Make("DustDashParticles", parent: player.transform).AddComponent<ParticleSystem>();
    // The follower was created before the player, so its target can be set only at this point.
    follow.target = player.transform;

    var waves = Make("Waves", parent: game.transform);
    // The waves become children of Waves in creation order, each with one announce text, and every
    // part gets the same SpawnPoints parent, whose children sit at (-9, -6) and (9, 6).
    AddWave(waves, "Night shift. Go bite them!", new WavePart { pool = workers, count = 1, spawnPointsParent = spawnPoints },
            new WavePart { pool = policeMen, count = 1, spawnPointsParent = spawnPoints });
    AddWave(waves, "The police are on to you!", new WavePart { pool = policeMen, count = 2, spawnPointsParent = spawnPoints },
            new WavePart { pool = workers, count = 1, timeOffset = 2, spawnPointsParent = spawnPoints });
    AddWave(waves, "Last wave: everybody at once!", new WavePart { pool = policeMen, count = 2, spawnPointsParent = spawnPoints },
            new WavePart { pool = workers, count = 2, spawnPointsParent = spawnPoints });
  }

  /// <summary>
  /// Builds the policeman or worker prefab, which starts Idle and may shoot only when canShoot is
  /// true. The SuckBar and the three watcher circles are children, so the Host.Asset call at the
  /// end takes all five objects out of the scene together.
  /// </summary>
  static GameObject Enemy(string name, bool canShoot) {
    var enemy = Make(name, 0, 0, "Enemy");
    var behavior = enemy.AddComponent<EnemyBehavior>();
    behavior.state = PoliceManState.Idle;
    behavior.canShoot = canShoot;
    enemy.AddComponent<MotionController>();
    var suckable = enemy.AddComponent<Suckable>();
    suckable.zombiePoolsName = "Zombies";
    suckable.barColors = new[] { new Color(1, 1, 0), new Color(1, 0.5f, 0), Color.red };
    var bar = Make("SuckBar", parent: enemy.transform);
    bar.AddComponent<SpriteRenderer>();
    bar.SetActive(false);
    suckable.bar = bar.transform;
    enemy.AddComponent<Speech>();
    enemy.AddComponent<Animator>();
    Circle(enemy, 0.4f);
    // Three trigger circles of radius 3, 5 and 7, each with a watcher that, unlike the player's
    // AttackRadius, sets no targetTags.
    foreach (var (radius, r) in new[] { ("ShootRadius", 3f), ("ChaseRadius", 5f), ("AlertRadius", 7f) }) {
      var watcher = Make(radius, parent: enemy.transform);
      Circle(watcher, r, true);
      watcher.AddComponent<CollisionWatcher>();
    }
    return Host.Asset(enemy);
  }

  /// <summary>
  /// Several calls on one holder give it several Pool components, as the zombie pools show; the
  /// pool is returned so that waves can point at it.
  /// </summary>
  static Pool AddPool(GameObject holder, GameObject prefab, int count) {
    var pool = holder.AddComponent<Pool>();
    pool.prefab = prefab;
    pool.initialCount = count;
    return pool;
  }

  static void AddWave(GameObject waves, string announce, params WavePart[] parts) {
    var wave = Make("Wave", parent: waves.transform).AddComponent<Wave>();
    wave.announceTexts = new[] { announce };
    wave.waveParts = parts;
  }

  /// <summary>
  /// x and y are world coordinates, because the parent is attached first and the position setter
  /// then stores the offset from it; the object is already in the scene through its constructor.
  /// </summary>
  static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", Transform parent = null) {
    var go = new GameObject(name) { tag = tag };
    go.transform.parent = parent;
    go.transform.position = new Vector3(x, y);
    return go;
  }

  static void Circle(GameObject go, float radius, bool trigger = false) {
    var circle = go.AddComponent<CircleCollider2D>();
    circle.radius = radius;
    circle.isTrigger = trigger;
  }
}
