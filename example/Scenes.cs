// The build settings: scene 0 MainMenu and scene 1 Level, each built in code from the objects
// that the scripts need, as Unity's scene files would hold them. No art: nothing is drawn.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder creates its objects with Make or new GameObject, then wires the scripts' fields in
/// three ways: by direct assignment, by out parameters and by Fill, which also reaches private
/// serialized fields.
/// </summary>
public static class Scenes
{
    public static void Register() => Engine.BuildSettings = new (string, Action)[] { ("MainMenu", MainMenu), ("Level", Level) };

    static void MainMenu()
    {
        var menu = Make("MainMenu").AddComponent<MainMenu>();
        var loading = Make("LoadingScreen").AddComponent<LoadingScreen>();
        // MakeButton puts the Text and the Button on one object named after the caption. The out
        // argument stores that Text straight into the menu's field.
        menu.NewgameButton = MakeButton("New Game", menu.transform, loading.NewGameLoading, out menu.NewGameText);
        menu.ContinueButton = MakeButton("Continue", menu.transform, loading.ContinueLoading, out menu.ContinueText);
        menu.ShowControlsButton = MakeButton("Show Controls", menu.transform, () => { }, out menu.ShowControlsText);
        menu.QuitButton = MakeButton("Quit", menu.transform, menu.QuitGame, out menu.QuitText);
        menu.SpaceValidate = Label("SpaceValidate", "Press Space", menu.transform);
        menu.ControlsPanel = Make("ControlsPanel", menu.transform);
        Label("Controls", "Arrows: run, jump, crouch  D: attack  A: hide  E: sand attack  Z: backslide  P: pause", menu.ControlsPanel.transform);

        loading.NewGameCanvas = Make("NewGameCanvas", loading.transform);
        loading.NewGameSlider = Make("NewGameSlider", loading.NewGameCanvas.transform).AddComponent<Slider>();
        loading.NewGameText = Label("NewGameText", "", loading.NewGameCanvas.transform);
        // The canvas is hidden before the scene runs. Its slider and text are children, so
        // FindObjectsOfType and the printed screen skip them until the canvas is set active again.
        loading.NewGameCanvas.SetActive(false);
        loading.ContinueCanvas = Make("ContinueCanvas", loading.transform);
        loading.ContinueSlider = Make("ContinueSlider", loading.ContinueCanvas.transform).AddComponent<Slider>();
        loading.ContinueText = Label("ContinueText", "", loading.ContinueCanvas.transform);
        loading.ContinueCanvas.SetActive(false);

        var music = Make("MusicControl");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicControl>().musicCanBePaused = true;
    }

    /// <summary>
    /// Layer numbers become LayerMask bits as 1 &lt;&lt; layer, so Ground 8 gives mask 256 and
    /// EnnemyLayer 10 gives 1024.
    /// </summary>
    const int Ground = 8, PlayerLayer = 9, EnnemyLayer = 10, SandLayer = 11;

