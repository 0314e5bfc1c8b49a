/*
 * Drives the game's scenes through whole turns and checks each visible result: shown buttons, game
 * state, announcer clips, played-back recordings, beam angles, tower health, bar heights, texture
 * offsets and menu fades. Each test builds its scene through Scenes or bare GameObjects, advances
 * the engine clock with Run or Engine.Step in 0.02 s steps, and then asserts on component fields.
 * Microphone input comes from WAV files added to Engine.MicrophoneFiles, and recordings can be
 * swapped in through the recorder's SetRecording before playback. Every test starts from the
 * engine reset in the SceneTest constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using NAudio.Wave;
using UnityEngine;
using Xunit;
using Gamestate = GameplayController.Gamestate;

/// <summary>One test for each thing the game does, on the example's scenes where it runs in one.</summary>
public class GameTests : SceneTest
{
    /// <summary>
    /// Each Run lasts a little longer than the state is expected to last, so every assertion lands
    /// just after a change rather than on its edge; the first 0.1 s lets the scene start.
    /// </summary>
    [Fact]
    public void TurnCycleEndsWithPlayer2Attacking()
    {
        Scenes.Battle();
        GameplayController game = Scenes.game;
        Run(0.1f);
        Assert.Equal(new[] { "Player 1 attack" }, Shown());
        Assert.Equal(game.readyToAttack, game.audioSource.clip);

        game.OnAttackButtonPress(true);
        Assert.Equal(Gamestate.RecordAttack, game.gamestate);
        Assert.Empty(Shown());
        Run(5.1f);
        Assert.Equal(Gamestate.ReadyDefence, game.gamestate);
        Assert.Equal(new[] { "Player 2 defence" }, Shown());

        game.OnDefenceButtonPress(true);
        Run(5.1f);
        Assert.Equal(Gamestate.Battle, game.gamestate);
        Assert.True(game.ui.areYouReadyImage.activeSelf);
        Assert.Equal(game.areYouReady, game.audioSource.clip);

        // About 9 s after Battle starts, the turn passes to player 2. The game flag and both
        // towers' attacking fields must agree on that.
        Run(9.1f);
        Assert.Equal(Gamestate.ReadyAttack, game.gamestate);
        Assert.False(game.playerLeftAttacks);
        Assert.True(Scenes.right.attacking);
        Assert.False(Scenes.left.attacking);
        Assert.Equal(new[] { "Player 2 attack" }, Shown());
    }

    [Fact]
    public void ToneHeardDuringRecordAttackPlaysBackInBattle()
    {
        // Writes six seconds of 440 Hz mono float samples at 44100 Hz to a temporary WAV for the
        // microphone to read. The using block disposes the writer so the WAV header is complete
        // before the file is opened.
        string wav = Path.GetTempFileName();
        using (WaveFileWriter writer = new WaveFileWriter(wav, WaveFormat.CreateIeeeFloatWaveFormat(44100, 1)))
        {
            // 44100 * 6 = 264600 samples, the same length as the six-second clip that Tone
            // creates.
            float[] tone = new float[44100 * 6];
            Tone(440, 6).GetData(tone, 0);
            writer.WriteSamples(tone, 0, tone.Length);
        }
        Engine.MicrophoneFiles.Add(wav);
        Scenes.Battle();
        Run(0.1f);
        Scenes.game.OnAttackButtonPress(true);
        Run(5.1f);
        Scenes.game.OnDefenceButtonPress(true);
        // By the first test's timing, Battle starts about 5 s after the defence press and lasts
        // about 9 s, so 8.1 s falls inside it and both recordings should be playing.
        Run(8.1f);

        float[] played = new float[4096];
        Recorder.attackSource.GetOutputData(played, 0);
        Assert.True(Recorder.attackSource.isPlaying && Recorder.defenceSource.isPlaying);
        // Tone writes samples with amplitude 0.5, so a peak between 0.45 and 0.5 shows the
        // recorded tone is being played back, not silence.
        Assert.InRange(played.Max(), 0.45f, 0.5f);
        File.Delete(wav);
    }

    [Fact]
    public void PlayingToneGivesItsPitchAndSilenceGivesZero()
    {
        // The defence clip is a 0 Hz tone, which Tone fills with zeros because sin(0) is 0.
        PlayInBattle(Tone(440, 1), Tone(0, 1));
        AudioLevelsToFloat levels = UnityEngine.Object.FindObjectOfType<AudioLevelsToFloat>();
        Run(0.5f);

        // The pitch must lie within 5 Hz of 440, and attackHighestFrequency in the same band
        // scaled by 1/1000.
        Assert.InRange(levels.attackAnalyzer.pitchValue, 435, 445);
        Assert.InRange(levels.attackHighestFrequency, 0.435f, 0.445f);
        Assert.Equal(0, levels.defenceHighestFrequency);
        // At 1.5 s in total, the 1 s attack clip has ended, so its level must drop to 0.
        Run(1);
        Assert.Equal(0, levels.attackHighestFrequency);
    }

    [Fact]
    public void EachBeamTurnedByTheAttackLevelDamagesTheOtherTower()
    {
        PlayInBattle(Tone(600, 2), null);
        Run(1);
        Assert.InRange(Scenes.left.towerAttack.transform.eulerAngles.z, 12.5f, 14.5f);
        Assert.Equal(9, Scenes.left.towerAttack.hitParticle.transform.position.x, 0.01f);
        // The beam's material is held so that its later destruction can be checked. A destroyed
        // Unity object compares as false.
        Material line = UnityEngine.Object.FindObjectOfType<LineRenderer>().material;
        Assert.InRange(Scenes.right.health, 1, 99);
        Assert.Equal(100, Scenes.left.health);

        // Swaps the attacker by hand and replays the attack recording. The right tower's beam must
        // then turn below 360 degrees and damage the left tower.
        Scenes.left.attacking = false;
        Scenes.right.attacking = true;
        Recorder.PlayRecording(true);
        Run(1);
        Assert.InRange(Scenes.right.towerAttack.transform.eulerAngles.z, 344.5f, 346.5f);
        Assert.Equal(-9, Scenes.right.towerAttack.hitParticle.transform.position.x, 0.01f);
        Assert.InRange(Scenes.left.health, 1, 99);
        Assert.False(line);
    }

    [Fact]
    public void ShieldRaisedIntoTheBeamTakesTheHit()
    {
        // Health is read 1.5 s in. Over the next second it must not change, and the beam's hit
        // point moves to x = 8.25, short of the x = 9 seen with no shield.
        PlayInBattle(Tone(600, 3), Tone(800, 3));
        Run(1.5f);
        float health = Scenes.right.health;
        Run(1);

        Assert.InRange(Scenes.right.towerDefence.transform.position.y, 3.8f, 4.2f);
        Assert.Equal(8.25f, Scenes.left.towerAttack.hitParticle.transform.position.x, 0.01f);
        Assert.Equal(health, Scenes.right.health);
    }

    [Fact]
    public void TowerFallsWithALoseClipOnTheAnnouncer()
    {
        Scenes.Battle();
        Run(0.1f);
        // The loop runs for hit = 1 to 99, and both towers are still standing afterwards. The
        // 100th TakeDamage call deactivates each tower, which matches the starting health of 100
        // seen in the beam test.
        for (int hit = 1; hit < 100; hit++)
        {
            Scenes.left.TakeDamage();
            Scenes.right.TakeDamage();
        }
        Assert.True(Scenes.left.gameObject.activeSelf && Scenes.right.gameObject.activeSelf);

        Scenes.left.TakeDamage();
        Assert.False(Scenes.left.gameObject.activeSelf);
        // After each fall, the game's audio source holds that tower's first lose clip.
        Assert.Same(Scenes.left.onLoseAudioClips[0], Scenes.game.audioSource.clip);
        Scenes.right.TakeDamage();
        Assert.False(Scenes.right.gameObject.activeSelf);
        Assert.Same(Scenes.right.onLoseAudioClips[0], Scenes.game.audioSource.clip);
        Assert.True(Scenes.game.audioSource.isPlaying);
    }

    [Fact]
    public void RayFollowsTheAttackLevelAndDamagesATowerLeft()
    {
        PlayInBattle(Tone(500, 2), null);
        // The left tower stops attacking and is moved to x = 15, so only the added Ray at x = 12
        // aims at it and can damage it.
        Scenes.left.attacking = false;
        Scenes.left.transform.position = new Vector3(15, 5, 0);
        Ray ray = new GameObject("Ray").AddComponent<Ray>();
        ray.transform.position = new Vector3(12, 0, 0);
        ray.particle = new GameObject("Ray hit");
        Run(1);

        Assert.InRange(ray.transform.eulerAngles.z, 14.5f, 15.5f);
        Assert.Equal(14, ray.particle.transform.position.x, 0.01f);
        Assert.InRange(Scenes.left.health, 1, 99);
        // Another 0.2 s must be enough for the ray's line material to be destroyed.
        Material line = UnityEngine.Object.FindObjectOfType<LineRenderer>().material;
        Run(0.2f);
        Assert.False(line);
    }

    [Fact]
    public void VisualizeSetsTheBarsHeightsFromTheSamples()
    {
        AudioClipAnalyzer analyzer = new GameObject("Analyzer").AddComponent<AudioClipAnalyzer>();
        // 4096 samples, the first half at -0.5 and the second half at 0. Bar 0 must read 0.5 and
        // bar 63 must read 0, so heights follow the sample magnitude and bar 0 reads from the
        // start of the array. Reversing the array swaps them.
        float[] samples = Enumerable.Range(0, 4096).Select(i => i < 2048 ? -0.5f : 0).ToArray();
        analyzer.Visualize(samples);
        Assert.Equal(0.5f, GameObject.Find("Bar 0").transform.localScale.y);
        Assert.Equal(0, GameObject.Find("Bar 63").transform.localScale.y);

        Array.Reverse(samples);
        analyzer.Visualize(samples);
        Assert.Equal(0, GameObject.Find("Bar 0").transform.localScale.y);
        Assert.Equal(0.5f, GameObject.Find("Bar 63").transform.localScale.y);
    }

    [Fact]
    public void TextureAnimationStepsTheOffsetOneFrameAtATime()
    {
        GameObject sheet = new GameObject("Sheet");
        Material material = sheet.AddComponent<Renderer>().material;
        sheet.AddComponent<TextureAnimation>();
        List<float> offsets = new List<float> { 0 };
        // 20 steps of 0.02 s cover 0.4 s. Only changes of more than 0.01 are kept, so the list
        // records each distinct frame once.
        for (int frame = 0; frame < 20; frame++)
        {
            Engine.Step(0.02f);
            float offset = material.GetTextureOffset("_MainTex").y;
            if (Math.Abs(offset - offsets.Last()) > 0.01f)
            {
                offsets.Add(offset);
            }
        }
        // A scale of one third gives three frames, whose offsets step 0, 0.33, 0.67 and then wrap
        // back to 0.
        Assert.Equal(1 / 3f, material.GetTextureScale("_MainTex").y, 0.001f);
        Assert.Equal(new[] { 0, 0.33f, 0.67f, 0 }, offsets.Take(4).Select(o => MathF.Round(o, 2)));
    }

    [Fact]
    public void MenuFadeReachesEndAlphaHidesTheMenuAndFadesBack()
    {
        // Fade and SceneController go through the same sequence.
        Fades<Fade>();
        Fades<SceneController>();
    }

    /// <summary>
    /// dynamic lets one set of steps reach menuSettingsData, fadeImage and FadeCanvasGroupAlpha on
    /// either type.
    /// </summary>
    static void Fades<T>() where T : MonoBehaviour, new()
    {
        GameObject menu = new GameObject("Menu");
        CanvasGroup group = menu.AddComponent<CanvasGroup>();
        menu.AddComponent<ShowPanels>().menuPanel = new GameObject("Menu panel");
        dynamic fade = menu.AddComponent<T>();
        fade.menuSettingsData = ScriptableObject.CreateInstance<MenuSettings>();
        fade.menuSettingsData.sceneChangeFadeColor = new Color(1, 0, 0);
        fade.menuSettingsData.menuFadeTime = 0.5f;
        fade.fadeImage = menu.AddComponent<UnityEngine.UI.Image>();
        Engine.Step(0.02f);
        Assert.Equal(new Color(1, 0, 0), fade.fadeImage.color);

        fade.StartCoroutine((IEnumerator)fade.FadeCanvasGroupAlpha(1f, 0.2f, group));
        float lowest = 1;
        // Steps until the menu panel is gone, capped at 2 s, and records the lowest alpha reached.
        // That minimum must be the 0.2 end value.
        while (GameObject.Find("Menu panel") && Time.time < 2)
        {
            Engine.Step(0.02f);
            lowest = Math.Min(lowest, group.alpha);
        }
        Assert.Equal(0.2f, lowest, 0.001f);
        // Another 0.6 s, just over the 0.5 s menuFadeTime, must bring alpha back to 1, with the
        // panel still gone.
        Run(0.6f);
        Assert.Null(GameObject.Find("Menu panel"));
        Assert.Equal(1, group.alpha, 0.001f);
    }

    [Fact]
    public void RecordScreenShowsPlayer1ThenPlayer2ThenLoadsTheBattle()
    {
        bool battle = false;
        // Scene 2 is replaced by a callback, so loading the battle only sets a flag.
        Engine.Scenes[2] = () => battle = true;
        Scenes.RecordScreen();
        AudioClipRecorder recorder = Scenes.recordScreen.microphoneController.GetComponent<AudioClipRecorder>();
        Run(1.1f);
        Assert.Equal(new[] { "Player 1 record" }, Shown());

        Scenes.recordScreen.OnRecordPlayer1Press();
        Assert.Empty(Shown());
        Assert.NotNull(recorder.attackSource.clip);
        Run(5.1f);
        Assert.Equal(new[] { "Player 2 record" }, Shown());

        Scenes.recordScreen.OnRecordPlayer2Press();
        Assert.NotNull(recorder.defenceSource.clip);
        // The battle must load between 4.9 s and 5.1 s after the player 2 press.
        Run(4.9f);
        Assert.False(battle);
        Run(0.2f);
        Assert.True(battle);
    }

    [Fact]
    public void WaitForSecondsBlocksForTheTimeAsked()
    {
        Stopwatch watch = Stopwatch.StartNew();
        // The wait is measured in real time with a Stopwatch, not on the engine clock, so the call
        // must block the calling thread.
        new GameObject().AddComponent<GameplayController>().WaitForSeconds(0.05);
        Assert.True(watch.Elapsed >= TimeSpan.FromSeconds(0.05));
    }
}
