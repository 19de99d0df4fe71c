// The rules, branches and error paths the jobs rest on.
using System;
using System.Linq;
using Reactional.Playback;
using UnityEngine;
using Xunit;
using static JobTests;

/// <summary>
/// Each test builds a fresh ExampleScene (or a playing one from JobTests) and drives it with Run,
/// Walk, Look and Hold before checking shared state such as Beat and Control.
/// </summary>
public class RuleTests
{
    [Fact]
    public void ShooterFiresOnlyJustBeforeEachBeatAndOncePerBeat()
    {
        var scene = Playing();
        var shooter = scene.Guns();
        // ShotBeats records the beat of every shot that the active gun fires during two seconds of
        // play.
        var beats = ShotBeats(scene, shooter.activeGun, 2f);
        Assert.Equal(4, beats.Count);
        // Taking b % 1 keeps only the fraction of the beat, so a shot at beat 2.9 gives 0.9, which
        // lies in the last eighth before the next beat.
        Assert.All(beats, b => Assert.InRange(b % 1f, 0.875f, 1f));
    }

    [Fact]
    public void LethalDamageKillsWithoutTheSmallStinger()
    {
        var scene = Playing();
        var enemy = FirstEnemy(scene);
        enemy.Damage(10);
        Assert.True(enemy.dead);
        // Only the stinger not matched by the enemy type is checked at 0.125: a homing enemy swaps
        // which of the medium and big controls must stay at zero.
        Assert.Equal((0f, 0.125f, 0f), (Control("small"), Control(enemy.homing ? "medium" : "big"), Control(enemy.homing ? "big" : "medium")));
        Assert.False(enemy.GetComponent<Collider>().enabled);
        Assert.Equal(0, enemy.gameObject.layer);
        Assert.All(enemy.transform.Cast<Transform>(), box => Assert.NotNull(box.GetComponent<Rigidbody>()));
        // Together with the 0.2 second run below, this puts the removal of the dead enemy between
        // 1.9 and 2.1 seconds after the hit, with its scale already under 0.1 before that.
        scene.Run(1.9f);
        Assert.Contains(enemy, GameObject.FindObjectsOfType<BeatEnemy>());
        Assert.True(enemy.transform.localScale.x < 0.1f);
        scene.Run(0.2f);
        Assert.DoesNotContain(enemy, GameObject.FindObjectsOfType<BeatEnemy>());
    }

    [Fact]
    public void SpawnerReschedulesWhenTheBeatJumpsBack()
    {
        var scene = Playing();
        var spawner = scene.Enemies();
        scene.StartZone(false, 8);
        scene.RunUntil(() => Beat > 6.1f, 4f);
        var old = GameObject.FindObjectsOfType<BeatEnemy>();
        // Stepping into the start zone again makes the beat jump back from past 6.1 to near the
        // start.
        scene.Walk(new Vector3(8, 1, 0));
        scene.Run(Frame * 2);
        Assert.Empty(GameObject.FindObjectsOfType<BeatEnemy>().Intersect(old));
        // After the jump the spawner should have dropped its old schedule and aimed again at beat
        // 1.
        Assert.Equal(1f, spawner.nextBeat);
        scene.RunUntil(() => Beat >= 1.05f, 1f);
        // Exactly one enemy should exist once beat 1 has passed, so enemies from the old schedule
        // must not come back.
        Assert.Single(GameObject.FindObjectsOfType<BeatEnemy>());
    }

    [Fact]
    public void ButtonLabelsWithoutPartPrefixOrCommaStayAsNamed()
    {
        var scene = new ExampleScene();
        var buttons = scene.ControlButtons();
        buttons.controlType = "stinger";
        scene.Run(Frame);
        var made = buttons.transform.Cast<Transform>().ToList();
        // The labels keep the plain names in their given order, and the third button sits at x of
        // -2.
        Assert.Equal(new[] { "small", "medium", "big" }, made.Select(b => b.GetComponent<ButtonTrigger>().text.text));
        Assert.Equal(new Vector3(-2, 0, 0), made[2].localPosition);
    }