    static void Level()
    {
        // GroundLeft, centred at -4 and 22 wide, covers x -15 to 7. GroundRight, at 12.5 and 5
        // wide, covers 10 to 15. The gap from 7 to 10 lies above the KillZone trigger, which spans
        // 5.5 to 11.5 at y -8.
        Box(Make("GroundLeft", null, -4, -3), 22, 1).gameObject.layer = Ground;
        Box(Make("GroundRight", null, 12.5f, -3), 5, 1).gameObject.layer = Ground;
        // The thin Edge triggers sit 0.3 inside each ground border: at -14.7 and 14.7 near the
        // outer ends, and at 6.7 and 10.3 on either side of the gap.
        foreach (float x in new[] { -14.7f, 6.7f, 10.3f, 14.7f })
            Box(Make("Edge", null, x, -2), 0.2f, 1, true).gameObject.tag = "Edge";
        Box(Make("KillZone", null, 8.5f, -8), 6, 1, true).gameObject.AddComponent<DontDestroyOnload>();

        var plat = Make("UpDownPlat", null, -5.5f, -2.65f);
        plat.AddComponent<Rigidbody2D>().isKinematic = true;
        var platform = Make("Platform", plat.transform);
        platform.layer = Ground;
        Box(platform, 2, 0.3f);
        Box(platform, 2, 0.6f, true);
        // PositionB is a child 2 units above the root, so the platform's second point moves with
        // the root. Field names given to Fill must match the script's fields exactly, "platForm"
        // included.
        Fill(plat.AddComponent<UpDownPlat>(), "platForm", platform.transform, "positionB", Make("PositionB", plat.transform, 0, 2).transform, "speed", 1f);

        // The one-way platform is a solid box 0.1 thick with a trigger child below it. Centred
        // 0.125 down and 0.35 high, the trigger spans from 0.3 below the platform's centre up to
        // its top at 0.05.
        var oneWay = Make("OneWay", null, -12.5f, -1.35f);
        oneWay.layer = Ground;
        oneWay.AddComponent<Rigidbody2D>().isKinematic = true;
        Box(oneWay, 2, 0.1f);
        Box(Make("Below", oneWay.transform, 0, -0.125f), 2, 0.35f, true);
        oneWay.AddComponent<ignoreCollision>();

        var sand = Make("SandAttack");
        sand.tag = "SandAttack";
        sand.layer = SandLayer;
        sand.AddComponent<Rigidbody2D>().isKinematic = true;
        Box(sand, 0.5f, 0.5f, true);
        sand.AddComponent<SpriteRenderer>();
        // With this Animator the lone state plays for 0.5 s and sends FinishSand as its time
        // passes 0.5. It then restarts itself, since layer 0 has no other state and the first
        // state is the fallback.
        sand.AddComponent<Animator>().AddState(0, "Sand", "", null, 0.5f, null, (0.5f, "FinishSand"));
        Fill(sand.AddComponent<SandAttackEffect>(), "speed", 5f);
        var heal = Make("Heal");
        Box(heal, 0.5f, 0.5f, true);
        heal.AddComponent<heal>();

        var player = Make("Player", null, -10, -2);
        player.tag = "Player";
        player.layer = PlayerLayer;
        player.AddComponent<Rigidbody2D>();
        Box(player, 0.5f, 1);
        var animator = player.AddComponent<Animator>();
        animator.AddState(0, "Idle", "", null);
        // When several parameters hold, the Animator moves to the state added first, so Attack,
        // SandAttack and BackSlide win over Crounch and Run. Each timed event is sent by name to
        // the player's scripts as the state's clock passes it.
        animator.AddState(0, "Attack", "Attack", "attack", 0.4f, null, (0.1f, "ActiveTriggerAttack"), (0.3f, "DisableTriggerAttack"), (0.4f, "AttackedFalse"));
        animator.AddState(0, "SandAttack", "Attack", "sandattack", 0.5f, new SandAttack(), (0.2f, "SkillSandAttack"), (0.4f, "DisableTriggerAttack"));
        animator.AddState(0, "BackSlide", "Attack", "backslide", 0.3f, null, (0.2f, "SkillBackSlide"), (0.3f, "DisableTriggerAttack"));
        animator.AddState(0, "Crounch", "", "crounch");
        animator.AddState(0, "Run", "", "speed");
        animator.AddState(1, "Grounded", "", null);
        animator.AddState(1, "Jump", "", "jump");
        animator.AddState(1, "Fall", "Fall", "fall");
        animator.AddState(1, "Land", "", "land", 0.1f, null, (0.1f, "LandFalse"));
        player.AddComponent<SpriteRenderer>();
        var p = player.AddComponent<Player>();
        p.Level = 5;
        p.head = Make("Head", player.transform, 0, 0.5f).transform;
        p.combatText = Make("CombatTextPosition", player.transform, 0, 0.8f).transform;
        var attackRange = Make("AttackRange", player.transform, 0.45f, 0);
        attackRange.AddComponent<AttackTrigger>();
        p.AttackRange = Box(attackRange, 0.5f, 0.8f, true);
        p.AttackRange.enabled = false;
        var hud = Make("HUD").transform;
        p.LevelShower = Label("Level", "", hud);
        // The ground points sit at the feet. The player's box is 1 high and centred, so its bottom
        // is at local y -0.5, and point B reaches 0.1 below it.
        Fill(p, "groundPointA", Make("GroundPointA", player.transform, -0.2f, -0.5f).transform,
            "groundPointB", Make("GroundPointB", player.transform, 0.2f, -0.6f).transform, "groundRadius", 0.2f,
            "whatIsGround", (LayerMask)(1 << Ground), "whatIsEnnemy", (LayerMask)(1 << EnnemyLayer), "jumpForce", 300f,
            "HpContent", Img("HpContent", hud), "ValueHp", Label("ValueHp", "", hud),
            "Manacontent", Img("ManaContent", hud), "ValueMana", Label("ValueMana", "", hud),
            "HiddingContent", Img("HiddingContent", hud), "HiddingDisable", Img("HiddingDisable", hud),
            "BackSlideContent", Img("BackSlideContent", hud), "BackSlideDisable", Img("BackSlideDisable", hud),
            "SandAttackContent", Img("SandAttackContent", hud), "SandAttackDisable", Img("SandAttackDisable", hud),
            "SandEffect", Engine.Prefab(sand), "SkillSandPosition", Make("SkillSandPosition", player.transform, 0.6f, 0).transform,
            "DoubleAttackffect", Engine.Prefab(Make("DoubleAttackEffect")),
            "DoubleAttackPosition", Make("DoubleAttackPosition", player.transform, 0.5f, 0).transform);

        Engine.Prefab(heal);
        // One Momie stands on each ground piece: x 2 lies within GroundLeft's -15 to 7, and x 12.5
        // within GroundRight's 10 to 15.
        MakeMomie(2, heal);
        MakeMomie(12.5f, heal);

        var camera = Make("Caméra");
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        Fill(camera.AddComponent<Caméra>(), "xMin", -7f, "xMax", 8f, "yMin", -1f, "yMax", 3f);
        var fade = Make("Fade");
        Fill(fade.AddComponent<Fade>(), "thisRenderSprite", fade.AddComponent<SpriteRenderer>(), "Faded", fade, "fadeSpeed", 1f);
        Make("ShowCursorFalse").AddComponent<ShowCursorFalse>();

        // This object is made with new GameObject rather than Make, so it has no parent and sits
        // at the origin. Adding the RectTransform replaces the plain Transform in the first
        // component slot.
        var text = new GameObject("CombatText");
        text.AddComponent<RectTransform>();
        text.AddComponent<Text>();
        text.AddComponent<Outline>();
        text.AddComponent<CombatText>();
        var combat = Make("CombatTextManager").AddComponent<CombatTextManager>();
        combat.CombatText = Engine.Prefab(text);
        combat.speed = 1;
        combat.direction = new Vector3(0, 1, 0);
        combat.fadeTime = 1;
        combat.CbtCanvasTransform = new GameObject("CombatCanvas").AddComponent<RectTransform>();

        var settings = Make("Settings").AddComponent<Settings>();
        var pause = Make("PauseMenu").AddComponent<PauseMenu>();
        var canvas = pause.PauseMenuCanvas = Make("PauseMenuCanvas", pause.transform);
        pause.ResumeButton = MakeButton("Resume", canvas.transform, pause.Resume, out _);
        pause.RestartButton = MakeButton("Restart", canvas.transform, pause.RestartLevel, out _);
        pause.ButtonSetting = MakeButton("Audio", canvas.transform, () => { }, out _);
        pause.PlayerStats = MakeButton("Stats", canvas.transform, () => { }, out _);
        pause.MenuButton = MakeButton("Main Menu", canvas.transform, pause.MainMenu, out _);
        pause.Audio = Make("AudioPanel", canvas.transform);
        settings.Volume = Make("Volume", pause.Audio.transform).AddComponent<Slider>();
        pause.PlayerStatImage = Make("StatsPanel", canvas.transform);
        pause.Stat = Label("Stat", "", pause.PlayerStatImage.transform);
        var music = Make("MusicControl");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicControl>();
    }

