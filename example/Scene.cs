// The host's part: builds in code the scene that Unity's scene, prefabs, animator controllers and project
// settings would hold, wired as the Inspector would wire it, and runs it on typed commands. Art and audio are blank.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    /// <summary>
    /// The fixed list of 25 sound names; the constructor adds 14 more, seven per fighter, so
    /// Audiomanager gets 39 sounds in all.
    /// </summary>
    static readonly string[] sounds =
    {
        "menu_ost", "ingame_ost", "grounded", "dash", "shield_hit", "shield_break", "hit_s1", "hit_s2", "no_energy", "sub",
        "jutsu", "narutoclone", "narutoSK", "rasengan_sound", "rasengan", "massiverasengan", "shuriken_flying",
        "shuriken_hit_player", "shuriken_hit_rock", "firestyle", "fbjutsu", "Fireball_sound", "fire_ball_explode",
        "chidori", "chidori_sound",
    };

    public Menu_Manager menu;
    public Audiomanager audio;
    public game_ui gui;
    public Game_manager manager;
    public Transform p1_parent, p2_parent;
    GameObject canvas;
    readonly List<Camera> cameras = new List<Camera>();

    public stats1 P1 => p1_parent.GetComponentInChildren<stats1>();
    public stats1 P2 => p2_parent.GetComponentInChildren<stats1>();

    public Scene()
    {
        // GameObject.all, the timers, held keys, time scale and cursor are static, so a second
        // Scene would otherwise inherit the last one's objects and state.
        PlayerLoop.Reset();
        // The ground and the platform below are put on layer 8, so the layer's name must be
        // registered before anything asks LayerMask for it.
        LayerMask.names[8] = "ground";
        Input.axes["Horizontal"] = (KeyCode.D, KeyCode.A);
        Input.axes["Horizontal1"] = (KeyCode.RightArrow, KeyCode.LeftArrow);
        var scene = new GameObject("Scene");
        // While the root is inactive, Attach runs no Activated, so no Awake fires until every
        // field below is wired; SetActive(true) at the end wakes the whole tree at once.
        scene.SetActive(false);
        var root = scene.transform;

        audio = Make("Audiomanager", root).AddComponent<Audiomanager>();
        // Fourteen more names come from two fighter prefixes times seven suffixes, e.g. "naruto" +
        // "hurt1" gives "narutohurt1".
        audio.sounds = sounds.Concat(new[] { "naruto", "sasuke" }.SelectMany(n =>
                new[] { "hit1", "hit2", "hurt1", "hurt2", "veryhurt", "jump", "charge" }.Select(s => n + s)))
            .Select(n => new Sound { name = n, clip = new AudioClip { name = n, length = n.EndsWith("ost") ? 600 : 1 }, volume = n.EndsWith("ost") ? 0.3f : 0.5f, pitch = 1 })
            .ToArray();

        var main_cam = Make("Main Camera", root);
        manager = Make("Game_manager", root).AddComponent<Game_manager>();
        // Every camera goes into cameras, so Show can report which ones are active.
        manager.main_cam = main_cam.AddComponent<Camera>();
        cameras.Add(manager.main_cam);
        // The three sub points sit at x 0, -6 and 6, at y -2.
        manager.subPoints = new[] { Make("sub_point0", root, 0, -2).transform, Make("sub_point1", root, -6, -2).transform, Make("sub_point2", root, 6, -2).transform };

        // A 30 × 2 box centred at y -4 puts the ground's top surface at y -3.
        var ground = Make("ground", root, 0, -4);
        ground.tag = "ground";
        ground.layer = 8;
        Box(ground, 30, 2);
        // The borders are 1 wide at x ±9.5, so their inner faces are at x ±9.
        foreach (var x in new[] { -9.5f, 9.5f }) Box(Make("border", root, x, 0), 1, 20).gameObject.tag = "Border";
        var platform = Make("platform", root, 0, 1.2f);
        platform.tag = "platform";
        platform.layer = 8;
        // The platform is 3 × 0.4 at y 1.2, so its top is at y 1.4.
        Box(platform, 3, 0.4f);

        canvas = Make("Canvas", root);
        // The order matters: buttons[0], [1] and [2] are wired by index to start_Btn, controls and
        // settings below.
        var buttons = new[] { "start_Btn", "controls_Btn", "settings_Btn" }.Select(n => Make(n, canvas.transform).AddComponent<Button>()).ToArray();
        var menu_bg = Make("menu_bg", canvas.transform);
        var volume = Make("volume_panel", canvas.transform, active: false);
        var controls = Make("controls_panel", canvas.transform, active: false);
        // The select panel sits in a menu object of Menu_Ui, so that Swap_Ui(true) hides it with the menu.
        var menu_screen = Make("menu_screen", canvas.transform);
        var select = Make("character_select", menu_screen.transform, active: false);
        Make("naruto_portrait", select.transform, -2, 1);
        Make("sasuke_portrait", select.transform, 2, 1);
        var p1_select = Make("P1_select", select.transform);
        // P1_select starts shown and P2_select hidden inside the hidden select panel.
        var p2_select = Make("P2_select", select.transform, active: false);
        var indicator = Make("indicator", select.transform, active: false);
        var pause = Make("pause_msg", canvas.transform, active: false);
        var hud = Make("game_ui", canvas.transform, active: false);
        gui = hud.AddComponent<game_ui>();
        // Each bar is a Slider under the HUD, with the stub's defaults of 0 to 1 until something
        // sets it.
        Slider Bar(string n) => Make(n, hud.transform).AddComponent<Slider>();
        (gui.p1_H, gui.p1_E, gui.p1_S) = (Bar("p1_health"), Bar("p1_energy"), Bar("p1_shield"));
        (gui.p2_H, gui.p2_E, gui.p2_S) = (Bar("p2_health"), Bar("p2_energy"), Bar("p2_shield"));
        gui.P1_points = Make("p1_points", hud.transform).AddComponent<Image>();
        gui.P2_points = Make("p2_points", hud.transform).AddComponent<Image>();
        // Seven hidden point images per player, named like p1_points0 to p1_points6.
        Image[] Points(string p) => Enumerable.Range(0, 7).Select(i => Make(p + "_points" + i, hud.transform, active: false).AddComponent<Image>()).ToArray();
        gui.P1_points_ui = Points("p1");
        gui.P2_points_ui = Points("p2");
        // Each point image gets a sprite named after the image, so any of these sprites that ends
        // up on P1_points or P2_points is printed by Show under that name.
        foreach (var image in gui.P1_points_ui.Concat(gui.P2_points_ui)) image.sprite = new Sprite { name = image.name };
        // Three sub-log objects per player, all active, so Show counts 3 subs for each side at the
        // start.
        gui.sub_log_p1 = Enumerable.Range(1, 3).Select(i => Make("p1_sub" + i, hud.transform)).ToArray();
        gui.sub_log_p2 = Enumerable.Range(1, 3).Select(i => Make("p2_sub" + i, hud.transform)).ToArray();

        // The player parents start empty, so P1 and P2 return null until a fighter is placed under
        // them.
        p1_parent = Make("P1", root).transform;
        p2_parent = Make("P2", root).transform;
        menu = Make("Menu_Manager", root).AddComponent<Menu_Manager>();
        // Set reaches private fields by reflection, so each string must match the field name
        // exactly; a misspelt name makes GetField return null and SetValue throw.
        Set(menu, "start_Btn", buttons[0]);
        Set(menu, "controls", buttons[1]);
        Set(menu, "settings", buttons[2]);
        // Both fighters are built here as inactive templates under the root: index 0 is Naruto and
        // index 1 is Sasuke.
        Set(menu, "Ingame_characters", new[] { Naruto(root), Sasuke(root) });
        Set(menu, "CharacterSelect_UI", new[] { select });
        // Menu_Ui holds the three buttons and menu_screen, which contains the select panel.
        Set(menu, "Menu_Ui", buttons.Select(b => b.gameObject).Append(menu_screen).ToArray());
        Set(menu, "Game_Ui", new[] { hud });
        Set(menu, "Settings_Ui", new[] { controls });
        Set(menu, "player1_select", new[] { p1_select });
        Set(menu, "player2_select", new[] { p2_select });
        Set(menu, "settings_volume_Ui", volume);
        Set(menu, "PauseMSg", pause);
        Set(menu, "menu_bg", menu_bg);
        // The "slider" command indexes this array, so 0 is sfx (0.5), 1 is ingame (0.3) and 2 is
        // menu (0.3).
        menu.sliders = new[] { ("sfx_slider", 0.5f), ("ingame_slider", 0.3f), ("menu_slider", 0.3f) }
            .Select(s => { var slider = Make(s.Item1, volume.transform).AddComponent<Slider>(); slider.value = s.Item2; return slider; }).ToArray();
        // Player 1 starts at x -3 and player 2 at x 3, both at y -2.
        menu.player1_Pos = Make("player1_Pos", root, -3, -2).transform;
        menu.player2_Pos = Make("player2_Pos", root, 3, -2).transform;
        menu.p1_parent = p1_parent;
        menu.p2_parent = p2_parent;
        menu.gui = gui;
        menu.indicator = indicator;

        // This runs Awake for every component in the order it was added, walking only children
        // whose activeSelf is true.
        scene.SetActive(true);
        // One frame runs Start on the scripts that are now active, then the first FixedUpdate and
        // Update.
        PlayerLoop.Step();
    }

    // What both fighters have: body, feet, indicators, effects, shield, hitbox, chakra ray and the common scripts.
    GameObject Fighter(string name, Transform root, RuntimeAnimatorController controller)
    {
        // The fighter is inactive, so the Awake calls of the components below run in this order
        // when it is first activated.
        var f = Make(name, root, 0, -2, active: false);
        f.tag = "character";
        var stats = f.AddComponent<stats1>();
        var attack = f.AddComponent<attacking>();
        var move = f.AddComponent<player_moving>();
        var moves = f.AddComponent<Movesets>();
        var anim_man = f.AddComponent<Animation_manager>();
        var animator = f.AddComponent<Animator>();
        animator.runtimeAnimatorController = controller;
        stats.rb = f.AddComponent<Rigidbody2D>();
        (stats.animator, stats.scrip, stats.movement, stats.moves, stats.anim_man) = (animator, attack, move, moves, anim_man);
        // Both indicators sit 1.3 above the fighter's centre and start hidden.
        stats.player_indicator1 = Make("player_indicator1", f.transform, 0, 1.3f, false);
        stats.player_indicator2 = Make("player_indicator2", f.transform, 0, 1.3f, false);
        (attack.stats, attack.movement) = (stats, move);
        (move.stats, move.scrip, move.animator) = (stats, moves, animator);
        Set(move, "anim_man", anim_man);
        // The body box is 0.8 × 2 around the fighter's centre, so it spans y -1 to 1 and x -0.4 to
        // 0.4.
        Set(move, "body_collider", Box(f, 0.8f, 2));
        // At local y -1, groundpoint sits on the bottom edge of the body box.
        Set(move, "groundpoint", Make("groundpoint", f.transform, 0, -1).transform);
        (moves.stats, moves.manager, moves.anim_man, moves.animator, moves.move, moves.scrip) = (stats, manager, anim_man, animator, move, attack);
        // Each effect name gives two particle systems, e.g. charge_effect1 and charge_effect2.
        ParticleSystem[] Effects(string n) => new[] { Make(n + "1", f.transform).AddComponent<ParticleSystem>(), Make(n + "2", f.transform).AddComponent<ParticleSystem>() };
        moves.ChargeEffects = Effects("charge_effect");
        moves.ChargeEffects2 = Effects("super_charge_effect");
        moves.Shield = Make("shield", f.transform, 0.5f, 0, false);
        // The hitbox trigger spans local x 0.4 to 1.2, just past the body box. It starts hidden,
        // and each attack clip's curve shows it through its child name "hitbox".
        Box(Make("hitbox", f.transform, 0.8f, 0, false), 0.8f, 1, true);
        // The chakra_ray trigger spans local x 0.5 to 5.5; the start_special clips show it from
        // 0.05 s to 0.3 s.
        Box(Make("chakra_ray", f.transform, 3, 0, false), 5, 1, true);
        anim_man.animator = animator;
        return f;
    }

    GameObject Naruto(Transform root)
    {
        var c = Controller();
        // Each event names a method that Animator.Tick calls on every MonoBehaviour of the fighter
        // that has a method by that name.
        c.clips["Player_secondary_attack"] = Clip(0.3f, (0.1f, "Shuriken"));
        c.clips["Player_ultimate_attack"] = Clip(1f, (0.05f, "KunaiThrow"), (0.5f, "Start_R"));
        c.clips["rasengan"] = Clip(0.6f, (0.5f, "Rasengan"));
        c.clips["start_special"] = Shown(Clip(0.6f, (0.35f, "Trigger_special"), (0.5f, "clones_start")), "chakra_ray", 0.05f, 0.3f);
        // Events at the same time run in list order, so Special_end runs before removeClones at
        // 1.9 s. Tick stops calling the clip's events once a handler calls Play, so an event
        // listed after one that switches state does not run.
        c.clips["clones_rasengan"] = Shown(Shown(Clip(2f, (0.05f, "clones_cutscene"), (0.3f, "damage_enemy"), (0.4f, "knock_enemy_left"),
            (0.6f, "damage_enemy"), (0.7f, "knock_enemy_right"), (0.9f, "damage_enemy"), (1.1f, "stop_enemy"), (1.2f, "damage_enemy"),
            (1.5f, "cloneDamage"), (1.9f, "Special_end"), (1.9f, "removeClones")), "clone1", 0.05f, 1.9f), "clone2", 0.05f, 1.9f);
        var f = Fighter("naruto", root, c);
        var stats = f.GetComponent<stats1>();
        var n = f.AddComponent<naruto_moves>();
        (n.movesets, n.stats, n.manager, n.animator, n.move) = (stats.moves, stats, manager, stats.animator, stats.movement);
        n.cutscene_cam = CutsceneCam("naruto_cutscene_cam", root);
        n.player_cutscene_Pos = Make("naruto_cutscene_Pos", root, 1, -2).transform;
        n.player_cutscene_Pos2 = Make("naruto_cutscene_Pos2", root, 0.5f, -2).transform;
        n.naruto_RasenganPos = Make("naruto_RasenganPos", root, -3, -2).transform;
        n.naruto_RasenganPos2 = Make("naruto_RasenganPos2", root, -4, -2).transform;
        n.Nar_Enemy_Ras = Make("Nar_Enemy_Ras", root, -1, -2).transform;
        n.enemy_Clone_Ras = Make("enemy_Clone_Ras", root, -1, -2).transform;

        n.clone = Make("shadow_clone", f.transform, 2.5f, 0, false);
        Box(n.clone, 4, 1.5f, true);
        n.clone.AddComponent<shadowClone>().naruto = n;
        // Animator.Activated plays the default state on every activation, so the clone's 0.8 s
        // clip restarts each time the clone is shown.
        var cloneController = new RuntimeAnimatorController { defaultState = "clone" };
        // An event exactly at the clip's length still fires, on the tick where the time passes the
        // end, because Tick includes events up to the length on that tick.
        cloneController.clips["clone"] = Clip(0.8f, (0.8f, "end_"));
        n.clone.AddComponent<Animator>().runtimeAnimatorController = cloneController;
        n.clones = new[] { Make("clone1", f.transform, active: false), Make("clone2", f.transform, active: false) };

        n.kunai = Projectile("kunai", f, 0.9f, 0.4f, 0.3f, 0.1f, true);
        var k = n.kunai.AddComponent<kunai1>();
        (k.movesets, k.character_GO) = (n, f);
        n.shuriken = Projectile("shuriken", f, 1.2f, 0.3f, 0.3f, 0.3f, false);
        n.shuriken.AddComponent<shuriken>().parent_ = f;
        n.shuriken.AddComponent<Animator>();
        return f;
    }

    GameObject Sasuke(Transform root)
    {
        var c = Controller();
        c.clips["Player_secondary_attack"] = Clip(0.4f, (0.2f, "FlameJutsu"));
        c.clips["Player_ultimate_attack"] = Clip(1.2f, (0.1f, "chidoriRun"), (0.5f, "Chidori_AOE"), (1f, "chidori_fail"));
        c.clips["chidori"] = Clip(1f, (0.6f, "chidoriDamage"), (0.8f, "ChidoriHit"));
        c.clips["start_special"] = Shown(Clip(0.6f, (0.35f, "Trigger_special"), (0.5f, "barage_start")), "chakra_ray", 0.05f, 0.3f);
        c.clips["sasuke_Barage"] = Clip(2f, (0.2f, "damage_enemy"), (0.4f, "damage_enemy"), (0.6f, "knock_enemy_up"), (0.8f, "damage_enemy"),
            (1f, "knock_enemy_down"), (1.2f, "damage_enemy"), (1.5f, "re_appear"), (1.9f, "Special_end"));
        var f = Fighter("sasuke", root, c);
        var stats = f.GetComponent<stats1>();
        var s = f.AddComponent<sasuke_moves>();
        (s.movesets, s.stats, s.manager, s.animator, s.move) = (stats.moves, stats, manager, stats.animator, stats.movement);
        s.cutscene_cam = CutsceneCam("sasuke_cutscene_cam", root);
        s.Chidori_Pos = Make("Chidori_Pos", root, -1, -2).transform;
        s.Chi_Enemy_Pos = Make("Chi_Enemy_Pos", root, 0.5f, -2).transform;
        s.sasuke_special_pos = Make("sasuke_special_pos", root, -1, -2).transform;
        s.sasuke_special_pos2 = Make("sasuke_special_pos2", root, 1.5f, -2).transform;
        s.enemy_special_pos = Make("enemy_special_pos", root, 0, -2).transform;
        s.FbPoint = Make("FbPoint", f.transform, 1.2f, 0.2f).transform;
        // The fireball is a trigger spanning local x 0.95 to 1.45, ahead of the 0.4 half-width of
        // the body.
        s.fireball = Projectile("fireball", f, 1.2f, 0.2f, 0.5f, 0.5f, true);
        s.fireball.AddComponent<fireball1>().parent_ = f;
        // The default "fireball" state has no clip, so Tick does nothing until the "explode"
        // trigger plays "explosion". That state has no exit, so it stays there after BurnOut at
        // 0.1 s.
        var fire = new RuntimeAnimatorController { defaultState = "fireball" };
        fire.clips["explosion"] = Clip(0.3f, (0.1f, "BurnOut"));
        fire.triggers["explode"] = "explosion";
        s.fireball.AddComponent<Animator>().runtimeAnimatorController = fire;
        return f;
    }

    // The fighter's states: the jump, the three attacks that triggers start and that end back in idle, the knockback.
    static RuntimeAnimatorController Controller()
    {
        // Player_idle has no clip, so an idle fighter's Tick only applies triggers and fires no
        // events.
        var c = new RuntimeAnimatorController { defaultState = "Player_idle" };
        c.clips["Player_jump"] = Clip(0.4f, (0f, "StartJump"), (0.3f, "StopJump"));
        c.clips["Player_knock_back"] = Clip(0.5f, (0.5f, "Recovered_"));
        for (int i = 1; i <= 3; i++)
        {
            var state = "Player_attack_" + i;
            var events = new List<(float, string)> { (0.1f, "play_hit_sound"), (0.1f, "DealDamage") };
            if (i == 3) events.Add((0.12f, "KnockBack"));
            // Keys 0→0, 0.02→1 and 0.08→0 show the hitbox from 0.02 s of the 0.16 s clip until
            // 0.08 s, about three 0.02 s frames. DealDamage at 0.1 s comes after the hitbox is
            // hidden again.
            c.clips[state] = Shown(Clip(0.16f, events.ToArray()), "hitbox", 0.02f, 0.08f);
            // Sending trigger atk2 while Player_attack_2 is already playing does not restart it,
            // because Tick skips a trigger that leads to the current state.
            c.triggers["atk" + i] = state;
            // When the 0.16 s clip ends, Tick plays Player_idle.
            c.exits[state] = "Player_idle";
        }
        return c;
    }

    static AnimationClip Clip(float length, params (float time, string function)[] events) => new AnimationClip
    {
        length = length,
        events = events.Select(e => new AnimationEvent { time = e.time, functionName = e.function }).ToArray(),
    };

    static AnimationClip Shown(AnimationClip clip, string child, float from, float to)
    {
        // The stepped curve hides the child from 0, shows it from `from` and hides it from `to`.
        // Play also hides every curve child of the state it leaves, so a child is not left shown
        // when the state is cut short.
        clip.SetCurve(child, typeof(GameObject), "m_IsActive", new AnimationCurve(new Keyframe(0, 0), new Keyframe(from, 1), new Keyframe(to, 0)));
        return clip;
    }

    // An inactive template under its fighter, clear of the fighter's colliders.
    static GameObject Projectile(string name, GameObject fighter, float x, float y, float w, float h, bool trigger)
    {
        var p = Make(name, fighter.transform, x, y, false);
        // With gravity off, the copies move only as their scripts drive them.
        p.AddComponent<Rigidbody2D>().gravityScale = 0;
        Box(p, w, h, trigger);
        return p;
    }

    Camera CutsceneCam(string name, Transform root)
    {
        // Cutscene cameras start inactive but are listed in cameras, so Show names them only while
        // they are active.
        var cam = Make(name, root, active: false).AddComponent<Camera>();
        cameras.Add(cam);
        return cam;
    }

    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        // The parent is set before localPosition, so x and y are relative to the parent.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        // A child made active under an inactive parent is not activated until the parent
        // activates.
        go.SetActive(active);
        return go;
    }

    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(w, h);
        box.isTrigger = trigger;
        return box;
    }

    // What the Inspector does for a [SerializeField] private field.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    // One typed command; returns what it prints.
    public string Run(string line)
    {
        // Everything after '#' is dropped and the words split on runs of spaces, e.g. "hold
        // D+Space 10 # walk" gives hold, D+Space, 10.
        var words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        switch (words[0])
        {
            case "click":
                // Only public Menu_Manager methods are found, and only the first parameter gets an
                // argument. A GameObject argument is looked up by name among active objects; any
                // other type is converted from the text, e.g. "2" for an int gives 2.
                var method = typeof(Menu_Manager).GetMethod(words[1]);
                var type = method.GetParameters().Select(p => p.ParameterType).FirstOrDefault();
                object arg = type == null ? null : type == typeof(GameObject) ? GameObject.Find(words[2]) : Convert.ChangeType(words[2], type, CultureInfo.InvariantCulture);
                method.Invoke(menu, type == null ? null : new[] { arg });
                return "";
            case "slider":
                // The index is a position in menu.sliders: 0 sfx, 1 ingame, 2 menu.
                menu.sliders[int.Parse(words[1])].value = float.Parse(words[2], CultureInfo.InvariantCulture);
                return "";
            case "hold":
                // Key names must parse as KeyCode names, e.g. "D+Space" holds D and Space for the
                // given number of frames; afterwards every held key is released.
                foreach (var key in words[1].Split('+')) Input.keys.Add(Enum.Parse<KeyCode>(key));
                Frames(int.Parse(words[2]));
                Input.keys.Clear();
                return "";
            case "wait":
                Frames(int.Parse(words[1]));
                return "";
            case "show":
                return Show();
            default:
                return "unknown command: " + line + "\n";
        }
    }

    static void Frames(int n)
    {
        // Each Step is one 0.02 s frame, so "wait 50" runs one second of game time.
        for (int i = 0; i < n; i++) PlayerLoop.Step();
    }

    // What a player would see and hear now.
    string Show()
    {
        var text = new List<string>();
        // Only children with activeSelf set are listed; recursion stops at hidden ones, so nothing
        // under a hidden object is shown.
        IEnumerable<Transform> Shown(Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild).Where(c => c.gameObject.activeSelf);
        // Nested children appear in brackets, e.g. "menu_screen [character_select [P1_select]]".
        string Names(Transform t) => string.Join(" ", Shown(t).Select(c => c.name + (Shown(c).Any() ? " [" + Names(c) + "]" : "")));
        text.Add("ui: " + Names(canvas.transform));
        // The HUD lines appear only while game_ui and all its parents are active.
        if (gui.gameObject.activeInHierarchy)
        {
            // The ":0.#" format prints at most one decimal, e.g. 87.25 prints as 87.3.
            text.Add($"hud P1: health {gui.p1_H.value:0.#}/{gui.p1_H.maxValue} energy {gui.p1_E.value:0.#}/{gui.p1_E.maxValue} shield {gui.p1_S.value:0.#}/{gui.p1_S.maxValue} points {gui.P1_points.sprite?.name} subs {gui.sub_log_p1.Count(s => s.activeSelf)}");
            text.Add($"hud P2: health {gui.p2_H.value:0.#}/{gui.p2_H.maxValue} energy {gui.p2_E.value:0.#}/{gui.p2_E.maxValue} shield {gui.p2_S.value:0.#}/{gui.p2_S.maxValue} points {gui.P2_points.sprite?.name} subs {gui.sub_log_p2.Count(s => s.activeSelf)}");
        }
        text.Add("camera: " + string.Join(" ", cameras.Where(c => c.gameObject.activeInHierarchy).Select(c => c.name)));
        text.Add($"cursor: {(Cursor.visible ? "visible" : "hidden")} {Cursor.lockState}");
        text.Add("playing: " + string.Join(" ", audio.sounds.Where(s => s.source.isPlaying).Select(s => $"{s.name} {s.source.volume:0.##}")));
        // Each name appears once, in the order it was first started, and the list is cleared so
        // that the next Show reports only sounds started after this one.
        text.Add("sounds: " + string.Join(" ", AudioSource.started.Distinct()));
        AudioSource.started.Clear();
        // P1 or P2 is null while its parent holds no active fighter, and then that line is left
        // out.
        foreach (var (p, f) in new[] { ("P1", P1), ("P2", P2) })
            if (f != null)
                text.Add($"{p} {f.name} {f._name} #{f.scrip.player_num}: health {f.health:0.#} energy {f.Energy:0.#} shield {f.moves.shieldHealth:0.#} subs {f.moves.Sub_number} points {f.Special_count} at {f.transform.position} facing {(f.transform.rotation.y == 0 ? "right" : "left")} {f.animator.currentState}");
        return string.Join("\n", text) + "\n";
    }
}
