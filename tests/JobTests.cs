// One test a job of the scene, through the example's scene on the stand-ins.
using System;
using System.Collections.Generic;
using System.Linq;
using Reactional.Playback;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests share static state (Host's scene list, Time, Input and the static music calls), so the
/// assembly attribute above runs them one at a time; each test builds its own ExampleScene.
/// </summary>
public class JobTests
{
    internal const float Frame = ExampleScene.Frame;
    /// <summary>
    /// Read anew on each access, so it follows the music after every Run.
    /// </summary>
    internal static float Beat => MusicSystem.GetCurrentBeat();
    /// <summary>
    /// Theme.GetControls maps a control name to a pair whose first item is the value and whose
    /// second is the type, as the stinger test shows with (1, "stinger").
    /// </summary>
    internal static float Control(string name) => Theme.GetControls()[name].Item1;

    /// <summary>A scene whose player has walked into the theme's start zone.</summary>
    internal static ExampleScene Playing()
    {
        var scene = new ExampleScene();
        // The start zone stands at x 4, and walking the player to (4, 1, 0) enters it;
        // StartZonesPlayTheThemeOrTheStoppedPlaylist checks that this starts the theme, track 0.
        scene.StartZone(true, 4);
        scene.Walk(new Vector3(4, 1, 0));
        return scene;
    }

    /// <summary>Lets the spawner send its first enemy.</summary>
    internal static BeatEnemy FirstEnemy(ExampleScene scene)
    {
        scene.Enemies();
        // Runs until just past beat 4, bounded by 3 seconds; the enemy test shows one enemy exists
        // a frame after beat 4.
        scene.RunUntil(() => Beat > 4.1f, 3f);
        return GameObject.FindObjectOfType<BeatEnemy>();
    }

    /// <summary>Holds shoot for a while; the beats at which the gun's shot sound was scheduled.</summary>
    internal static List<float> ShotBeats(ExampleScene scene, GameObject gun, float seconds)
    {
        var audio = gun.GetComponent<AudioSource>();
        var beats = new List<float>();
        // A shot is counted whenever the gun's scheduledTime changes between frames, and is logged
        // at the beat then current; two schedules within one frame count once.
        double last = audio.scheduledTime;
        scene.input.shoot = true;
        // The span is rounded to whole frames, so a duration that is not a multiple of Frame is
        // cut or stretched to the nearest one.
        for (int i = 0; i < Math.Round(seconds / Frame); i++)
        {
            scene.Run(Frame);
            if (audio.scheduledTime != last) beats.Add(Beat);
            last = audio.scheduledTime;
        }
        // Released before returning, so later Runs in the caller do not keep firing.
        scene.input.shoot = false;
        return beats;
    }

    [Fact]
    public void EnemiesComeOnTheBeatAndReachThePlayer()
    {
        var scene = Playing();
        scene.Enemies();
        scene.RunUntil(() => Beat >= 4, 3f);
        scene.Run(Frame);
        var enemy = GameObject.FindObjectsOfType<BeatEnemy>().Single();
        Vector3 start = enemy.transform.position, eye = scene.cam.transform.position;
        float from = Beat;
        // Spawn bounds relative to the camera: z between eye.z - 15 and eye.z + 34, height between
        // 3 and 14.
        Assert.InRange(start.z - eye.z - 10, -25, 24);
        Assert.InRange(start.y, 3, 14);
        Assert.Equal(27, enemy.transform.Cast<Transform>().Count());
        // Comparing bools ties both ways: a homing enemy has scale 0.5 and a red first child, and
        // a non-homing one has neither.
        Assert.Equal(enemy.homing, enemy.transform.localScale.x == 0.5f);
        Assert.Equal(enemy.homing, enemy.transform.Cast<Transform>().First().GetComponent<Renderer>().material.color.Equals(Color.red));
        scene.Run(1f);
        Assert.Equal(3, GameObject.FindObjectsOfType<BeatEnemy>().Length);
        // The enemy moves in a straight line from its spawn to the camera over 8 beats: two beats
        // after from, it must be a quarter of the way, at Lerp(start, eye, 0.25), within 0.01.
        Assert.True(Vector3.Distance(Vector3.Lerp(start, eye, (Beat - from) / 8f), enemy.transform.position) < 0.01f);
        scene.Run(3.1f);
        // Run(1) plus Run(3.1) is 4.1 s, which at 120 bpm is 8.2 beats, past the 8-beat flight,
        // and by then the enemy is gone.
        Assert.DoesNotContain(enemy, GameObject.FindObjectsOfType<BeatEnemy>());
    }

    [Fact]
    public void ShotOnTheBeatDamagesTheEnemy()
    {
        var scene = Playing();
        var shooter = scene.Guns();
        var enemy = FirstEnemy(scene);
        scene.Walk(new Vector3(4, 1, -20));
        // Fires until the control named small becomes positive, then expects it at exactly 1.
        scene.ShootAt(enemy, () => Control("small") > 0);
        Assert.Equal(1f, Control("small"));
        Assert.Single(shooter.gunRoot.transform.Cast<Transform>(), t => t.name == "Bullet(Clone)");
        // scheduledTime minus dspTime is how many seconds ahead the shot sound plays, and times 2
        // turns that into beats at 120 bpm; beat 5.6 with the sound 0.2 s ahead gives 6.0, and the
        // next line requires a whole beat to three decimals.
        double soundBeat = Beat + (shooter.activeGun.GetComponent<AudioSource>().scheduledTime - AudioSettings.dspTime) * 2;
        Assert.Equal(Math.Round(soundBeat), soundBeat, 3);
        scene.Run(0.12f);
        // The hit leaves the enemy with 25 children, two fewer than the 27 it had at spawn.
        Assert.Equal(25, enemy.transform.Cast<Transform>().Count());
    }

    [Fact]
    public void SwitchGunActivatesTheNextAndWraps()
    {
        var scene = Playing();
        var shooter = scene.Guns();
        scene.input.switchgun = true;
        scene.Run(Frame);
        Assert.Equal(shooter.guns[1], shooter.activeGun);
        Assert.False(shooter.guns[0].activeSelf);
        // The flag is cleared after one frame, so one press switches one gun.
        Assert.False(scene.input.switchgun);
        // Four scheduled shots in one second is two shots per beat at 120 bpm for the second gun.
        Assert.Equal(4, ShotBeats(scene, shooter.activeGun, 1f).Count);
        scene.input.switchgun = true;
        scene.Run(Frame);
        // A second switch from guns[1] wraps back to guns[0].
        Assert.Equal(shooter.guns[0], shooter.activeGun);
    }

    [Fact]
    public void GunGlowsWithTheBeatAndRecoils()
    {
        var scene = Playing();
        var gun = scene.Guns().activeGun;
        scene.Run(0.3f);
        // The green of the emission falls from 0.25 on each beat to nearly 0 just before the next:
        // at beat 3.6 it is (1 - 0.6) / 4 = 0.1.
        Assert.Equal((1f - Beat % 1f) / 4f, gun.GetComponent<Renderer>().material.GetColor("_EmissionColor").g, 3);
        gun.GetComponent<GunStuff>().Recoil();
        scene.Run(Frame);
        Assert.NotEqual(0f, gun.transform.localRotation.eulerAngles.x);
        scene.Run(0.2f);
        // Within 0.2 s of the recoil the gun is back at exactly zero rotation.
        Assert.Equal(Vector3.zero, gun.transform.localRotation.eulerAngles);
    }

    [Fact]
    public void ControlButtonSetsItsControlAndAnimatesOnTheFourBeat()
    {
        var scene = Playing();
        var buttons = scene.ControlButtons();
        scene.Run(Frame);
        var made = buttons.transform.Cast<Transform>().ToList();
        // Control names become labels, and a comma-separated part shows one name per line.
        Assert.Equal(new[] { "drums\nbass", "lead" }, made.Select(b => b.GetComponent<ButtonTrigger>().text.text));
        Assert.Equal(new Vector3(-1, 0, 0), made[1].localPosition);
        var material = made[0].GetComponent<Renderer>().material;
        Host.Tick(Frame / 2);
        scene.Walk(made[0].position);
        Assert.Equal(1f, Control("part: drums,bass"));
        Assert.Equal(Color.yellow, material.GetColor("_Base_Color"));
        // Waits up to 2.1 s for the button's glow to start, then requires it to have started
        // within 0.05 beats after a multiple of four beats.
        scene.RunUntil(() => material.GetFloat("_Intensity") > 0, 2.1f);
        Assert.InRange(Beat % 4, 0f, 0.05f);
        // The animator runs one cycle per two beats: at beat 8.02, normalizedTime is 4.01 % 1 =
        // 0.01.
        Assert.Equal(Beat / 2 % 1, made[0].GetComponent<Animator>().normalizedTime, 3);
        // Stepping 3 units along z takes the player off the button, which turns it white again.
        scene.Walk(made[0].position + new Vector3(0, 0, 3));
        Assert.Equal(Color.white, material.GetColor("_Base_Color"));
    }

    [Fact]
    public void SlidersFollowTheParametersAndTheMouse()
    {
        var scene = new ExampleScene();
        var sliders = scene.Sliders();
        scene.Run(Frame);
        var made = sliders.transform.Cast<Transform>().ToList();
        Assert.Equal(new[] { "intensity", "brightness", "tension", "density", "space" }, made.Select(s => s.GetComponent<SetControlSlider>().text.text));
        // Each slider starts at its own parameter's value.
        Assert.Equal(new[] { 0.5f, 0.25f, 0f, 1f, 0.75f }, made.Select(s => s.gameObject.GetComponentInChildren<Slider>().value));
        Assert.Equal(-1.98f, made[3].localPosition.y, 3);
        Assert.Equal(new Vector3(4, 0, 0), made[4].localPosition);
        scene.Walk(new Vector3(100.5f, 1, 7));
        scene.Look(new Vector3(100.5f, 1.5f, 10));
        scene.Hold(new Vector3(400, 300, 0));
        // Holding the left button at screen point (400, 300) moves intensity from its start of 0.5
        // to 0.75.
        Assert.Equal(0.75f, Control("intensity"), 3);
    }

    [Fact]
    public void OverridePadSteersTheFirstInstrument()
    {
        var scene = new ExampleScene();
        scene.OverridePad();
        scene.Walk(new Vector3(117, 1, 12));
        scene.Look(new Vector3(120, 1.5f, 12));
        scene.Hold(new Vector3(400, 300, 0));
        // overrides maps an instrument name to x, y and weight; the held click puts lead at x 0.25
        // and y 0.375 with full weight.
        var (x, y, weight) = scene.music.engine.overrides["lead"];
        Assert.Equal(0.25f, x, 3);
        Assert.Equal(0.375f, y, 3);
        Assert.Equal(1f, weight);
    }

    [Fact]
    public void PlaylistButtonsPlayStepAndStop()
    {
        var scene = new ExampleScene();
        var buttons = scene.PlaylistButtons();
        var engine = scene.music.engine;
        scene.Walk(buttons[0].transform.position);
        // Button 0 plays track 1, button 2 steps to track 2, button 3 steps away from it and
        // button 1 stops the playlist.
        Assert.Equal((1, MusicSystem.PlaybackState.Playing), (engine.current, Playlist.GetState()));
        Assert.Equal(Color.yellow, buttons[0].GetComponent<Renderer>().material.color);
        scene.Walk(buttons[2].transform.position);
        Assert.Equal(2, engine.current);
        // The highlight leaves button 0 once another track plays.
        Assert.Equal(Color.white, buttons[0].GetComponent<Renderer>().material.color);
        scene.Walk(buttons[3].transform.position);
        Assert.NotEqual(2, engine.current);
        scene.Walk(buttons[1].transform.position);
        Assert.Equal(MusicSystem.PlaybackState.Stopped, Playlist.GetState());
    }

    [Fact]
    public void PlaylistZonesStepTracksAndRecolourWhilePlaying()
    {
        var scene = Playing();
        var next = scene.PlaylistZone(true, 28);
        scene.PlaylistZone(false, 32);
        var material = next.GetComponent<MeshRenderer>().material;
        scene.Run(1f);
        // Before the zone is entered, the material colour is still the default, all zero.
        Assert.Equal(default, material.color);
        scene.Walk(new Vector3(28, 1, 0));
        Assert.Equal((2, MusicSystem.PlaybackState.Playing), (scene.music.engine.current, Playlist.GetState()));
        scene.Run(0.7f);
        Color first = material.color;
        Assert.NotEqual(default, first);
        scene.Run(0.7f);
        // Samples 0.7 s apart differ, so the colour keeps changing while the track plays.
        Assert.NotEqual(first, material.color);
        scene.Walk(new Vector3(32, 1, 0));
        // The zone made with false at x 32 brings playback back to track 1.
        Assert.Equal(1, scene.music.engine.current);
    }

    [Fact]
    public void StartZonesPlayTheThemeOrTheStoppedPlaylist()
    {
        var scene = Playing();
        Assert.True(scene.music.engine.running);
        Assert.Equal(0, scene.music.engine.current);
        scene.StartZone(false, 8);
        scene.Walk(new Vector3(8, 1, 0));
        // A start zone made with false starts the playlist, not the theme.
        Assert.Equal(MusicSystem.PlaybackState.Playing, Playlist.GetState());
    }

    [Fact]
    public void PartTriggersSetTheirPartAndStatus()
    {
        var scene = new ExampleScene();
        scene.PartTriggers();
        // Gives track 0 a parameter named counterpart, which the last assert expects at 1 once the
        // lead trigger is entered.
        scene.music.engine.tracks[0].controls.Add(new Reactional.Control { name = "counterpart", type = "parameter" });
        scene.Run(3.9f);
        // Part triggers appear only between 3.9 and 4.1 seconds into the scene.
        Assert.Empty(GameObject.FindObjectsOfType<parttrigger>());
        scene.Run(0.2f);
        var made = GameObject.FindObjectsOfType<parttrigger>();
        // Each label carries a leading space before the part names.
        Assert.Equal(new[] { " drums,bass", " lead" }, made.Select(t => t.text.text));
        Assert.Equal(55f, made[1].transform.position.x, 3);
        scene.Walk(made[1].transform.position);
        // Entering the lead trigger turns lead on and the other part off.
        Assert.Equal((1f, 0f), (Control("part: lead"), Control("part: drums,bass")));
        Assert.Equal(1f, scene.music.engine.tracks[0].parameters[0].value);
    }

    [Fact]
    public void StingerButtonFiresOneStinger()
    {
        var scene = new ExampleScene();
        var before = Theme.GetControls();
        scene.StingerButton().OnStingerButton();
        // Exactly one control must change value; Single fails on none and on several.
        var fired = Theme.GetControls().Where(c => c.Value != before[c.Key]).Single();
        Assert.Equal((1f, "stinger"), fired.Value);
    }

    [Fact]
    public void HudShowsTempoBeatAndBar()
    {
        var scene = Playing();
        var (info, barBeat) = scene.Hud();
        scene.Run(1.3f);
        // Tempo, the current beat to two decimals and the next beat are all compared as text.
        Assert.Equal(("120", Beat.ToString("F2"), "4"), (info.bpm.text, info.currentBeat.text, info.nextBeat.text));
        Assert.Equal("1  3", barBeat.text.text);
    }

    [Fact]
    public void NotesPulseTheirSphereAndKey()
    {
        var scene = Playing();
        var circle = scene.Spheres();
        var piano = scene.Piano();
        scene.Run(Frame);
        // After one frame the first sphere has scale 1.25, and key 39 is coloured r 1, g 0.2.
        Assert.Equal(1.25f, circle.transform.Cast<Transform>().First().localScale.x, 3);
        Color key = piano.keys[39].GetComponent<MeshRenderer>().material.color;
        Assert.Equal((1f, 0.2f), (key.r, MathF.Round(key.g, 3)));
        scene.RunUntil(() => Beat >= 3, 2f);
        Assert.True(piano.keys[51].GetComponent<MeshRenderer>().material.color.b < 0.5f);
        // With the keys cut down to three, the piano still resets key 0 to white.
        piano.keys = piano.keys.Take(3).ToArray();
        scene.RunUntil(() => Beat >= 4.1f, 2f);
        Assert.Equal(Color.white, piano.keys[0].GetComponent<MeshRenderer>().material.color);
    }

    [Fact]
    public void JumpSlowsTimeSoTheLandingFallsOnABeat()
    {
        var scene = Playing();
        var jump = scene.Jumper();
        scene.Run(0.3f);
        // Moves the controller by one frame of a jump, rising at 8 and moving along z at 4 units
        // per second, before the jump is timed.
        scene.controller.Move(new Vector3(0, 8, 4) * Time.deltaTime);
        SimulateJump.Instance.Jump();
        Assert.NotEqual(1f, Time.timeScale);
        // Fixed steps shrink with the time scale: a scale of 0.8 gives 0.016.
        Assert.Equal(Time.timeScale * 0.02f, Time.fixedDeltaTime, 5);
        // The predicted landing point is on the ground at y 0, 3.7 along z.
        Assert.Equal((0f, 3.7f), (jump.gO.transform.position.y, MathF.Round(jump.gO.transform.position.z, 1)));
        scene.RunUntil(() => Time.timeScale == 1f, 2.5f);
        Assert.Equal(0.02f, Time.fixedDeltaTime);
        // Once time runs at normal speed again, the music is within 0.05 of a whole beat.
        Assert.True(Math.Abs(Beat - MathF.Round(Beat)) < 0.05f);
    }

    [Fact]
    public void WalkingIntoACratePushesItSideways()
    {
        var scene = new ExampleScene();
        var crate = scene.PushBox();
        scene.Walk(new Vector3(138, 1, 0));
        // The second walk moves 1.2 further along x and rises to y 1.3, into the crate.
        scene.Walk(new Vector3(139.2f, 1.3f, 0));
        // The push is level, with no upward part, and faster than 1 along +x.
        Assert.Equal(0f, crate.velocity.y);
        Assert.True(crate.velocity.x > 1f);
        scene.Run(0.5f);
        // Host.Tick moves a non-kinematic body by velocity times deltaTime, so 0.5 s at over 1
        // unit per second carries the crate more than 0.5 along x.
        Assert.True(crate.transform.position.x > 140.5f);
    }

    [Fact]
    public void CloudsRingTheSpawnerAtTheirHeight()
    {
        var scene = new ExampleScene();
        var clouds = scene.Clouds();
        scene.Run(Frame);
        // Distance from the vertical axis through the world origin, ignoring height.
        var away = clouds.transform.Cast<Transform>().Select(c => new Vector3(c.position.x, 0, c.position.z).magnitude).ToList();
        Assert.Equal(20, away.Count);
        Assert.All(clouds.transform.Cast<Transform>(), c => Assert.Equal(30f, c.position.y));
        // The farthest of the 20 clouds lies between 40 and 50 units out; the extra 0.001 allows
        // for float rounding.
        Assert.InRange(away.Max(), 40f, 50.001f);
    }
}