    /// <summary>
    /// Builds one enemy at (x, -2). The same Vision trigger, 3 wide and so reaching 1.5 to each
    /// side, goes to both EnnemySight and Momie. The single MeleRange point 0.4 ahead is wrapped in
    /// an array.
    /// </summary>
    static void MakeMomie(float x, GameObject heal)
    {
        var o = Make("Momie", null, x, -2);
        o.tag = "Ennemy";
        o.layer = EnnemyLayer;
        o.AddComponent<Rigidbody2D>();
        var body = Box(o, 0.5f, 1);
        var animator = o.AddComponent<Animator>();
        animator.AddState(0, "Idle", "", null);
        animator.AddState(0, "Attack", "", "attack", 0.5f, null, (0.3f, "Attackeffect"), (0.5f, "ResetAttack"));
        animator.AddState(0, "Damaged", "", "damaged", 0.3f);
        animator.AddState(0, "Walk", "", "speed");
        o.AddComponent<SpriteRenderer>();
        var vision = Box(Make("Vision", o.transform), 3, 1, true);
        Fill(vision.gameObject.AddComponent<EnnemySight>(), "momivisionTrigger", vision);
        var momie = o.AddComponent<Momie>();
        momie.combatText = Make("CombatTextPosition", o.transform, 0, 0.8f).transform;
        momie.HealEffect = heal;
        Fill(momie, "playerLayer", (LayerMask)(1 << PlayerLayer), "melerange", new[] { Make("MeleRange", o.transform, 0.4f, 0).transform },
            "momivisionTrigger", vision, "WhatDoesBlind", (LayerMask)(1 << SandLayer), "PlayerAttackRange", (LayerMask)(1 << PlayerLayer),
            "BodyCollider", body, "HpContent", Img("MomieHp", o.transform), "HpDisable", Img("MomieHpDisable", o.transform));
    }

    /// <summary>
    /// SetParent keeps the world position, which is the origin for a new object, and only then is
    /// the local offset set, so x and y are measured from the parent. In the other order they would
    /// be world coordinates turned into a local offset.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent);
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    /// <summary>
    /// Each call adds another collider, so one object can hold several, as Platform does with its
    /// solid box and its trigger.
    /// </summary>
    static BoxCollider2D Box(GameObject o, float width, float height, bool trigger = false)
    {
        var box = o.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static Image Img(string name, Transform parent) => Make(name, parent).AddComponent<Image>();

    static Text Label(string name, string text, Transform parent)
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// The label's object is named after the caption and also carries the Button, so the button can
    /// be found by its text.
    /// </summary>
    static Button MakeButton(string text, Transform parent, Action onClick, out Text label)
    {
        label = Label(text, text, parent);
        var button = label.gameObject.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    // Sets serialized fields, private ones too, as Unity's scene loading does.
    static T Fill<T>(T target, params object[] fieldsAndValues)
    {
        // Arguments come in name-value pairs, so an odd count makes fieldsAndValues[i + 1] throw.
        // A name that matches no field of T, or a private field declared only in a base class,
        // makes GetField return null, and the SetValue call then throws.
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
            typeof(T).GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, fieldsAndValues[i + 1]);
        return target;
    }
}