    [Fact]
    public void SliderIgnoresTheMouseBeyondReach()
    {
        var scene = new ExampleScene();
        scene.Sliders();
        scene.Run(Frame);
        scene.Walk(new Vector3(100.5f, 1, 4));
        scene.Look(new Vector3(100.5f, 1.5f, 10));
        scene.Hold(new Vector3(400, 300, 0));
        // With the player standing well away from the slider, holding the mouse leaves intensity
        // at its value of 0.5.
        Assert.Equal(0.5f, Control("intensity"));
    }

    [Fact]
    public void OverrideIsKeptOnNoHitAndReleasedOffThePad()
    {
        var scene = new ExampleScene();
        scene.OverridePad();
        var overrides = scene.music.engine.overrides;
        scene.Walk(new Vector3(117, 1, 12));
        scene.Look(new Vector3(120, 1.5f, 12));
        scene.Hold(new Vector3(400, 300, 0));
        var held = overrides["lead"];
        // Looking straight up makes the hold hit nothing, and the previous override must remain
        // unchanged.
        scene.Look(new Vector3(117, 100, 12));
        scene.Hold(new Vector3(400, 300, 0));
        Assert.Equal(held, overrides["lead"]);
        scene.Look(new Vector3(120, 1.5f, 12));
        // Holding at the bottom edge of the screen while facing the pad resets the lead override
        // to (0.5, 0.5, 0).
        scene.Hold(new Vector3(400, 0, 0));
        Assert.Equal((0.5f, 0.5f, 0f), overrides["lead"]);
    }

    [Fact]
    public void PlaylistStartZoneLeavesAPlayingPlaylist()
    {
        var scene = new ExampleScene();
        scene.StartZone(false, 8);
        scene.Walk(new Vector3(8, 1, 0));
        scene.Run(1f);
        // Leaving the zone and entering it again must not restart a playlist that is already
        // playing, so the beat stays past 1.5.
        scene.Walk(new Vector3(12, 1, 0));
        scene.Walk(new Vector3(8, 1, 0));
        Assert.True(Beat > 1.5f);
    }

    [Fact]
    public void PartTriggerWithAnUnknownPartSetsNothing()
    {
        var scene = new ExampleScene();
        scene.PartTriggers();
        scene.Run(4.1f);
        var trigger = GameObject.FindObjectsOfType<parttrigger>()[1];
        // The part name no longer matches any known part, so entering the trigger must leave every
        // control and the first track parameter as they were.
        trigger.partName = "part: horns";
        var before = Theme.GetControls();
        scene.Walk(trigger.transform.position);
        Assert.Equal(before, Theme.GetControls());
        Assert.Equal(0f, scene.music.engine.tracks[0].parameters[0].value);
    }

    [Fact]
    public void QuietNotesAndOtherInstrumentsPulseNoSphere()
    {
        var scene = Playing();
        var circle = scene.Spheres();
        var piano = scene.Piano();
        var spheres = circle.transform.Cast<Transform>();
        scene.RunUntil(() => Beat >= 1, 1f);
        // By beat 1 sphere 4 keeps scale 1, and the colour of key 43 has a red channel below 0.5.
        Assert.Equal(1f, spheres.ElementAt(4).localScale.x);
        Assert.True(piano.keys[43].GetComponent<MeshRenderer>().material.color.r < 0.5f);
        scene.RunUntil(() => Beat >= 2, 1f);
        Assert.Equal(1f, spheres.ElementAt(7).localScale.x);
        Assert.Equal(Color.white, piano.keys[46].GetComponent<MeshRenderer>().material.color);
    }

    [Fact]
    public void CrateBelowOrOnAnotherLayerIsNotPushed()
    {
        var scene = new ExampleScene();
        var crate = scene.PushBox();
        scene.Walk(new Vector3(139, 2.6f, 0));
        // The player drops onto the crate from above, and the crate must not be pushed.
        scene.Walk(new Vector3(139.2f, 1.8f, 0));
        Assert.Equal(Vector3.zero, crate.velocity);
        // Moving the crate to layer 7 should also stop a push from the side.
        crate.gameObject.layer = 7;
        scene.Walk(new Vector3(138, 1, 0));
        scene.Walk(new Vector3(139.2f, 1, 0));
        Assert.Equal(Vector3.zero, crate.velocity);
    }
}
