/*
 * Drives the game from the console. Register maps each scene index to an action that builds that
 * scene's objects. Main loads the scene given as the first argument, or scene 0, and then reads
 * commands until input ends or Engine.quit is set. Each accepted command runs fixed 1/60 s frames,
 * then prints a one-line summary from Screen. The static fresh flag links these steps: the scene
 * wrapper sets it and Frame clears it, so Settle adds a frame only when the last frame loaded a
 * scene.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part: sets out the build's scenes as the editor would, runs frames and feeds a
/// player's clicks and button presses typed on standard input.
/// </summary>
public static class Program
{
    /// <summary>
    /// Unscaled length of one frame. Run turns seconds into frames with it, so "wait 2" runs 120
    /// frames.
    /// </summary>
    public const float Step = 1f / 60;
    /// <summary>
    /// Enemies get the mask 1 &lt;&lt; 6 = 64, so their raycasts hit only objects on this layer,
    /// such as the level's obstacle.
    /// </summary>
    public const int ObstacleLayer = 6;
    /// <summary>
    /// Printed for any line not understood; that line then runs no frame and prints no screen.
    /// </summary>
    const string Usage = "usage: click | wait SECONDS | a button of this scene (PlayGame, Shopmammba, Cheats, BuyHealth, "
        + "BuyAir, SetZero, ExitGame, Damdungdamdai, Pause, Resume, menu, Exit, or the menu's other button)";
    /// <summary>
    /// Press matches these exact runtime types, because Contains compares Type objects, so a
    /// subclass of one of them is not searched.
    /// </summary>
    static readonly Type[] ButtonScripts = { typeof(MainManu), typeof(Shop), typeof(pausemenupanel) };
    /// <summary>
    /// True from the moment a scene's build action finishes until the next Frame starts.
    /// </summary>
    static bool fresh;

    public static void Main(string[] args)
    {
        Register();
        // int.Parse throws on anything but a whole number, and an index that Register did not add
        // throws from the dictionary lookup inside Engine.Load.
        Engine.Load(args.Length > 0 ? int.Parse(args[0]) : 0);
        Settle();
        string line;
        // Application.Quit sets Engine.quit during a frame; the loop sees it before it reads the
        // next line.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // Empty entries are removed, so extra spaces as in "  wait   2 " still give exactly
            // two words.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 1 && words[0] == "click")
            {
                Engine.Click();
                Frame();
            }
            else if (words.Length == 2 && words[0] == "wait"
                && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            {
                // The invariant culture makes "0.5" parse the same on every machine, and a comma
                // form such as "0,5" falls through to the usage text.
                Run(seconds);
            }
            else if (words.Length == 1 && Press(words[0]))
            {
                // One frame follows the press, so a scene load the button queued happens at the
                // end of that frame.
                Frame();
            }
            else
            {
                Console.WriteLine(Usage);
                // Skips Settle and the screen, so a bad command changes nothing.
                continue;
            }
            Settle();
            Console.WriteLine(Screen());
        }
    }

    public static void Register()
    {
        // The names here are what SceneManager.LoadScene(name) looks up through Engine.SceneIndex,
        // so a renamed scene breaks loads by name.
        Scene(0, "NewMainmanu", () =>
        {
            Menu();
            new GameObject("CoinKeeper").AddComponent<CoinKeeper>();
        });
        Scene(1, "Level", Level);
        Scene(2, "Shop", () =>
        {
            new GameObject("Shop").AddComponent<Shop>();
            Menu();
        });
        Scene(3, "End", () => new GameObject("End").AddComponent<End1>().PanelFadedBlack = new GameObject("PanelFadedBlack"));
        Scene(4, "Scene1", () => new GameObject("Story").AddComponent<Scene1>().PanelFadedBlack = new GameObject("PanelFadedBlack"));
        Scene(5, "Scene2", () => new GameObject("Story").AddComponent<Scene2>().PanelFadedBlack = new GameObject("PanelFadedBlack"));
        Scene(6, "Scene3", () => new GameObject("Story").AddComponent<Scene3>().PanelFadedBlack = new GameObject("PanelFadedBlack"));
    }

    /// <summary>
    /// Every scene goes through this wrapper, so fresh is set after any load, whether from Main or
    /// from a pendingScene load at the end of a frame.
    /// </summary>
    static void Scene(int index, string name, Action setOut) => Engine.AddScene(index, name, () =>
    {
        setOut();
        fresh = true;
    });

    /// <summary>
    /// The coin text added here is what Screen prints as "coins".
    /// </summary>
    static void Menu() => new GameObject("Menu").AddComponent<MainManu>().CoinText = new GameObject("CoinText").AddComponent<TextMeshProUGUI>();

    static void Level()
    {
        // The tag lets the scripts find the player with FindGameObjectWithTag.
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Oxygen>().slider = new GameObject("Oxygen").AddComponent<Slider>();
        player.AddComponent<HPBar>().Slider = new GameObject("Health").AddComponent<Slider>();
        player.AddComponent<Collider2D>();
        player.AddComponent<Rigidbody2D>();

        GameObject camera = new GameObject("Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<CameraFollow>().player = player.transform;

        GameObject obstacle = new GameObject("Obstacle") { layer = ObstacleLayer };
        obstacle.transform.position = new Vector3(4, 3, 0);
        obstacle.AddComponent<Collider2D>();

        // These prefabs are taken out of the scene's object list, so they get no Start or Update,
        // take no part in collisions and are never found. Instantiate copies them.
        GameObject oxygenDrop = Engine.Prefab("OxygenDrop");
        GameObject coinDrop = Engine.Prefab("CoinDrop");
        coinDrop.AddComponent<Coin>();
        GameObject shot = Engine.Prefab("EnemyBullet");
        shot.AddComponent<Collider2D>();
        shot.AddComponent<Rigidbody2D>();

        GameObject melee = EnemyPrefab("Enemy1");
        Enemy1 enemy1 = melee.AddComponent<Enemy1>();
        // The animator belongs to the prefab, but Engine.Copy repoints such references at each
        // copy's own components.
        enemy1.animator = melee.GetComponent<Animator>();
        enemy1.Oxygen = oxygenDrop;
        enemy1.Coins = coinDrop;
        enemy1.obstacleLayer = 1 << ObstacleLayer;
        GameObject ranged = EnemyPrefab("Enemy2");
        Enemy2 enemy2 = ranged.AddComponent<Enemy2>();
        enemy2.animator = ranged.GetComponent<Animator>();
        enemy2.Oxygen = oxygenDrop;
        enemy2.Coins = coinDrop;
        enemy2.obstacleLayer = 1 << ObstacleLayer;
        enemy2.bulletPrefab = shot;
        // The ranged enemy's own transform is its fire point, so after a copy each spawned enemy
        // fires from its own position.
        enemy2.firePoint = ranged.transform;

        GameObject bossObject = new GameObject("Boss");
        bossObject.transform.position = new Vector3(8, 0, 0);
        bossObject.AddComponent<Collider2D>();
        bossObject.AddComponent<Rigidbody2D>();
        Boss boss = bossObject.AddComponent<Boss>();
        boss.animator = bossObject.AddComponent<Animator>();
        boss.spawnPoint = new GameObject("SpawnPoint").transform;
        boss.spawnPoint.position = new Vector3(6, 0, 0);
        boss.EndMusic = new GameObject("EndMusic");
        boss.panelEndgame = new GameObject("PanelEndgame");
        boss.enemyType1 = melee;
        boss.enemyType2 = ranged;

        GameObject pausePanel = new GameObject("PanelPause");
        pausePanel.AddComponent<pausemenu>();
        pausePanel.SetActive(false);
        pausemenupanel pause = new GameObject("PauseMenu").AddComponent<pausemenupanel>();
        // The field is not public, so it is set by reflection. If it is renamed, GetField gives
        // null and SetValue throws a NullReferenceException. The panel starts inactive, so Screen
        // does not list it until it is shown.
        typeof(pausemenupanel).GetField("pausemenu", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(pause, pausePanel);

        GameEndScript end = new GameObject("GameEnd").AddComponent<GameEndScript>();
        end.panelFadein = new GameObject("PanelFadein");
        end.Camera = camera;
        end.boss = boss;
    }

    /// <summary>
    /// Every enemy prefab gets both a Rigidbody2D and a Rigidbody, and the engine adds both
    /// velocities to the position each frame.
    /// </summary>
    static GameObject EnemyPrefab(string name)
    {
        GameObject enemy = Engine.Prefab(name);
        enemy.AddComponent<Collider2D>();
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<SpriteRenderer>();
        enemy.AddComponent<Animator>();
        enemy.AddComponent<AudioSource>();
        enemy.AddComponent<EnemyDeathHandler>();
        return enemy;
    }

    public static void Frame()
    {
        // This is cleared before the frame, so a load during this very frame leaves fresh true for
        // Settle.
        fresh = false;
        Engine.Frame(Step);
    }

    public static void Run(float seconds)
    {
        // Rounds to the nearest frame count: 0.2 s gives 12 frames and 1.9 s gives 114.
        for (int frame = 0; frame < Math.Round(seconds / Step); frame++) Frame();
    }

    /// <summary>A scene just loaded has its first frame before the screen shows it.</summary>
    static void Settle()
    {
        // Runs at most one extra frame, so its Start and first Update run before the screen is
        // printed.
        if (fresh) Frame();
    }

    /// <summary>Calls the button's method on the loaded scene's object that has it, as its button would.</summary>
    public static bool Press(string name)
    {
        foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>().Where(s => ButtonScripts.Contains(s.GetType())))
        {
            // Only public, parameterless instance methods declared on the script's own class
            // match, and names are case-sensitive.
            MethodInfo button = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            // Update is excluded so that typing it cannot step a script outside a frame.
            if (button == null || name == "Update") continue;
            // The first script found with the method wins, in the order FindObjectsOfType returns
            // them.
            button.Invoke(script, null);
            return true;
        }
        return false;
    }

    static string Screen()
    {
        // Gives a line such as "scene 2 Shop | coins …", with one part added for each active text,
        // slider and panel.
        string shown = "scene " + Engine.sceneIndex + " " + Engine.sceneName;
        foreach (TextMeshProUGUI coins in Object.FindObjectsOfType<TextMeshProUGUI>()) shown += " | coins " + coins.text;
        foreach (Slider slider in Object.FindObjectsOfType<Slider>())
        {
            // The "0.#" format prints 72.35 as "72.4" and 100 as "100".
            shown += string.Format(CultureInfo.InvariantCulture, " | {0} {1:0.#}/{2:0.#}", slider.gameObject.name, slider.value, slider.maxValue);
        }
        // Only active objects are searched, so an inactive panel such as the pause panel is left
        // out until it is set active.
        string[] panels = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject.name).Where(n => n.StartsWith("Panel")).ToArray();
        if (panels.Length > 0) shown += " | shown: " + string.Join(", ", panels);
        foreach (Boss boss in Object.FindObjectsOfType<Boss>())
        {
            // Counts only enemies on active objects, so prefabs are never counted.
            int enemies = Object.FindObjectsOfType<Enemy1>().Length + Object.FindObjectsOfType<Enemy2>().Length;
            shown += " | enemies " + enemies + " | boss " + (boss.isDead ? "dead" : "alive");
        }
        return shown;
    }
}
