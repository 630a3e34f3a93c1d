// The start: the Unity host's part. Builds the three scenes as the editor laid them out, loads the main menu,
// plays each typed line as half a second of frames, and prints what the screen shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Set by the scene builders each time their scene loads; Status reads mainMenu only in
    /// MainMenu, and pauseMenu and player only in GameScene, so a reference left over from an
    /// unloaded scene is never read.
    /// </summary>
    public static MainMenu mainMenu;
    public static MenuManager pauseMenu;
    public static GameObject player;

    /// <summary>
    /// Prints the state once after start-up and once after each input line, and stops at end of
    /// input or when a script calls Application.Quit.
    /// </summary>
    public static void Main()
    {
        Start();
        Console.WriteLine(Status());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Play(line);
            Console.WriteLine(Status());
        }
    }

    public static void Start()
    {
        Engine.scenes["MainMenu"] = MainMenuScene;
        Engine.scenes["GameScene"] = GameScene;
        Engine.scenes["DeathScene"] = () => new GameObject("Death Screen").AddComponent<DeathScreen>();
        Engine.Boot("MainMenu");
        // One frame with no input, so each script's Start has run before the first status is
        // printed.
        Engine.Frame();
    }

    // keys go down on the line's first frame and are held to its end; MouseX=n and MouseY=n hold the mouse
    public static void Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every word without '=' must name a KeyCode exactly, case included, or Enum.Parse throws;
        // "W W Space" gives the set {W, Space}.
        var keys = words.Where(w => !w.Contains('=')).Select(Enum.Parse<KeyCode>).ToHashSet();
        Input.mouseX = Mouse(words, "MouseX=");
        Input.mouseY = Mouse(words, "MouseY=");
        // 25 frames of 0.02 s make half a second at timeScale 1; the loop stops early once a
        // script asks to quit.
        for (int frame = 0; frame < 25 && !Engine.quit; frame++)
        {
            // Only frame 0 reports the keys as pressed, so GetKeyDown fires once per line while
            // GetAxis sees them for all 25 frames.
            Input.down = frame == 0 ? keys : new();
            Input.held = keys;
            Engine.Frame();
        }
        Input.held = new();
        Input.mouseX = Input.mouseY = 0;
    }

    static float Mouse(string[] words, string axis) =>
        words.Where(w => w.StartsWith(axis)).Select(w => float.Parse(w.Substring(axis.Length), CultureInfo.InvariantCulture)).FirstOrDefault();

    public static string Status()
    {
        // Gives a line such as "[MainMenu] option 2"; scenes other than MainMenu and GameScene
        // print only their bracketed name.
        string status = "[" + Engine.scene + "]";
        if (Engine.scene == "MainMenu")
        {
            return status + " option " + mainMenu.currentPointIndex;
        }
        if (Engine.scene != "GameScene")
        {
            return status;
        }
        if (pauseMenu.isPaused)
        {
            // While a slider is being set, its value comes from the volume slider if that object
            // is active, else from the sensitivity slider.
            var slider = (pauseMenu.volumeSlider.activeInHierarchy ? pauseMenu.volumeSlider : pauseMenu.sensitivitySlider).GetComponent<Slider>();
            return status + " paused, option " + pauseMenu.currentPointIndex + (pauseMenu.inSlider ? ", slider " + slider.value : "");
        }
        var look = Camera.main.transform;
        // Reports the first box the camera's forward ray enters and the distance to one decimal; a
        // box that holds the camera, such as the player's own, is not entered.
        string aim = Physics.Raycast(look.position, look.forward, out RaycastHit hit, Mathf.Infinity)
            ? hit.collider.gameObject.name + " " + Vector3.Distance(look.position, hit.point).ToString("0.0") : "nothing";
        Vector3 facing = player.transform.forward;
        var shooting = player.GetComponent<PlayerShooting>();
        // The heading is atan2(x, z) in degrees, so forward (1, 0, 0) prints 90; adding 0 turns a
        // rounded -0 into 0.
        return status + " at " + player.transform.position + " facing " + (Math.Round(Math.Atan2(facing.x, facing.z) * 180 / Math.PI) + 0)
            + " | health " + player.GetComponent<PlayerHealth>().healthText.text + " | gun " + shooting.gunTexture.sprite.name + " | aim " + aim;
    }

    /// <summary>
    /// Objects are made in this order, and Engine.Load calls Awake in that same order, so the Audio
    /// Manager's Awake runs before the Main Menu's.
    /// </summary>
    static void MainMenuScene()
    {
        new GameObject("Audio Manager").AddComponent<AudioManager>();
        mainMenu = new GameObject("Main Menu").AddComponent<MainMenu>();
        mainMenu.pointer = Child("Pointer", mainMenu.gameObject, Vector3.zero);
        // Four options sit at local y 0, -1, -2 and -3 below the menu; the pointer starts at the
        // menu's origin.
        mainMenu.pointerPositions = Options(4, mainMenu.gameObject);
    }

    static void GameScene()
    {
        player = Place("Player", new Vector3(16, 0, 20), "Player");
        var controller = player.AddComponent<CharacterController>();
        controller.size = new Vector3(1, 2, 1);
        var movement = player.AddComponent<PlayerMovement>();
        movement.controller = controller;
        movement.playerSpeed = 12;
        var shooting = player.AddComponent<PlayerShooting>();
        var health = player.AddComponent<PlayerHealth>();
        player.AddComponent<PlayerInteract>();
        player.AddComponent<PlayerManager>();
        var camera = Child("Main Camera", player, Vector3.zero);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<PlayerLook>().playerObject = player.transform;
        movement.cameraAnimator = camera.AddComponent<Animator>();
        var body = Child("Player Collider", player, Vector3.zero);
        body.tag = "PlayerCollider";
        body.AddComponent<Collider>().size = new Vector3(2, 2, 2);

        var hud = new GameObject("HUD");
        var bar = Child("Health Bar", hud, Vector3.zero).AddComponent<Slider>();
        bar.maxValue = 200;
        bar.value = 200;
        health.healthText = Child("Health Text", hud, Vector3.zero).AddComponent<TextMeshProUGUI>();
        health.healthText.text = "200";
        shooting.gunTexture = Child("Gun", hud, Vector3.zero).AddComponent<Image>();
        // gunIdle is shown first, so Status reads "gun gunIdle" until the sprite is swapped.
        shooting.gunIdle = shooting.gunTexture.sprite = new Sprite { name = "gunIdle" };
        shooting.gunShoot = new Sprite { name = "gunShoot" };
        shooting.bloodParticles = new GameObject("Blood");
        shooting.debrisParticles = new GameObject("Debris");

        pauseMenu = hud.AddComponent<MenuManager>();
        pauseMenu.menuScreen = Child("Pause Menu", hud, Vector3.zero);
        pauseMenu.pointer = Child("Pointer", pauseMenu.menuScreen, Vector3.zero);
        pauseMenu.pointerPositions = Options(5, pauseMenu.menuScreen);
        // Both sliders run from 0 to 10 and start at 5 and 7.5; MenuSlider sets the value before
        // the callback, so building them calls neither Change method, and they need menuScreen set
        // just above, since MenuSlider parents them to it.
        pauseMenu.volumeSlider = MenuSlider("Volume Slider", 5, value => pauseMenu.ChangeVolumeValue());
        pauseMenu.sensitivitySlider = MenuSlider("Sensitivity Slider", 7.5f, value => pauseMenu.ChangeSensitivityValue());

        var map = new GameObject("Map").AddComponent<MapGenerator>();
        map.mapImage = new Texture2D(2, 2);
        // The map is read from Resources/map.png beside the program; if the file is missing,
        // File.ReadAllBytes throws and the rest of the scene is not built.
        map.mapImage.LoadImage(File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources", "map.png")));

        var deadBody = new GameObject("Dead Body");
        // Among the boxes placed here, the +z ray from the player at (16, 0, 20) first enters this
        // enemy's 1×1×1 box at z 49.5, 29.5 away; the other enemy lies off that line at x 34.
        Enemy("Enemy", new Vector3(16, 0, 50), 250, deadBody);
        Enemy("Enemy Behind Wall", new Vector3(34, 0, 46), 225, deadBody);
        Place("Wall", new Vector3(8, 0, 20), "Wall").AddComponent<Collider>();
        Door("Door", new Vector3(26, 0, 20), null);
        var key = Place("Red Key", new Vector3(22, 0, 14), "Untagged");
        key.AddComponent<SpriteRenderer>().color = Color.red;
        key.AddComponent<Collider>().isTrigger = true;
        key.AddComponent<KeyHandler>();
        Door("Locked Door", new Vector3(16, 0, 8), key);
        var pack = Place("Health Pack", new Vector3(22, 0, 26), "Untagged");
        pack.AddComponent<Collider>().isTrigger = true;
        pack.AddComponent<HealthPack>();
        var bullet = Place("Archer Bullet", new Vector3(10, 0, 14), "Untagged");
        var bulletBox = bullet.AddComponent<Collider>();
        bulletBox.isTrigger = true;
        bulletBox.size = new Vector3(0.5f, 0.5f, 0.5f);
        bullet.AddComponent<ArcherBullet>();
    }

    static GameObject Place(string name, Vector3 position, string tag)
    {
        var placed = new GameObject(name) { tag = tag };
        placed.transform.position = position;
        return placed;
    }

    /// <summary>
    /// The child is made at the world origin, parented while it keeps that pose, then given its
    /// local position, so the position is relative to the parent.
    /// </summary>
    static GameObject Child(string name, GameObject parent, Vector3 position)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        child.transform.localPosition = position;
        return child;
    }

    /// <summary>
    /// Names run from Option 0 to Option count-1, one unit apart going down; a count of 0 gives an
    /// empty array.
    /// </summary>
    static GameObject[] Options(int count, GameObject menu) =>
        Enumerable.Range(0, count).Select(i => Child("Option " + i, menu, new Vector3(0, -i, 0))).ToArray();

    static GameObject MenuSlider(string name, float value, Action<float> changed)
    {
        var slider = Child(name, pauseMenu.menuScreen, Vector3.zero);
        var control = slider.AddComponent<Slider>();
        control.maxValue = 10;
        control.value = value;
        control.onValueChanged = changed;
        return slider;
    }

    static void Enemy(string name, Vector3 position, float turn, GameObject deadBody)
    {
        var enemy = Place(name, position, "Enemy");
        enemy.transform.rotation = Quaternion.Euler(0, turn, 0);
        enemy.AddComponent<Collider>();
        enemy.AddComponent<Rigidbody>();
        var script = enemy.AddComponent<EnemyScript>();
        script.deadBody = deadBody;
        script.enemyIdleTex = new Sprite { name = "enemyIdle" };
        script.enemyShootTex = new Sprite { name = "enemyShoot" };
        var sprite = Child("Sprite", enemy, Vector3.zero);
        sprite.AddComponent<SpriteRenderer>().sprite = script.enemyIdleTex;
        sprite.AddComponent<EnemyTextureRotator>();
    }

    static void Door(string name, Vector3 position, GameObject key)
    {
        var door = Place(name, position, "Untagged");
        door.AddComponent<Collider>();
        Child("Key Colour", door, Vector3.zero).AddComponent<SpriteRenderer>();
        var script = door.AddComponent<DoorScript>();
        script.requiresKey = key != null;
        script.key = key;
    }
}
