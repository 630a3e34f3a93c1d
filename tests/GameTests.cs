/*
 * Drives the game by passing text lines to Game.Play and checking what it prints. AudioSource.Play
 * writes each sound to the console, which the constructor redirects into a StringWriter, and Play
 * appends Game.Status so assertions can read both. Game, Engine, AudioManager.instance and
 * Time.timeScale are static, so tests run one at a time and each constructor restarts at the main
 * menu. Level presses Return on option 0 before its own lines, so most tests start at the spawn
 * (16, 0, 20) facing 0, as the first test checks.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh at the main menu and plays typed lines through the start, as a player would.
public class GameTests
{
    /// <summary>
    /// Play clears this before each batch, so its result holds only that batch's output, while
    /// screen.ToString() also holds what the game printed as it started, such as menuTheme.
    /// </summary>
    readonly StringWriter screen = new StringWriter();

    public GameTests()
    {
        // Console.SetOut is process-wide, and each constructor points it at a new writer; with
        // parallelization disabled, no other test writes into this one.
        Console.SetOut(screen);
        Restart();
    }

    static void Restart()
    {
        // AudioManager.instance is static and survives a return to the main menu, as the second
        // test shows, so it is set to null before every Game.Start, including restarts in the
        // middle of a test.
        AudioManager.instance = null;
        Game.Start();
    }

    // plays the lines and returns what they printed, ending with the status
    string Play(params string[] lines)
    {
        screen.GetStringBuilder().Clear();
        foreach (var line in lines)
        {
            Game.Play(line);
        }
        // The writer's text covers everything printed since the clear, so EndsWith checks land on
        // the status line.
        return screen + Game.Status();
    }

    /// <summary>
    /// Return on the main menu's option 0 starts the level, as the first test shows, so the given
    /// lines run in GameScene.
    /// </summary>
    string Level(params string[] lines) => Play(new[] { "Return" }.Concat(lines).ToArray());

    /// <summary>
    /// Split gives one more piece than there are matches: "x(sound) a y(sound) a" split on "(sound)
    /// a" gives 3 pieces, so 2. Text without the part gives 1 piece, so 0.
    /// </summary>
    static int Count(string text, string part) => text.Split(part).Length - 1;

    static GameObject Find(string name) => GameObject.Find(name);

    static Vector3 Player => Game.player.transform.position;

    /// <summary>
    /// Four S presses make four optionSelect sounds but stop at option 3, so the pointer stops at
    /// the last option while each press still sounds. Return on option 0 starts the level with
    /// theme and stops menuTheme; on option 3 it sets Engine.quit.
    /// </summary>
    [Fact]
    public void MainMenuMovesThePointerAndStartsTheLevelOrQuits()
    {
        string said = Play("S", "S", "S", "S");
        Assert.Equal(4, Count(said, "(sound) optionSelect"));
        Assert.EndsWith("[MainMenu] option 3", said);
        Assert.EndsWith("option 2", Play("W"));
        said = Play("W", "W", "Return");
        Assert.Contains("(sound) theme", said);
        Assert.Contains("[GameScene] at (16.0, 0.0, 20.0) facing 0 | health 200", said);
        Assert.Null(AudioManager.instance.GetClip("menuTheme"));

        Restart();
        Play("S", "S", "S", "Return");
        Assert.True(Engine.quit);
    }

    /// <summary>
    /// doorOpen asked at volume 1 prints 0.5, so the manager scales the requested volume. Playing
    /// eatFood adds no AudioSource, so sources are reused. GetClip gives null for a clip that was
    /// stopped or never played. Pause option 4 returns to the main menu, and the same manager is
    /// kept, as the only Audio Manager object.
    /// </summary>
    [Fact]
    public void AudioManagerPlaysStopsAndFindsClipsAndStaysOne()
    {
        var audio = AudioManager.instance;
        Assert.Equal(26, audio.audioClipObjects.Count);
        Assert.Contains("(sound) menuTheme at volume 0.25", screen.ToString());
        audio.PlayAudioClip("doorOpen", 1, 1);
        Assert.Contains("(sound) doorOpen at volume 0.5", screen.ToString());
        audio.StopPlayingClip("menuTheme");
        Assert.Null(audio.GetClip("menuTheme"));
        int sources = audio.GetComponents<AudioSource>().Length;
        audio.PlayAudioClip("eatFood", 1, 1);
        Assert.Equal(sources, audio.GetComponents<AudioSource>().Length);
        Assert.True(audio.GetClip("doorOpen").isPlaying);
        Assert.Null(audio.GetClip("keyPickup"));

        Level("Escape", "S", "S", "S", "S", "Return", "");
        Assert.Equal("[MainMenu] option 0", Game.Status());
        Assert.Same(audio, AudioManager.instance);
        Assert.Single(Engine.objects, o => o.name == "Audio Manager");
    }

    /// <summary>
    /// While paused, D, MouseX and Mouse0 change neither position, facing nor gun. One RightArrow
    /// on option 1's slider, which shows 5, sets the theme volume to 0.6. One LeftArrow on option 2
    /// shows 6.5 and gives mouseSens 130. Return leaves a slider, and option 0 resumes. Five S
    /// presses stop at option 4, which goes to the main menu and stops the theme. In a new level,
    /// one RightArrow again gives the playing theme source 0.6.
    /// </summary>
    [Fact]
    public void PauseMenuStopsPlayAndSetsVolumeAndSensitivity()
    {
        string said = Level("Escape");
        Assert.Contains("Game Paused", said);
        Assert.EndsWith("paused, option 0", said);
        Vector3 facing = Game.player.transform.forward;
        Assert.DoesNotContain("gunShoot", Play("D MouseX=1 Mouse0"));
        Assert.Equal(new Vector3(16, 0, 20), Player);
        Assert.Equal(facing, Game.player.transform.forward);

        Assert.EndsWith("paused, option 1, slider 5", Play("S", "Return"));
        said = Play("RightArrow");
        Assert.Contains("(sound) slider", said);
        Assert.Contains("Changed theme volume!", said);
        Assert.Equal(0.6f, AudioManager.instance.globalVolume, 4);
        Assert.Equal(0.6f, AudioManager.instance.GetClip("theme").volume, 4);
        Assert.EndsWith("paused, option 1", Play("Return"));
        Assert.EndsWith("paused, option 2, slider 6.5", Play("S", "Return", "LeftArrow"));
        Assert.Equal(130, PlayerManager.instance.playerLook.mouseSens);
        Assert.Contains("Game Unpaused", Play("Return", "W", "W", "Return"));

        Assert.EndsWith("paused, option 4", Play("Escape", "S", "S", "S", "S", "S"));
        Assert.EndsWith("[MainMenu] option 0", Play("Return"));
        Assert.Null(AudioManager.instance.GetClip("theme"));
        Assert.Contains("[GameScene]", Play("Return"));
        Play("Escape", "S", "Return", "RightArrow");
        Assert.Equal(0.6f, Array.Find(AudioManager.instance.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "theme").volume, 4);
    }

    /// <summary>
    /// Each key line moves 6 units: W from z 20 to 26, S back, D to x 22, A back. A line with no
    /// key sets isWalking false on the camera's animator.
    /// </summary>
    [Fact]
    public void MoveFollowsTheKeysAndTheFacing()
    {
        Assert.Contains("at (16.0, 0.0, 26.0)", Level("W"));
        var animator = Camera.main.GetComponent<Animator>();
        Assert.True(animator.GetBool("isWalking"));
        Assert.Contains("at (16.0, 0.0, 20.0)", Play("S"));
        Assert.Contains("at (22.0, 0.0, 20.0)", Play("D"));
        Assert.Contains("at (16.0, 0.0, 20.0)", Play("A"));
        Play("");
        Assert.False(animator.GetBool("isWalking"));
    }

    /// <summary>
    /// MouseX=1 turns 75 degrees from +z toward +x. W then moves 6 units along that heading: 6 ×
    /// sin 75° ≈ 5.8 on x and 6 × cos 75° ≈ 1.6 on z, so (16, 20) becomes (21.8, 21.6). The
    /// camera's forward follows the player's.
    /// </summary>
    [Fact]
    public void MouseTurnsThePlayerAndTheCameraWithHim()
    {
        Assert.Contains("facing 75", Level("MouseX=1"));
        Assert.Equal(Game.player.transform.forward, Camera.main.transform.forward);
        Assert.Contains("at (21.8, 0.0, 21.6)", Play("W"));
    }

    /// <summary>
    /// Facing 0, the shot goes along +z and leaves blood on the enemy at z 49.5. An empty line
    /// returns the gun to idle, and a second shot kills, leaving a dead body and no aim.
    /// MouseX=-1.2 turns 75 × -1.2 = -90 degrees, toward -x, where the shot leaves debris on the
    /// wall at x 8.5. A shot while paused makes no sound.
    /// </summary>
    [Fact]
    public void ShotsHurtAndKillTheEnemyAndChipTheWall()
    {
        string said = Level("Mouse0");
        Assert.Contains("(sound) gunShoot", said);
        Assert.Contains("(sound) enemyDamage_", said);
        Assert.Contains("gun gunShoot | aim Enemy", said);
        Assert.Equal(new Vector3(16, 0, 49.5f), Find("Blood(Clone)").transform.position);
        Assert.Contains("gun gunIdle", Play(""));
        said = Play("Mouse0");
        Assert.Contains("(sound) enemyDie_", said);
        Assert.NotNull(Find("Dead Body(Clone)"));
        Assert.DoesNotContain("aim Enemy", said);

        Play("MouseX=-1.2", "Mouse0");
        Assert.Equal(new Vector3(8.5f, 0, 20), Find("Debris(Clone)").transform.position);
        Assert.DoesNotContain("gunShoot", Play("", "Escape", "Mouse0"));
    }

    /// <summary>
    /// After A the player stands at (10, 0, 20), and within that line the enemy ahead sees him and
    /// fires for 5. Its next shot comes two lines after six quiet ones, by which time it has closed
    /// to 10 to 11 units and turned to face him. At timeScale 2, nine lines bring two shots, 195 to
    /// 185. The enemy behind the wall stays unseen until the fourth move line.
    /// </summary>
    [Fact]
    public void EnemiesSeeChaseAndShootThePlayer()
    {
        Level();
        var ahead = Find("Enemy").GetComponent<EnemyScript>();
        var behind = Find("Enemy Behind Wall").GetComponent<EnemyScript>();
        Assert.False(ahead.seenPlayer);
        string said = Play("A");
        Assert.Contains("Damage Taken: 5 HP: 200", said);
        Assert.Contains("(sound) enemyShoot", said);
        Assert.Contains("health 195", said);
        Assert.Equal("enemyShoot", ahead.enemyTexture.sprite.name);
        Assert.DoesNotContain("Damage Taken", Play("", "", "", "", "", ""));
        float distance = Vector3.Distance(ahead.transform.position, Player);
        Assert.InRange(distance, 10, 11);
        Assert.True(Vector3.Dot(ahead.transform.forward, (Player - ahead.transform.position) / distance) > 0.99f);
        Assert.Contains("Damage Taken: 5 HP: 195", Play("", ""));
        // twice the game time a frame, as at half the frame rate: still a shot each 4 s
        Time.timeScale = 2;
        Assert.Contains("HP: 185", Play("", "", "", "", "", "", "", "", ""));
        // Time.timeScale is static and would carry into the next tests, so it is set back here.
        Time.timeScale = 1;

        Assert.False(behind.seenPlayer);
        Play("D", "W", "W");
        Assert.False(behind.seenPlayer);
        Play("W");
        Assert.True(behind.seenPlayer);
    }

    /// <summary>
    /// After D and a diagonal W D line, each enemy's first child, its sprite, turns its forward
    /// toward the player, within a dot product of 0.999.
    /// </summary>
    [Fact]
    public void EnemySpritesFaceThePlayer()
    {
        Level("D", "W D");
        foreach (var enemy in new[] { "Enemy", "Enemy Behind Wall" })
        {
            Transform sprite = Find(enemy).transform.GetChild(0);
            Vector3 toPlayer = Player - sprite.position;
            Assert.True(Vector3.Dot(sprite.forward, toPlayer / toPlayer.magnitude) > 0.999f);
        }
    }

    /// <summary>
    /// At the spawn, the archer bullet hits within two lines for 65. After D it misses, yet no
    /// "Archer Bullet" object is left either way.
    /// </summary>
    [Fact]
    public void ArcherBulletHitsThePlayerOrBurstsWhereItArrives()
    {
        string said = Level("", "");
        Assert.Contains("Damage Taken: 65 HP: 200", said);
        Assert.Contains("health 135", said);
        Assert.Null(Find("Archer Bullet"));

        Restart();
        Assert.Contains("health 200", Level("D", "", ""));
        Assert.Null(Find("Archer Bullet"));
    }

    /// <summary>
    /// An enemy moved to (14, 0, 18) still lets the 65 damage through, while a wall moved to the
    /// same point stops the bullet and removes it.
    /// </summary>
    [Fact]
    public void ArcherBulletPassesEnemiesButBurstsOnWalls()
    {
        Level();
        Find("Enemy").transform.position = new Vector3(14, 0, 18);
        Assert.Contains("Damage Taken: 65", Play("", ""));

        Restart();
        Level();
        Find("Wall").transform.position = new Vector3(14, 0, 18);
        Assert.DoesNotContain("Damage Taken", Play("", ""));
        Assert.Null(Find("Archer Bullet"));
    }

    /// <summary>
    /// D brings the player near the plain door, which plays doorOpen once and drops to y -4; A
    /// takes him away, and it closes to y 0. The red locked door reached by S plays doorLocked and
    /// stays shut. D picks up the red key, which is destroyed, and coming back with A opens the
    /// door.
    /// </summary>
    [Fact]
    public void DoorsOpenNearThePlayerAndTheLockedOneOnlyWithItsKey()
    {
        Level();
        Transform door = Find("Door").transform, locked = Find("Locked Door").transform;
        Assert.Equal(Color.red, locked.GetChild(0).GetComponent<SpriteRenderer>().color);
        Assert.Equal(1, Count(Play("D", ""), "(sound) doorOpen"));
        Assert.Equal(-4, door.position.y);
        Assert.Equal(1, Count(Play("A", ""), "(sound) doorClose"));
        Assert.Equal(0, door.position.y);

        Assert.Equal(1, Count(Play("S", ""), "(sound) doorLocked"));
        Assert.Equal(0, locked.position.y);
        Assert.Contains("(sound) keyPickup", Play("D"));
        Assert.Null(Find("Red Key"));
        Assert.Contains("(sound) doorOpen", Play("A", ""));
        Assert.Equal(-4, locked.position.y);
    }

    /// <summary>
    /// The diagonal W D line reaches the pack, which is left in place with no sound at 200 health.
    /// After 100 damage, it heals 75 to 175, plays eatFood and is destroyed.
    /// </summary>
    [Fact]
    public void HealthPackHealsOnlyBelowFullHealth()
    {
        Assert.DoesNotContain("eatFood", Level("W D"));
        Assert.NotNull(Find("Health Pack"));
        Play("S A");
        PlayerManager.instance.playerHealth.TakeDamage(100);
        string said = Play("W D");
        Assert.Contains("(sound) eatFood", said);
        Assert.Contains("health 175", said);
        Assert.Null(Find("Health Pack"));
    }

    /// <summary>
    /// 200 - 50 + 75 would be 225, but both health and the health bar slider stop at 200. Damage of
    /// 200 at 200 health sends the game to DeathScene on the next line.
    /// </summary>
    [Fact]
    public void HealingStopsAtFullAndDamageEqualToHealthKills()
    {
        Level();
        var health = PlayerManager.instance.playerHealth;
        health.TakeDamage(50);
        health.Heal(75);
        Assert.Equal(200, health.playerHealth);
        Assert.Equal(200, Find("Health Bar").GetComponent<Slider>().value);
        health.TakeDamage(200);
        Assert.EndsWith("[DeathScene]", Play(""));
    }

    /// <summary>
    /// The cap of 300 lines ends the loop if the player never dies. "health 10 " ends with a space
    /// so that "health 100" does not match it.
    /// </summary>
    [Fact]
    public void EnemyFireLowersHealthUntilThePlayerDies()
    {
        string said = Level("W", "W", "W", "A");
        for (int line = 0; line < 300 && Engine.scene == "GameScene"; line++)
        {
            said += Play("");
        }
        Assert.Contains("health 185", said);
        Assert.Contains("health 100", said);
        Assert.Contains("health 10 ", said);
        Assert.Contains("(sound) playerDeath_", said);
        Assert.Contains("(sound) deathTheme", said);
        Assert.Equal("DeathScene", Engine.scene);
    }

    /// <summary>
    /// Space on the death screen starts the level again at the spawn with full health, plays theme
    /// and stops deathTheme.
    /// </summary>
    [Fact]
    public void DeathScreenRestartsTheLevelWithTheTheme()
    {
        Level();
        PlayerManager.instance.playerHealth.TakeDamage(200);
        Assert.Contains("(sound) deathTheme", Play(""));
        Assert.Null(AudioManager.instance.GetClip("theme"));
        string said = Play("Space");
        Assert.Contains("(sound) theme", said);
        Assert.Contains("[GameScene] at (16.0, 0.0, 20.0) facing 0 | health 200", said);
        Assert.Null(AudioManager.instance.GetClip("deathTheme"));
    }

    /// <summary>
    /// The query runs x in the outer loop and y in the inner one, and map child i must sit at the
    /// i-th black pixel as (x, 0, y), so cubes are made column by column. GetChild past the last
    /// one throws, so there are no extra children. MouseX=-0.8 turns 75 × -0.8 = -60 degrees, which
    /// aims at a cube.
    /// </summary>
    [Fact]
    public void MapBuildsAWallCubeForEachBlackPixel()
    {
        Level();
        var map = Find("Map");
        var image = map.GetComponent<MapGenerator>().mapImage;
        var black = (from x in Enumerable.Range(0, image.width)
                     from y in Enumerable.Range(0, image.height)
                     where image.GetPixel(x, y).Equals(Color.black)
                     select new Vector3(x, 0, y)).ToList();
        Assert.Contains(new Vector3(30, 0, 38), black);
        Assert.DoesNotContain(new Vector3(30, 0, 25), black);
        for (int i = 0; i < black.Count; i++)
        {
            Assert.Equal(black[i], map.transform.GetChild(i).position);
        }
        Assert.Throws<ArgumentOutOfRangeException>(() => map.transform.GetChild(black.Count));
        Assert.Contains("aim Cube(Clone)", Play("MouseX=-0.8"));
    }
}
