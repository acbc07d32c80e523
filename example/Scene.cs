// Stands in for the game's Unity scene: builds in code the objects that the scene would hold, with
// their inspector fields set. Sprites are blank placeholders and the clips are silent.
using System;
using Assets.Scripts.StructureControllers;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.UI;

internal class Scene
{
    public const float Ground = -1.92f;

    public GameController Game;
    public GameObject[] Panels;
    public LevelController Level;
    public Text GooText;
    public Necromancer Player;
    public TowerController Tower;
    public WallController LeftWall, RightWall;
    public CameraFollow Camera;
    public Background Sky;
    public Cloud[] Clouds;
    public CelestialOrbBezier Sun;
    public MusicPlayer Music;
    public SpawnController Spawner;
    public EnemyBehavior Knight;
    public FighterZombie Zombie;
    public GravestoneController Gravestone;

    /// <summary>
    /// Everything is active but the level, which StartGame shows, and the prefabs' root.
    /// </summary>
    public static Scene Build()
    {
        var scene = new Scene();
        GameObject prefabs = Make("Prefabs", null, 0f);
        prefabs.SetActive(false);
        BuildPrefabs(scene, prefabs.transform);

        var game = scene.Game = new GameObject("GameController").AddComponent<GameController>();
        game.TitleMusic = Sound(Make("TitleMusic", game.transform), "TitleMusic", 30f, true);
        game.TitleMusic.Play();
        game.CreditsMusic = Sound(Make("CreditsMusic", game.transform), "CreditsMusic", 30f, true);
        Transform canvas = Make("Canvas", null, 0f).transform;
        scene.Panels = new[]
        {
            game.StartPanel = Make("StartPanel", canvas),
            game.CreditPanel = Make("CreditPanel", canvas),
            game.GamePanel = Make("GamePanel", canvas),
            game.PausePanel = Make("PausePanel", canvas),
        };
        Button(game.StartPanel, "Start", game.StartGame);
        ViewSwitch(game.StartPanel, "Credits", GameController.Views.Credits, KeyCode.C);
        Button(game.StartPanel, "Quit", game.QuitGame);
        ViewSwitch(game.CreditPanel, "Back", GameController.Views.Start, KeyCode.B);
        Button(game.PausePanel, "Resume", game.ResumeGame);
        Button(game.PausePanel, "Quit", game.QuitGame);
        var hud = Make("HUD", game.GamePanel.transform).AddComponent<HUDController>();
        hud.GooLevelValue = scene.GooText = Make("GooValue", hud.transform).AddComponent<Text>();
        scene.GooText.text = "0";

        GameObject levelObject = Make("Level", null, 0f);
        levelObject.SetActive(false);
        var level = game.CurrentLevel = scene.Level = levelObject.AddComponent<LevelController>();
        Transform root = level.transform;
        level.graveStoneSource = new[] { scene.Gravestone.transform };
        level.fighterZombieSource = scene.Zombie.transform;
        GameObject battleCry = Make("BattleCry", root);
        level.knightBattleCry = new[] { Sound(battleCry, "BattleCry1", 2f), Sound(battleCry, "BattleCry2", 2f) };

        scene.Camera = Make("Main Camera", root, 0f, 0f, -10f).AddComponent<CameraFollow>();
        scene.Camera.xPositionFreedom = 5f;
        GameObject sky = Make("Sky", root, 0f, 0f, 10f);
        scene.Sky = sky.AddComponent<Background>();
        Renderer(sky);
        scene.Clouds = new[] { Cloud(root, "Cloud1", -6f, 3f), Cloud(root, "Cloud2", 8f, 4f) };
        GameObject sunObject = Make("Sun", sky.transform, 0f, 0f);
        Renderer(sunObject);
        var sun = scene.Sun = sunObject.AddComponent<CelestialOrbBezier>();
        sun.startingPoint = new Vector3(-12f, -2f, -1f);
        sun.endingPoint = new Vector3(12f, -2f, -1f);
        sun.curveFactor = 12f;
        sun.timeFactor = 0.05f;
        sun.Background = sky;

        GameObject musicObject = Make("Music", root);
        var music = scene.Music = musicObject.AddComponent<MusicPlayer>();
        music.dayIntro = Sound(musicObject, "dayIntro", 3f);
        music.dayLoop = Sound(musicObject, "dayLoop", 20f, true);
        music.nightLoop = Sound(musicObject, "nightLoop", 20f, true);

        GameObject playerObject = Make("Necromancer", root);
        var player = scene.Player = playerObject.AddComponent<Necromancer>();
        Renderer(playerObject);
        playerObject.AddComponent<Animator>();
        playerObject.AddComponent<Rigidbody2D>().drag = 5f;
        Box(playerObject, 1f);
        player.Speed = 4f;
        player.MaxHP = player.StartingHP = 10;

        scene.Tower = Structure<TowerController>(root, "Tower", 0f, 2f, 1, 20);
        scene.LeftWall = Structure<WallController>(root, "LeftWall", -8f, 1f, 2, 10);
        scene.RightWall = Structure<WallController>(root, "RightWall", 8f, 1f, 2, 10);
        scene.LeftWall.buildSound = Sound(scene.LeftWall.gameObject, "Build", 1f);
        scene.RightWall.buildSound = Sound(scene.RightWall.gameObject, "Build", 1f);

        Make("LeftSpawn", root, -20f).tag = "Spawn";
        Make("RightSpawn", root, 20f).tag = "Spawn";
        scene.Spawner = Make("Spawner", root, 0f).AddComponent<SpawnController>();
        scene.Spawner.Enemy = scene.Knight.gameObject;
        return scene;
    }

