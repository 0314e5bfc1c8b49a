using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene and clock are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene at time 0.</summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Engine.Reset();
    }

    protected static void Run(float seconds)
    {
        for (float end = Time.time + seconds; Time.time < end - 0.001f;)
        {
            Engine.Step(0.02f);
        }
    }

    protected static AudioClip Tone(float frequency, float seconds)
    {
        AudioClip clip = AudioClip.Create(frequency + " Hz", (int)(seconds * 44100), 1, 44100, false);
        clip.SetData(Enumerable.Range(0, clip.samples).Select(i => 0.5f * MathF.Sin(2 * MathF.PI * frequency * i / 44100)).ToArray(), 0);
        return clip;
    }

    /// <summary>The names of the example's record buttons that are shown.</summary>
    protected static string[] Shown()
    {
        return Scenes.buttons.Keys.Where(b => b.activeSelf).Select(b => b.name).ToArray();
    }

    /// <summary>Builds the example's battle and plays the two recordings; null is none.</summary>
    protected static void PlayInBattle(AudioClip attack, AudioClip defence)
    {
        Scenes.Battle();
        Run(0.1f);
        Recorder.SetRecording(true, attack);
        Recorder.SetRecording(false, defence);
        Recorder.PlayRecording(true);
        Recorder.PlayRecording(false);
    }

    protected static AudioClipRecorder Recorder => Scenes.game.microphoneController.GetComponent<AudioClipRecorder>();
}
