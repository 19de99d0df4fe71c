// The host's part, which Unity and the scene's Inspector fields would do: builds the scene from the
// scripts in src/, runs its frames on the stand-ins and gives the player's input (walking, looking,
// the mouse, the input flags, the player controller's jump and the UI's stinger button).
using System;
using System.Linq;
using Reactional.Playback;
using StarterAssets;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// Builds every part before the first frame runs. The zones and buttons placed along x are visited
// later by walking to their exact places.
var scene = new ExampleScene();
var clouds = scene.Clouds();
var spawner = scene.Enemies();
var shooter = scene.Guns();
var (info, barBeat) = scene.Hud();
var circle = scene.Spheres();
var piano = scene.Piano();
// There are two start zones on the x axis: the theme's at x 4 and the playlist's at x 8. Each is a
// 2 by 2 by 2 trigger box centred one unit up.
scene.StartZone(true, 4);
scene.StartZone(false, 8);
var buttons = scene.ControlButtons();
scene.PlaylistButtons();
// The next-track zone is at x 28 and the previous-track zone at x 32. Only the first is kept, so
// that its colour can be printed.
var nextZone = scene.PlaylistZone(true, 28);
scene.PlaylistZone(false, 32);
scene.PartTriggers();
scene.Sliders();
scene.OverridePad();
var stinger = scene.StingerButton();
var crate = scene.PushBox();
scene.Jumper();
var engine = scene.music.engine;
// Looks the name up in a dictionary built anew from the theme's controls on each call, so it reads
// the current value. A name the theme lacks throws KeyNotFoundException.
Func<string, float> control = name => Theme.GetControls()[name].Item1;
// Playlist.GetState reports Playing only while the clock runs on a track above 0. The theme, track
// 0, therefore reads as a stopped playlist.
Func<string> track = () => $"{engine.tracks[engine.current].name} {(engine.running ? "playing" : "stopped")}, playlist {Playlist.GetState()}";
Action<string> say = line => Console.WriteLine("== " + line);

// 0.1 seconds is five frames of 0.02.
scene.Run(0.1f);
say($"17 cloud ring: {clouds.transform.Cast<Transform>().Count()} clouds, the first at {clouds.transform.Cast<Transform>().First().position}");

// Walk moves in one step, so the player lands inside the theme start zone at x 4.
scene.Walk(new Vector3(4, 1, 0));
scene.Run(ExampleScene.Frame);
say($"10 start zone: {track()}, beat {MusicSystem.GetCurrentBeat():F2}");
say($"14 note visualisers: sphere 0 scale {circle.transform.Cast<Transform>().First().localScale}, key 39 {piano.keys[39].GetComponent<MeshRenderer>().material.color}");
// 3 seconds is 150 frames.
scene.Run(3f);
say($"1 enemy waves: {GameObject.FindObjectsOfType<BeatEnemy>().Length} enemies by beat {MusicSystem.GetCurrentBeat():F2}, next spawn at beat {spawner.nextBeat}");
say($"13 HUD: bpm {info.bpm.text}, beat {info.currentBeat.text}, next 4-beat {info.nextBeat.text}, bar and beat '{barBeat.text.text}'");

var gun = shooter.activeGun;
say($"4 gun glow: emission green {gun.GetComponent<Renderer>().material.GetColor("_EmissionColor").g:F2} at beat {MusicSystem.GetCurrentBeat():F2}");
// Distance from the camera, used both to filter the enemies and to order them.
Func<BeatEnemy, float> away = e => Vector3.Distance(e.transform.position, scene.cam.transform.position);
// Takes the nearest enemy more than 5 units from the camera. First throws
// InvalidOperationException if no enemy is that far.
var enemy = GameObject.FindObjectsOfType<BeatEnemy>().Where(e => away(e) > 5).OrderBy(away).First();
// The shot counts as landed once the theme's 'small' control rises above zero, or after 50 frames.
scene.ShootAt(enemy, () => control("small") > 0);
scene.Run(ExampleScene.Frame);
say($"4 recoil: gun turned to {gun.transform.localRotation.eulerAngles}");
// 0.2 s is 10 frames, after which the gun's rotation is printed again.
scene.Run(0.2f);
say($"2 shot: sound due at dsp {gun.GetComponent<AudioSource>().scheduledTime:F3}, stinger 'small' {control("small")}, {enemy.transform.Cast<Transform>().Count()} boxes left; gun back at {gun.transform.localRotation.eulerAngles}");
// The flag is left set, and the next frame is where the switch is read.
scene.input.switchgun = true;
scene.Run(ExampleScene.Frame);
say($"3 gun switch: {shooter.activeGun.name} active, {gun.name} active: {gun.activeSelf}");
// Keeps firing until the enemy reports dead or 50 frames pass.
scene.ShootAt(enemy, () => enemy.dead);
say($"2 lethal shot: enemy dead {enemy.dead}, 'medium' {control("medium")}, 'big' {control("big")}, collider on: {enemy.GetComponent<Collider>().enabled}");
// 2.1 s is 105 frames.
scene.Run(2.1f);
say($"2 dead enemy removed: {!GameObject.FindObjectsOfType<BeatEnemy>().Contains(enemy)}");
// Levels the camera along +z: the direction (0, 0, 1) gives yaw 0 and pitch 0 in Look.
scene.Look(scene.cam.transform.position + Vector3.forward);

