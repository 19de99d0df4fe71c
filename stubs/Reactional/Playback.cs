// Stand-in for the music engine's playback interface (Reactional.Playback), not the engine itself:
// the beat clock's questions, the theme's controls and the playlist, on ReactionalEngine's engine.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Reactional.Playback
{
    public static class MusicSystem
    {
        public enum PlaybackState { Stopped, Playing }

        static Engine engine => ReactionalEngine.Instance.engine;

        public static float GetCurrentBeat() => engine.Beat;

        /// <summary>The first beat after now on the grid of quant, shifted by phase.</summary>
        public static float GetNextBeat(float quant, float phase = 0f, bool changeImmediately = false) =>
            System.MathF.Floor((GetCurrentBeat() - phase) / quant + 1) * quant + phase;

        public static float GetTimeToBeat(float quant, float phase = 0f) => GetNextBeat(quant, phase) - GetCurrentBeat();
        public static float BeatsToSeconds(float beats) => beats * 60f / GetTempoBpm();
        public static float GetTempoBpm() => engine.tracks[engine.current].tempo;

        /// <summary>Waits until the beat leaves its current step of quant beats: the next one, or
        /// a jump back.</summary>
        public class WaitForNextBeat : CustomYieldInstruction
        {
            readonly float quant, step;

            public WaitForNextBeat(float quant = 1f)
            {
                this.quant = quant;
                step = System.MathF.Floor(GetCurrentBeat() / quant);
            }

            public override bool keepWaiting => System.MathF.Floor(GetCurrentBeat() / quant) == step;
        }
    }

    public static class Theme
    {
        static Engine engine => ReactionalEngine.Instance.engine;
        static Control Find(string name) => engine.tracks[0].controls.Find(c => c.name == name);

        public static void Play() => engine.Play(0);

        public static void SetControl(string controlName, float value = 1f, bool executeImmediately = false)
        {
            if (Find(controlName) is Control control) Engine.Set(control, value);
        }

        public static void TriggerStinger(string stingerName, float quant)
        {
            if (Find(stingerName) is Control control) Engine.Set(control, 1f);
        }

        public static Dictionary<string, (float, string)> GetControls() =>
            engine.tracks[0].controls.ToDictionary(c => c.name, c => (c.value, c.type));

        public static List<string> GetOverridableInstruments() => engine.tracks[0].instruments.ToList();

        public static void InstrumentOverride(string instrument, float x, float y, float weight, bool flag = true)
        {
            if (engine.overrides.TryGetValue(instrument, out var was) && was == (x, y, weight)) return;
            engine.overrides[instrument] = (x, y, weight);
            Debug.Log($"music: {instrument} overridden at ({x:F2}, {y:F2}) with weight {weight}");
        }
    }

    public static class Playlist
    {
        static Engine engine => ReactionalEngine.Instance.engine;
        static int count => engine.tracks.Count - 1;

        public static void Play() => engine.Play(engine.pick + 1);
        public static void Next() => Go(engine.pick + 1);
        public static void Prev() => Go(engine.pick - 1);
        public static void Random() => Go(engine.pick + UnityEngine.Random.Range(1, count));

        public static void Stop()
        {
            if (GetState() == MusicSystem.PlaybackState.Playing) engine.Stop();
        }

        public static MusicSystem.PlaybackState GetState() =>
            engine.running && engine.current > 0 ? MusicSystem.PlaybackState.Playing : MusicSystem.PlaybackState.Stopped;

        static void Go(int pick)
        {
            engine.pick = (pick % count + count) % count;
            Play();
        }
    }
}
