/*
 * Runs the turn loop of a two-player voice duel as a state machine: each state plays a cue clip or
 * starts a microphone recording, and shows that state's UI. Button presses move ReadyAttack to
 * RecordAttack and ReadyDefence to RecordDefence. Coroutines move each recording state on once
 * recordingLength seconds have passed. Battle replays the recordings, swaps roles and starts the
 * next ReadyAttack. playerLeftAttacks decides which tower attacks, and both towers' attacking
 * flags are kept in step with it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameplayController : MonoBehaviour
{
    public enum Gamestate
    {
        ReadyAttack,
        RecordAttack,
        ReadyDefence,
        RecordDefence,
        Battle
    }

    public MicrophoneListener microphoneController;
    public AudioSource audioSource;
    public GameplayUI ui;
    public Gamestate gamestate;

    [Header("Player options")]
    public GameObject playerLeft;
    public GameObject playerRight;

    [Header("Audio")]
    public AudioClip readyToAttack;
    public AudioClip readyToDefend;
    public AudioClip areYouReady;
    public bool playerLeftAttacks = true;

    public float readyToAttackSeconds = 2.0f;
    public float readyToDefendSeconds = 2.0f;
    public float areYouReadySeconds = 3f;

    /// <summary>
    /// Left attacks first, and both flags are set here so each tower's FixedUpdate reads its role
    /// from the first physics step.
    /// </summary>
    private void Start()
    {
        playerLeftAttacks = true;
        playerLeft.GetComponent<TowerLeft>().attacking = true;
        playerRight.GetComponent<TowerRight>().attacking = false;
        StartGamestate(Gamestate.ReadyAttack);
    }


    /// <summary>
    /// Flips the attacker and writes the result to both towers together, so exactly one of them has
    /// attacking set to true.
    /// </summary>
    private void ChangeAttackingPlayer()
    {
        playerLeftAttacks = !playerLeftAttacks;
        playerLeft.GetComponent<TowerLeft>().attacking = playerLeftAttacks;
        playerRight.GetComponent<TowerRight>().attacking = !playerLeftAttacks;
    }

    private void StartGamestate(Gamestate state)
    {
        gamestate = state;

        // Each case stores gamestate before doing its work. The recording and Battle cases hand
        // the next state to a coroutine, while ReadyAttack and ReadyDefence wait for a button
        // press instead.
        switch (state)
        {
            case Gamestate.ReadyAttack:
                audioSource.clip = readyToAttack;
                audioSource.Play();
                ui.EnableUI(state, playerLeftAttacks);
                break;
            case Gamestate.RecordAttack:
                ui.EnableUI(state, playerLeftAttacks);
                microphoneController.Record(true);
                // recordingLength is read when the coroutine starts, so the wait matches the
                // recording begun on the line above.
                StartCoroutine(AttackRecording(microphoneController.recordingLength, playerLeftAttacks));
                break;
            case Gamestate.ReadyDefence:
                audioSource.clip = readyToDefend;
                audioSource.Play();
                ui.EnableUI(state, playerLeftAttacks);
                break;
            case Gamestate.RecordDefence:
                ui.EnableUI(state, playerLeftAttacks);
                microphoneController.Record(false);
                StartCoroutine(DefenceRecording(microphoneController.recordingLength, playerLeftAttacks));
                break;
            case Gamestate.Battle:
                audioSource.clip = areYouReady;
                audioSource.Play();
                ui.EnableUI(state, playerLeftAttacks);
                StartCoroutine(Battle(areYouReadySeconds, playerLeftAttacks));
                break;
            default:
                break;
        }
    }

    // Attack button
    public void OnAttackButtonPress(bool p1Attacks)
    {
        StartGamestate(Gamestate.RecordAttack);
    }

    // Defend button
    public void OnDefenceButtonPress(bool p1Attacks)
    {
        StartGamestate(Gamestate.RecordDefence);
    }

    IEnumerator AttackRecording(float recordDuration, bool p1Attacks)
    {
        yield return new WaitForSeconds(recordDuration);
        StartGamestate(Gamestate.ReadyDefence);
    }

    IEnumerator DefenceRecording(float recordDuration, bool p1Attacks)
    {
        yield return new WaitForSeconds(recordDuration);
        StartGamestate(Gamestate.Battle);
    }

    /// <summary>
    /// A Battle lasts duration plus recordingLength plus one second: with areYouReadySeconds at 3
    /// and recordingLength at 3, that is 3 + 4 = 7 seconds before the roles swap.
    /// </summary>
    IEnumerator Battle(float duration, bool p1Attacks)
    {
        yield return new WaitForSeconds(duration);
        ui.areYouReadyImage.SetActive(false);

        // Playback happens only when the microphone's object has an AudioClipRecorder; without one
        // the wait below still runs and the round still ends.
        if (microphoneController.gameObject.GetComponent<AudioClipRecorder>())
        {
            microphoneController.gameObject.GetComponent<AudioClipRecorder>().PlayRecording(true);
            microphoneController.gameObject.GetComponent<AudioClipRecorder>().PlayRecording(false);
        }

        yield return new WaitForSeconds(microphoneController.recordingLength + 1);

        // The swap comes before StartGamestate so that the next ReadyAttack cue and UI use the new
        // attacker.
        ChangeAttackingPlayer();
        StartGamestate(Gamestate.ReadyAttack);
    }

    public void WaitForSeconds(double seconds)
    {
        System.DateTime endTime = System.DateTime.Now +
          System.TimeSpan.FromSeconds(seconds);
        do
        {
        } while (System.DateTime.Now < endTime);
    }
}