var first = buttons.transform.Cast<Transform>().First();
// Stands exactly on the first spawned control button's place.
scene.Walk(first.position);
say($"5 control buttons: {string.Join(" | ", buttons.transform.Cast<Transform>().Select(b => b.GetComponent<ButtonTrigger>().text.text.Replace("\n", "/")))}; " +
    $"'part: drums,bass' {control("part: drums,bass")}, pressed colour {first.GetComponent<Renderer>().material.GetColor("_Base_Color")}");
// Runs at most 105 frames, stopping at the first frame in which the button's glow intensity is
// above zero.
scene.RunUntil(() => first.GetComponent<Renderer>().material.GetFloat("_Intensity") > 0, 2.1f);
say($"5 on beat {MusicSystem.GetCurrentBeat():F2}: animation at {first.GetComponent<Animator>().normalizedTime:F2}, glow {first.GetComponent<Renderer>().material.GetFloat("_Intensity"):F2}");

// Counted before the playlist is touched, to compare with the count after it.
int enemies = GameObject.FindObjectsOfType<BeatEnemy>().Length;
// The buttons stand at x 18 (Play), 20 (Stop), 22 (Next) and 24 (Random). They are visited in this
// list's order, not in order along x, so Stop comes last.
foreach (var (x, action) in new[] { (18, "Play"), (22, "Next"), (24, "Random"), (20, "Stop") })
{
    // Each walk is a single step, so the buttons between the old and new place are skipped and
    // only the one stood on is reached.
    scene.Walk(new Vector3(x, 1, 0));
    var colour = GameObject.FindObjectsOfType<PlaylistButton>().First(b => b.playlistAction == action).GetComponent<Renderer>().material.color;
    say($"8 playlist button {action}: {track()}, button {colour}");
}
say($"8 off the Play button: {GameObject.FindObjectsOfType<PlaylistButton>()[0].GetComponent<Renderer>().material.color}");
say($"1 beat went back: {enemies} enemies before the playlist, {GameObject.FindObjectsOfType<BeatEnemy>().Length} now");
// Back to the playlist start zone at x 8.
scene.Walk(new Vector3(8, 1, 0));
say($"10 playlist start zone: {track()}");
scene.Walk(new Vector3(28, 1, 0));
// One second, 50 frames, inside the next-track zone before its colour is read.
scene.Run(1f);
say($"9 playlist zone: {track()}, zone colour {nextZone.GetComponent<MeshRenderer>().material.color}");
scene.Walk(new Vector3(32, 1, 0));
say($"9 previous zone: {track()}");

scene.Walk(new Vector3(55, 1, 0));
// The first parameter of track 0, the theme, read once after the walk.
var status = engine.tracks[0].parameters[0].value;
say($"11 part trigger '{GameObject.FindObjectsOfType<parttrigger>().Last().text.text}': 'part: lead' {control("part: lead")}, status {status}");

