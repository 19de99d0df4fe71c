// Stand-in for the music engine, not the engine itself: ReactionalEngine, its low-level engine and
// Setup. It loads one theme and a playlist from music.json, runs a beat clock on the audio clock
// (real time, whatever the time scale) and sends bar/beat and note events. Each change prints a line.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public class ReactionalEngine : MonoBehaviour
{
    public static ReactionalEngine Instance;
    public Reactional.Engine engine;
    public event Action<double, int, int> onBarBeat;
    public event Action<double, int, int, float, float> onNoteOn;
    public event Action<double, int, int, float, float> onNoteOff;

    void Awake()
    {
        Instance = this;
        engine = Reactional.Engine.Load();
        Reactional.Setup.AllowPlay = true;
    }

    // Sends what the clock passed since the last frame: each beat, and the looping pattern's notes
    // (each lasts half a beat).
    void Update()
    {
        double from = engine.heard, to = engine.Beat;
        if (to <= from) return;
        for (double beat = Math.Floor(from) + 1; beat <= to; beat++)
            onBarBeat?.Invoke(to - beat, (int)beat / 4 + 1, (int)beat % 4 + 1);
        foreach (var note in engine.notes)
        {
            Fire(onNoteOn, from, to, note[0], note);
            Fire(onNoteOff, from, to, note[0] + 0.5, note);
        }
        engine.heard = to;
    }

    void Fire(Action<double, int, int, float, float> noteEvent, double from, double to, double at, float[] note)
    {
        for (double t = at + Math.Ceiling((from - at) / engine.loop) * engine.loop; t <= to; t += engine.loop)
            if (t > from) noteEvent?.Invoke(t, (int)note[1], (int)note[2], note[3], note[4]);
    }
}

namespace Reactional
{
    public static class Setup
    {
        public static bool AllowPlay;
    }

    public class Control
    {
        public string name, type;
        public float value;
    }

    public class Track
    {
        public string name;
        public float tempo;
        public List<Control> controls = new List<Control>(), parameters = new List<Control>();
        public List<string> instruments = new List<string>();
    }

    /// <summary>Track 0 is the theme, then the playlist's tracks.</summary>
    public class Engine
    {
        public List<Track> tracks;
        public List<float[]> notes;
        public float loop;
        /// <summary>Instrument overrides: x, y, weight.</summary>
        public Dictionary<string, (float, float, float)> overrides = new Dictionary<string, (float, float, float)>();
        /// <summary>The track the clock runs for, and whether it runs.</summary>
        public int current;
        public bool running;
        internal int pick;
        internal double start, heard;
        internal float paused;

        public static Engine Load()
        {
            using var data = typeof(Engine).Assembly.GetManifestResourceStream("music.json");
            return JsonSerializer.Deserialize<Engine>(data, new JsonSerializerOptions { IncludeFields = true });
        }

        public float Beat => running ? (float)((AudioSettings.dspTime - start) * tracks[current].tempo / 60) : paused;

        internal void Play(int track)
        {
            current = track;
            running = true;
            start = AudioSettings.dspTime;
            heard = -1e-6;
            Debug.Log($"music: {tracks[track].name} plays from beat 0 at {tracks[track].tempo} bpm");
        }

        internal void Stop()
        {
            paused = Beat;
            running = false;
            Debug.Log($"music: {tracks[current].name} stopped");
        }

        internal static void Set(Control control, float value)
        {
            control.value = value;
            Debug.Log($"music: {control.type} '{control.name}' = {value}");
        }

        public int GetTheme() => 0;
        public int GetTrack() => current > 0 ? current : -1;
        public int GetNumControls(int track) => tracks[track].controls.Count;
        public string GetControlName(int track, int control) => tracks[track].controls[control].name;
        public int FindControl(int track, string name) => tracks[track].controls.FindIndex(c => c.name == name);
        public void SetControlValue(int track, int control, double value) => Set(tracks[track].controls[control], (float)value);
        public int FindParameter(int track, string name) => tracks[track].parameters.FindIndex(c => c.name == name);
        public void SetParameterInt(int track, int parameter, int value) => Set(tracks[track].parameters[parameter], value);
    }
}