    static void BuildPrefabs(Scene scene, Transform root)
    {
        GameObject knight = Make("Knight", root);
        knight.tag = "Enemy";
        var enemy = scene.Knight = knight.AddComponent<EnemyBehavior>();
        Renderer(knight);
        knight.AddComponent<Animator>();
        Box(knight, 1f);
        enemy.attackSound = Sound(knight, "KnightAttack", 0.5f);
        enemy.MaxHP = enemy.StartingHP = 6;
        enemy.Damage = 2;
        enemy.Speed = 1.5f;
        enemy.AttackCooldownInSeconds = 1f;

        GameObject zombieObject = Make("FighterZombie", root);
        var zombie = scene.Zombie = zombieObject.AddComponent<FighterZombie>();
        Renderer(zombieObject);
        Box(zombieObject, 1f);
        zombie.MaxHP = zombie.StartingHP = 8;
        zombie.Damage = 3;
        zombie.Speed = 2f;
        zombie.AttackCooldownInSeconds = 1f;
        GameObject sounds = Make("Sounds", zombieObject.transform);
        zombie.randomSoundPlayer = sounds.AddComponent<RandomSoundPlayer>();
        zombie.randomSoundPlayer.sounds = new[] { Sound(sounds, "Groan", 1f), Sound(sounds, "Moan", 1.5f), Sound(sounds, "Growl", 2f) };

        GameObject grave = Make("Gravestone", root);
        scene.Gravestone = grave.AddComponent<GravestoneController>();
        Renderer(grave);
        Box(grave, 1f);
        scene.Gravestone.Halo = Halo(grave.transform, "Halo");
    }

    /// <summary>
    /// One sprite and halo per level, 0 to maxLevel, starting built at level 1.
    /// </summary>
    static T Structure<T>(Transform root, string name, float x, float width, int maxLevel, int hp) where T : StructureController, new()
    {
        GameObject gameObject = Make(name, root, x);
        var structure = gameObject.AddComponent<T>();
        Renderer(gameObject);
        Box(gameObject, width, 3f);
        structure.MaxLevel = maxLevel;
        structure.StartingLevel = 1;
        structure.MaxHP = structure.StartingHP = hp;
        structure.RBCollider = gameObject;
        structure.spriteStateMap = new StructureController.SpriteStateMap[maxLevel + 1];
        for (int level = 0; level <= maxLevel; level++)
            structure.spriteStateMap[level] = new StructureController.SpriteStateMap
            {
                Level = level,
                ObjectSprite = new Sprite(),
                Halo = Halo(gameObject.transform, "Halo" + level),
            };
        return structure;
    }

    static Cloud Cloud(Transform root, string name, float x, float y)
    {
        GameObject cloud = Make(name, root, x, y);
        Renderer(cloud);
        return cloud.AddComponent<Cloud>();
    }

    static GameObject Halo(Transform parent, string name)
    {
        GameObject halo = Make(name, parent);
        Renderer(halo);
        halo.SetActive(false);
        return halo;
    }

    static GameObject Make(string name, Transform parent, float x = 0f, float y = Ground, float z = 0f)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.transform.position = new Vector3(x, y, z);
        return gameObject;
    }

    static void Renderer(GameObject gameObject) => gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite();

    static void Box(GameObject gameObject, float width, float height = 2f) => gameObject.AddComponent<BoxCollider2D>().size = new Vector2(width, height);

    static AudioSource Sound(GameObject gameObject, string name, float seconds, bool loop = false)
    {
        var source = gameObject.AddComponent<AudioSource>();
        source.clip = AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        source.loop = loop;
        return source;
    }

    static void Button(GameObject panel, string name, Action onClick) =>
        Make(name, panel.transform, 0f, 0f).AddComponent<Button>().onClick.AddListener(onClick);

    static void ViewSwitch(GameObject panel, string name, GameController.Views view, KeyCode key)
    {
        var viewSwitch = Make(name, panel.transform, 0f, 0f).AddComponent<ViewSwitch>();
        viewSwitch.View = view;
        viewSwitch.Key = key;
        viewSwitch.gameObject.AddComponent<Button>().onClick.AddListener(viewSwitch.ChangeView);
    }
}