// With the eye 0.5 above the player, the camera ends at (100.5, 1.5, 7), 3 units before the
// sliders' root at z 10.
scene.Walk(new Vector3(100.5f, 1, 7));
// The target is at the camera's height, so Look gives pitch 0 and yaw 0 and the camera faces +z.
scene.Look(new Vector3(100.5f, 1.5f, 10));
// Screen point (400, 300) is the centre of the camera's 800 by 600 pixels, so the held mouse
// points along the camera's forward.
scene.Hold(new Vector3(400, 300, 0));
say($"6 sliders: {string.Join(", ", GameObject.FindObjectsOfType<SetControlSlider>().Select(s => s.text.text + " at " + s.transform.localPosition))}; 'intensity' now {control("intensity")}");

// The camera ends at (117, 1.5, 12), three units before the quad at x 120.
scene.Walk(new Vector3(117, 1, 12));
// Direction (3, 0, 0) gives yaw 90, so the camera faces +x toward the quad's centre at z 12.
scene.Look(new Vector3(120, 1.5f, 12));
// From the screen centre the ray meets the quad at height 1.5 and z 12, inside its y 0 to 4 and z
// 9 to 13 span.
scene.Hold(new Vector3(400, 300, 0));
say($"7 override pad: lead at {engine.overrides["lead"]}");
// At the bottom edge of the screen, with a 60 degree field of view, the ray dips 30 degrees. After
// about 3 units it has dropped about 1.7, to near y -0.2, under the quad.
scene.Hold(new Vector3(400, 0, 0));
say($"7 off the pad: lead at {engine.overrides["lead"]}");

stinger.OnStingerButton();
say("12 stinger button pressed");

// First brings the player onto z 0, level with the crate, so the next step runs straight along +x.
scene.Walk(new Vector3(138, 1, 0));
// An unscaled player's box then spans x 138.7 to 139.7, and the crate's spans 139.5 to 140.5. Move
// reports that overlap as a hit with move direction (1, 0, 0).
scene.Walk(new Vector3(139.2f, 1, 0));
// 0.5 s is 25 frames for the crate to move by the velocity it got.
scene.Run(0.5f);
say($"16 pushed crate: velocity {crate.velocity}, at {crate.transform.position}");

scene.Walk(new Vector3(150, 1, 0));
// Move sets the controller's velocity to motion divided by Time.deltaTime, so it becomes (0, 8, 4)
// whatever the frame time. The jumper reads this velocity through its rb field.
scene.controller.Move(new Vector3(0, 8, 4) * Time.deltaTime);
SimulateJump.Instance.Jump();
say($"15 jump: time scale {Time.timeScale:F2}, physics step {Time.fixedDeltaTime:F4}, landing at {SimulateJump.Instance.gO.transform.position}");
// 105 frames after the jump, then the time scale and physics step are printed again.
scene.Run(2.1f);
say($"15 after the jump: time scale {Time.timeScale:F2}, physics step {Time.fixedDeltaTime:F4}");

/// <summary>The scene, as Unity would load it: each part is built as its scripts' fields and
/// comments ask.</summary>
public class ExampleScene
{
    /// <summary>
    /// Seconds per frame; Run and RunUntil divide durations by it.
    /// </summary>
    public const float Frame = 0.02f;
    public readonly GameObject player;
    public readonly Camera cam;
    public readonly CharacterController controller;
    public readonly StarterAssetsInputs input;
    public readonly ReactionalEngine music;

    public ExampleScene()
    {
        Host.Reset();
        // Layers 6, 7 and 8 are named before any object is put on them. The enemy prefab uses 8,
        // and the shooter's mask selects only 8.
        LayerMask.names[6] = "Player";
        LayerMask.names[7] = "Ground";
        LayerMask.names[8] = "Enemy";
        music = new GameObject("Reactional").AddComponent<ReactionalEngine>();
        // The ground's top is at y 0: it is centred at y -0.5 with height 1 and spans x and z from
        // -200 to 200.
        var ground = new GameObject("Ground") { layer = 7 };
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.transform.localScale = new Vector3(400, 1, 400);
        ground.AddComponent<BoxCollider>();
        player = new GameObject("Player") { tag = "Player", layer = 6 };
        player.transform.position = new Vector3(0, 1, 0);
        controller = player.AddComponent<CharacterController>();
        input = player.AddComponent<StarterAssetsInputs>();
        var push = player.AddComponent<BasicRigidBodyPush>();
        push.canPush = true;
        // Mask 1 << 0 selects layer 0 alone; the crate built in PushBox is given no other layer.
        push.pushLayers = 1 << 0;
        var eye = new GameObject("Main Camera") { tag = "MainCamera" };
        eye.transform.parent = player.transform;
        // The camera sits half a unit above the player's centre, so a player at y 1 looks from y
        // 1.5.
        eye.transform.localPosition = new Vector3(0, 0.5f, 0);
        cam = eye.AddComponent<Camera>();
    }

