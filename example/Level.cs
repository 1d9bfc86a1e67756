/*
 * Builds a fresh copy of the level in the stub engine. The constructor clears Engine's static
 * scene, then creates each object, which joins Engine.objects as soon as it is made, and fills in
 * the scripts' public fields. Wait then runs that shared scene in frames of 0.02 seconds. Because
 * the scene is static, building a second Level wipes the first one's objects. The order of the
 * constructor matters wherever a helper reads a field set earlier: Gun needs movement.turret,
 * Enemy needs deathParticles and objective.secondHorde, and Folder needs objective and success.
 */
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Builds the level as the scene would, wiring the scripts' public fields as the inspector does.
public class Level
{
    /// <summary>
    /// One second of Wait is Round(1 / 0.02) = 50 frames.
    /// </summary>
    public const float step = 0.02f;
    /// <summary>
    /// Adds one step per frame that actually runs, so frames that Wait skips after a scene load are
    /// not counted.
    /// </summary>
    public float time;
    public GameObject player, rig, cam, success;
    public playerMovement movement;
    public shooting gun;
    public playerStats stats;
    public Image icon;
    public ObjectiveController objective;
    public fileController[] folders;
    public enemyController[] enemies;
    GameObject deathParticles;

    public Level()
    {
        // Must come first, since Reset empties Engine.objects and anything made before it would
        // drop out of the scene. It also sets SceneManager.loaded back to -1, and Wait only runs
        // while that value is below zero.
        Engine.Reset();
        // The shake is static and outlives a scene.
        cameraShaker.StopShake();
        // Made before the enemies because Enemy hands this field to each of them.
        deathParticles = Prefab("deathParticles");

        player = Make("player");
        player.AddComponent<CharacterController>();
        movement = player.AddComponent<playerMovement>();
        movement.speed = 5;
        movement.turret = Make("turret", player);
        movement.tankBase = Make("tankBase", player);
        movement.reference = Make("reference");
        gun = player.AddComponent<shooting>();
        gun.emisionRate = 30;
        gun.shake = 1;
        gun.shotSound = new AudioClip();
        gun.gunParticles = new[] { Gun("gunLeft"), Gun("gunRight") };
        stats = player.AddComponent<playerStats>();
        stats.anim = Add<Animator>("tankModel", movement.tankBase);
        stats.deathExplosion = Prefab("explosion");
        player.AddComponent<FileInteractor>();
        player.AddComponent<AudioSource>();

        rig = Make("cameraRig");
        var follow = rig.AddComponent<playerFollow>();
        follow.Player = player;
        follow.speed = 5;
        cam = Make("camera", rig);
        cam.AddComponent<Camera>();
        cam.transform.forward = new Vector3(0, -1, 0);
        rig.AddComponent<cameraShaker>().camera = cam;

        stats.gm = Make("gameManager").AddComponent<GameManager>();
        stats.gm.fader = Add<Animator>("fader");
        stats.lifeIndicator = Add<Image>("lifeBar");
        icon = Add<Image>("damageIcon");
        stats.damageIcon = icon.gameObject.AddComponent<tintDamage>();

        objective = Make("objective").AddComponent<ObjectiveController>();
        objective.folderAmmount = 2;
        objective.doorBlocker = Solid("door", "door", 0, 30);
        objective.secondHorde = Make("secondHorde");
        success = Make("success");
        success.AddComponent<AudioSource>();
        success.AddComponent<scalerOnEnable>().anim = PopIn();
        // Switched off before the first frame, so its scalerOnEnable has not started and gets no
        // OnDisable. It starts in the first frame in which the object is active; the folders'
        // circles follow the same path.
        success.SetActive(false);
        folders = new[] { Folder("folder1", "Photos", 6), Folder("folder2", "Documents", -6) };
        // enemy3 is parented to secondHorde, which the next line switches off, so it gets no
        // frames until the horde is activated. Its local (15, 0, 30) is also its world position,
        // because the horde sits at the origin.
        enemies = new[] { Enemy("enemy1", null, 0, 15, 8), Enemy("enemy2", null, 0, -15, 8), Enemy("enemy3", objective.secondHorde, 15, 30, 100) };
        objective.secondHorde.SetActive(false);
        Solid("win", "win", 0, 40);
    }

    // Runs the game at the fixed step; stops when a scene is loaded.
    public void Wait(float seconds)
    {
        // Rounding the quotient keeps a value such as 0.1 / 0.02 that lands just off a whole
        // number at 5 frames. The load check ends the loop right after the frame in which a scene
        // was loaded.
        for (int i = 0; i < System.Math.Round(seconds / step) && SceneManager.loaded < 0; i++)
        {
            Engine.Step(step);
            time += step;
        }
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float z = 0)
    {
        var made = new GameObject(name);
        // With no parent, parent?.transform leaves the object at the root; under a parent, (x, 0,
        // z) is an offset from the parent's position.
        made.transform.parent = parent?.transform;
        made.transform.localPosition = new Vector3(x, 0, z);
        return made;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// Makes a root object at (x, 0, z) with a tag and a plain Collider, which is the component the
    /// touch commands look up.
    /// </summary>
    static GameObject Solid(string name, string tag, float x, float z)
    {
        var solid = Make(name, null, x, z);
        solid.tag = tag;
        solid.AddComponent<Collider>();
        return solid;
    }

    // Kept out of the scene, to be instantiated.
    static GameObject Prefab(string name)
    {
        var prefab = Make(name);
        // Once removed, its behaviours never get frames and lookups by name miss it, while
        // Instantiate's copies join the scene as name(Clone).
        Engine.objects.Remove(prefab);
        return prefab;
    }

    static AnimationCurve PopIn() => new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

    ParticleSystem Gun(string name)
    {
        // Parented to the turret, so the particle objects follow the turret's position.
        var particles = Add<ParticleSystem>(name, movement.turret);
        particles.gameObject.tag = "playerGun";
        return particles;
    }

    fileController Folder(string name, string fileName, float x)
    {
        // Folders stand at z = 0 and x = ±6. fileName is only the text given to the script, while
        // lookups use the object's name.
        var folder = Solid(name, "file", x, 0);
        var file = folder.AddComponent<fileController>();
        file.backupTime = 2;
        file.FileName = fileName;
        file.objective = objective;
        file.succesparticle = success;
        file.backupIndicator = Add<Slider>("slider", folder);
        file.fileNameUI = Add<TextMeshProUGUI>("label", folder);
        file.fileNameUI.gameObject.AddComponent<UIBillboard>();
        file.particles1 = Add<ParticleSystem>("particles1", folder);
        file.particles2 = Add<ParticleSystem>("particles2", folder);
        file.circleIndicator = Make("circle", folder);
        file.circleIndicator.AddComponent<scalerOnEnable>().anim = PopIn();
        file.circleIndicator.SetActive(false);
        return file;
    }

    enemyController Enemy(string name, GameObject horde, float x, float z, float range)
    {
        var body = Solid(name, "enemy", x, z);
        // Reparenting keeps localPosition, so the world position becomes the horde's position plus
        // (x, 0, z).
        body.transform.parent = horde?.transform;
        body.AddComponent<NavMeshAgent>().speed = 3;
        body.AddComponent<AudioSource>();
        var enemy = body.AddComponent<enemyController>();
        enemy.life = 3;
        enemy.Range = range;
        enemy.attackRange = 2;
        enemy.damageParticle = Add<ParticleSystem>("damage", body);
        enemy.attackParticle = Add<ParticleSystem>("stab", body);
        enemy.deathParticles = deathParticles;
        enemy.stab = new AudioClip();
        return enemy;
    }
}
