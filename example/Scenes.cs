// The example's build list: the two scenes of the game, with the fields set as the inspector would.
// The announcer and lose clips are blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registers the record screen under build index 1 and the battle under 2, and keeps what the
/// host needs of them: each record button with what its OnClick calls, the gameplay and the towers.
/// </summary>
public static class Scenes
{
    public static readonly Dictionary<GameObject, Action> buttons = new Dictionary<GameObject, Action>();
    public static RecordScreenController recordScreen;
    public static GameplayController game;
    public static TowerLeft left;
    public static TowerRight right;

    /// <summary>
    /// SceneManager.LoadScene only records an index. At the end of that Engine.Step the scene is
    /// cleared and the builder stored here runs, so its components get Awake and Start on the next
    /// Step, with every field below already set.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes[1] = RecordScreen;
        Engine.Scenes[2] = Battle;
    }

    public static void RecordScreen()
    {
        // Engine's Clear drops the old scene's objects but not this map, and those objects stay
        // active, so without this the host would keep pressing the last scene's buttons.
        buttons.Clear();
        recordScreen = Add<RecordScreenController>("Record screen", 0, 0);
        recordScreen.microphoneController = Listener();
        recordScreen.audioSource = Add<AudioSource>("Announcer", 0, 0);
        recordScreen.readyToAttack = Blank("Ready to attack");
        recordScreen.readyToAttackSeconds = 1;
        recordScreen.uI = Add<RecordUI>("Record UI", 0, 0);
        recordScreen.uI.recordPlayer1Button = Button("Player 1 record", recordScreen.OnRecordPlayer1Press);
        recordScreen.uI.recordPlayer2Button = Button("Player 2 record", recordScreen.OnRecordPlayer2Press);
    }

    public static void Battle()
    {
        buttons.Clear();
        game = Add<GameplayController>("Gameplay", 0, 0);
        game.microphoneController = Listener();
        // Listener puts the AudioClipRecorder on the microphone's own object, which is why
        // GetComponent finds it here.
        AudioClipRecorder recorder = game.microphoneController.GetComponent<AudioClipRecorder>();
        AudioLevelsToFloat levels = Add<AudioLevelsToFloat>("Levels", 0, 0);
        levels.attackAnalyzer = recorder.attackSource.gameObject.AddComponent<AudioClipAnalyzer>();
        levels.defenceAnalyzer = recorder.defenceSource.gameObject.AddComponent<AudioClipAnalyzer>();
        game.audioSource = Add<AudioSource>("Announcer", 0, 0);
        game.readyToAttack = Blank("Ready to attack");
        game.readyToDefend = Blank("Ready to defend");
        game.areYouReady = Blank("Are you ready");
        game.ui = Add<GameplayUI>("Gameplay UI", 0, 0);
        // Player 1 passes true to OnAttackButtonPress but false to OnDefenceButtonPress, and
        // player 2 the opposite; each flag goes to GameplayController unchanged.
        game.ui.recordAttackPlayer1Button = Button("Player 1 attack", () => game.OnAttackButtonPress(true));
        game.ui.recordAttackPlayer2Button = Button("Player 2 attack", () => game.OnAttackButtonPress(false));
        game.ui.recordDefenceP1Button = Button("Player 1 defence", () => game.OnDefenceButtonPress(false));
        game.ui.recordDefenceP2Button = Button("Player 2 defence", () => game.OnDefenceButtonPress(true));
        game.ui.areYouReadyImage = new GameObject("Are you ready");

        // Each beam starts in front of its own shield, which stands in front of its own tower.
        left = Tower<TowerLeft>("Left tower", -10);
        // The left tower's box spans x -11..-9, its shield's box spans x -8.75..-8.25 and y
        // -0.5..0.5, and the beam at x -7.5 lies outside both, so a ray cast from the beam does
        // not start inside a box. The right side mirrors this at 7.5, 8.25..8.75 and 9..11.
        left.towerAttack = Add<TowerAttackLeft>("Left beam", -7.5f, 0);
        left.towerAttack.hitParticle = new GameObject("Left hit");
        left.towerDefence = Shield("Left shield", -8.5f);
        left.onLoseAudioClips = new[] { Blank("Left tower falls") };
        right = Tower<TowerRight>("Right tower", 10);
        right.towerAttack = Add<TowerAttackRight>("Right beam", 7.5f, 0);
        right.towerAttack.hitParticle = new GameObject("Right hit");
        right.towerDefence = Shield("Right shield", 8.5f);
        right.onLoseAudioClips = new[] { Blank("Right tower falls") };
        // These are the towers' own objects, the same ones whose activeSelf Program.cs reads to
        // tell that a tower has fallen.
        game.playerLeft = left.gameObject;
        game.playerRight = right.gameObject;
    }

    /// <summary>
    /// Every component gets an object of its own, placed at (x, y, 0). The GameObject constructor
    /// adds it to Engine.objects, so it takes part in the frames that follow.
    /// </summary>
    static T Add<T>(string name, float x, float y) where T : Component, new()
    {
        GameObject o = new GameObject(name);
        o.transform.position = new Vector3(x, y, 0);
        return o.AddComponent<T>();
    }

    static AudioClip Blank(string name)
    {
        // This is one second of silence: 44100 samples at 44100 Hz give a length of 1, and the
        // sample array starts as zeros.
        return AudioClip.Create(name, 44100, 1, 44100, false);
    }

    static GameObject Button(string name, Action press)
    {
        GameObject button = new GameObject(name);
        buttons[button] = press;
        return button;
    }

    static MicrophoneListener Listener()
    {
        // MicrophoneListener.Record looks for the AudioClipRecorder on its own object and drops
        // the recording when there is none, so the recorder must sit on this same object.
        MicrophoneListener listener = Add<MicrophoneListener>("Microphone", 0, 0);
        AudioClipRecorder recorder = listener.gameObject.AddComponent<AudioClipRecorder>();
        recorder.attackSource = Add<AudioSource>("Attack recording", 0, 0);
        recorder.defenceSource = Add<AudioSource>("Defence recording", 0, 0);
        return listener;
    }

    static T Tower<T>(string name, float x) where T : Component, new()
    {
        // Towers stand at y 5 with a box 14 tall, so they span y -2..12 and cover y 0, where the
        // beams and shields stand.
        T tower = Add<T>(name, x, 5);
        tower.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 14);
        return tower;
    }

    static TowerDefence Shield(string name, float x)
    {
        TowerDefence shield = Add<TowerDefence>(name, x, 0);
        shield.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 1);
        return shield;
    }
}