    /// <summary>
    /// The condition never holds, so the full count of frames runs.
    /// </summary>
    public void Run(float seconds) => RunUntil(() => false, seconds);

    public void RunUntil(Func<bool> done, float seconds)
    {
        // The number of frames is seconds / Frame, rounded; for example, 2.1 s gives 105. done is
        // checked before each frame, so a condition that is already true runs no frame.
        for (int i = 0; i < Math.Round(seconds / Frame) && !done(); i++) Host.Tick(Frame);
    }

    /// <summary>The player controller: one step to the place, then a frame.</summary>
    public void Walk(Vector3 to)
    {
        // One Move by the whole difference puts the player exactly at the target in a single step.
        controller.Move(to - player.transform.position);
        Run(Frame);
    }

    public void Look(Vector3 at)
    {
        Vector3 d = at - cam.transform.position;
        // Yaw is atan2(dx, dz) and pitch is the negated angle above the horizontal, both converted
        // from radians to degrees; roll stays 0. The pitch is negated because, as in Unity, a
        // positive x angle tilts the forward axis down. For example, d = (3, 0, 0) gives (0, 90,
        // 0).
        cam.transform.rotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) / Mathf.Deg2Rad, MathF.Atan2(d.x, d.z) / Mathf.Deg2Rad, 0);
    }

    /// <summary>Holds the left mouse button at a screen point for a few frames.</summary>
    public void Hold(Vector3 mouse)
    {
        Input.mousePosition = mouse;
        Input.mouseHeld = true;
        // Five frames with the button held, then it is released.
        Run(0.1f);
        Input.mouseHeld = false;
    }

    /// <summary>Holds shoot, following the enemy, until the shot did its work (two beats at most).</summary>
    public void ShootAt(BeatEnemy enemy, Func<bool> done)
    {
        input.shoot = true;
        // At most 50 frames, one second, re-aiming at the enemy's current place before each.
        for (int i = 0; i < 50 && !done(); i++)
        {
            Look(enemy.transform.position);
            Run(Frame);
        }
        input.shoot = false;
    }

    public CloudSpawner Clouds()
    {
        var cloud = Host.Prefab("Cloud");
        cloud.AddComponent<MeshRenderer>();
        var clouds = new GameObject("Clouds").AddComponent<CloudSpawner>();
        clouds.objectToSpawn = cloud;
        clouds.numberOfObjects = 20;
        clouds.spawnRadius = 50;
        clouds.yPos = 30;
        return clouds;
    }

    public BeatSpawner Enemies()
    {
        var box = Host.Prefab("Box");
        box.AddComponent<MeshRenderer>();
        var enemy = Host.Prefab("Enemy");
        enemy.layer = 8;
        // A 3 by 3 by 3 box on layer 8, the layer the shooter's mask selects.
        enemy.AddComponent<BoxCollider>().size = new Vector3(3, 3, 3);
        enemy.AddComponent<BeatEnemy>().boxPrefab = box;
        var spawner = new GameObject("Enemy spawner").AddComponent<BeatSpawner>();
        spawner.enemyPrefab = enemy;
        return spawner;
    }

    /// <summary>A pea shooter on the beat and a lethal gun on the half beat, the second put away.</summary>
    public Shooter Guns()
    {
        var bullet = Host.Prefab("Bullet");
        bullet.AddComponent<Rigidbody>();
        var root = new GameObject("Guns");
        root.transform.parent = cam.transform;
        var shooter = player.AddComponent<Shooter>();
        shooter.cam = cam;
        shooter.player = player;
        shooter.gunRoot = root;
        // 1 << 8 is 256, the Enemy layer alone.
        shooter.targetLayer = 1 << 8;
        // Two guns: damage 1 at fire rate 1, and damage 10 at fire rate 0.5.
        foreach (var (damage, fireRate) in new[] { (1, 1f), (10, 0.5f) })
        {
            // Count is read before Add, so the names are "Gun 1" and "Gun 2".
            var gun = new GameObject($"Gun {shooter.guns.Count + 1}");
            gun.transform.parent = root.transform;
            gun.AddComponent<MeshRenderer>();
            gun.AddComponent<AudioSource>();
            var stuff = gun.AddComponent<GunStuff>();
            stuff.damage = damage;
            stuff.fireRate = fireRate;
            stuff.bullet = bullet;
            // Bullets leave from the gun's own transform.
            stuff.firePoint = gun.transform;
            // The recoil rises from 0 to 1 by time 0.05 and falls back to 0 at 0.1.
            stuff.recoilCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.05f, 1), new Keyframe(0.1f, 0));
            shooter.guns.Add(gun);
        }
        // Only the first gun stays active and is set as activeGun.
        shooter.guns[1].SetActive(false);
        shooter.activeGun = shooter.guns[0];
        return shooter;
    }

    public (PrintInfo, BarBeatDisplayer) Hud()
    {
        var hud = new GameObject("HUD");
        var info = hud.AddComponent<PrintInfo>();
        // Each AddComponent<Text> gives a separate Text on the same object, one for each field.
        info.bpm = hud.AddComponent<Text>();
        info.currentBeat = hud.AddComponent<Text>();
        info.nextBeat = hud.AddComponent<Text>();
        var barBeat = hud.AddComponent<BarBeatDisplayer>();
        barBeat.text = hud.AddComponent<Text>();
        return (info, barBeat);
    }

    public SphereCircle Spheres()
    {
        var sphere = Host.Prefab("Sphere");
        sphere.AddComponent<MeshRenderer>();
        var circle = new GameObject("Sphere circle").AddComponent<SphereCircle>();
        circle.transform.position = new Vector3(0, 5, 30);
        circle.spherePrefab = sphere;
        return circle;
    }

    public ReactionalPianoVisualizer Piano()
    {
        var piano = new GameObject("Piano").AddComponent<ReactionalPianoVisualizer>();
        // 88 keys; the run prints key 39's colour.
        piano.keys = Enumerable.Range(0, 88).Select(i => new GameObject($"Key {i}")).ToArray();
        // The colour is set through sharedMaterial, so no key has its own material copy until its
        // material is first read.
        foreach (var key in piano.keys) key.AddComponent<MeshRenderer>().sharedMaterial.color = Color.white;
        piano.pulseMaterial = new Material();
        piano.colors = new[] { Color.red, Color.blue, Color.yellow };
        return piano;
    }

    /// <summary>
    /// A trigger cube: scale 2 with a collider of size 1 makes a 2 by 2 by 2 box centred on the
    /// place, for example x 3 to 5 for x 4.
    /// </summary>
    T Zone<T>(string name, Vector3 at) where T : MonoBehaviour, new()
    {
        var zone = new GameObject(name);
        zone.transform.position = at;
        zone.transform.localScale = new Vector3(2, 2, 2);
        zone.AddComponent<MeshRenderer>();
        // CharacterController.Move's hit check skips trigger colliders, so walking into a zone
        // reports no hit.
        zone.AddComponent<BoxCollider>().isTrigger = true;
        return zone.AddComponent<T>();
    }

    public ThemeTrackStartTrigger StartZone(bool theme, float x)
    {
        var zone = Zone<ThemeTrackStartTrigger>(theme ? "Theme start" : "Playlist start", new Vector3(x, 1, 0));
        zone.theme = theme;
        return zone;
    }

    public PlaylistControl PlaylistZone(bool next, float x)
    {
        var zone = Zone<PlaylistControl>(next ? "Next track" : "Previous track", new Vector3(x, 1, 0));
        zone.next = next;
        return zone;
    }

    /// <summary>A walk-in button: trigger, renderer, animator, label and AnimButton.</summary>
    static GameObject Button(GameObject button)
    {
        button.AddComponent<MeshRenderer>();
        button.AddComponent<BoxCollider>().isTrigger = true;
        button.AddComponent<Text>();
        var anim = button.AddComponent<AnimButton>();
        // The animator and the renderer are the button's own components.
        anim.animator = button.AddComponent<Animator>();
        anim.emissiveMaterial = button.GetComponent<Renderer>();
        anim.pressedButtonColor = Color.yellow;
        anim.neutralButtonColor = Color.white;
        return button;
    }

    public SpawnButtons ControlButtons()
    {
        // The parts are put on the prefab, so each spawned button carries them.
        var prefab = Button(Host.Prefab("Control button"));
        // The label is the Text that Button added.
        prefab.AddComponent<ButtonTrigger>().text = prefab.GetComponent<Text>();
        var buttons = new GameObject("Control buttons").AddComponent<SpawnButtons>();
        buttons.transform.position = new Vector3(14, 1, 0);
        buttons.buttonPrefab = prefab;
        buttons.controlType = "part";
        return buttons;
    }

    public PlaylistButton[] PlaylistButtons() => new[] { "Play", "Stop", "Next", "Random" }.Select((action, i) =>
    {
        var button = Button(new GameObject(action)).AddComponent<PlaylistButton>();
        // x = 18 + 2i: Play at 18, Stop at 20, Next at 22 and Random at 24.
        button.transform.position = new Vector3(18 + 2 * i, 1, 0);
        button.playlistAction = action;
        button.text = button.GetComponent<Text>();
        button.text.text = action;
        return button;
    }).ToArray();

    /// <summary>parttriggerer keeps each copy's world place, so the prefab's place is where they go.</summary>
    public parttriggerer PartTriggers()
    {
        var prefab = Host.Prefab("Part trigger");
        prefab.transform.position = new Vector3(60, 1, 0);
        prefab.AddComponent<BoxCollider>().isTrigger = true;
        prefab.AddComponent<parttrigger>().text = prefab.AddComponent<Text>();
        var triggers = new GameObject("Part triggers").AddComponent<parttriggerer>();
        triggers.triggerPrefab = prefab;
        return triggers;
    }

    public SpawnSliders Sliders()
    {
        var prefab = Host.Prefab("Slider");
        var setter = prefab.AddComponent<SetControlSlider>();
        setter.text = prefab.AddComponent<Text>();
        var handle = Host.Prefab("Handle");
        handle.transform.parent = prefab.transform;
        // The handle's collider is 2 long and 0.2 thick and deep.
        handle.AddComponent<BoxCollider>().size = new Vector3(2, 0.2f, 0.2f);
        var slider = handle.AddComponent<Slider>();
        // As the Inspector's listener: the prefab's own SetControlSlider.SetControlValue.
        slider.onValueChanged.AddListener((UnityAction<float>)Delegate.CreateDelegate(typeof(UnityAction<float>), setter, "set_SetControlValue"));
        prefab.AddComponent<WorldSpaceSliderController>().worldSpaceSlider = slider;
        var sliders = new GameObject("Sliders").AddComponent<SpawnSliders>();
        sliders.transform.position = new Vector3(100, 1.5f, 10);
        sliders.sliderPrefab = prefab;
        return sliders;
    }

    /// <summary>A quad standing across x, 4 by 4, from z 9 to 13 and y 0 to 4.</summary>
    public InstrumentOverrideArea OverridePad()
    {
        var quad = new GameObject("Quad");
        quad.transform.position = new Vector3(120, 2, 11);
        quad.transform.localScale = new Vector3(0.1f, 4, 4);
        quad.AddComponent<MeshRenderer>();
        quad.AddComponent<BoxCollider>();
        var area = new GameObject("Override area").AddComponent<InstrumentOverrideArea>();
        area.quad = quad.transform;
        area.cursor = new GameObject("Cursor").transform;
        return area;
    }

    public RandomStingerTest StingerButton() => new GameObject("Stinger button").AddComponent<RandomStingerTest>();

    public Rigidbody PushBox()
    {
        var crate = new GameObject("Crate");
        // A unit box at x 140, reached by the walk to x 139.2.
        crate.transform.position = new Vector3(140, 1, 0);
        crate.AddComponent<BoxCollider>();
        return crate.AddComponent<Rigidbody>();
    }

    public SimulateJump Jumper()
    {
        var jump = new GameObject("Jump").AddComponent<SimulateJump>();
        // rb is given the CharacterController, whose velocity Move sets.
        jump.rb = controller;
        jump.gO = new GameObject("Landing");
        jump.lineRenderer = new GameObject("Arc").AddComponent<LineRenderer>();
        return jump;
    }
}
