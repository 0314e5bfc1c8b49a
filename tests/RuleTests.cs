/*
 * Checks rules the components keep in isolation: which single object GameplayUI enables for each
 * state and attacker, the angle and height limits of beams and shield, which indices RecordUI acts
 * on, and that each lose clip can be picked. Each case builds bare GameObjects, or the battle
 * scene, and calls the component directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Gamestate = GameplayController.Gamestate;

/// <summary>The rules and branches that the game rests on.</summary>
public class RuleTests : SceneTest
{
    /// <summary>
    /// Each row gives the one object expected to be active, or null for none. The defence button
    /// belongs to the non-attacker, so player 1 attacking shows "Defence 2". State 9 lies outside
    /// the named states and must show nothing.
    /// </summary>
    [Theory]
    [InlineData(Gamestate.ReadyAttack, true, "Attack 1")]
    [InlineData(Gamestate.ReadyAttack, false, "Attack 2")]
    [InlineData(Gamestate.RecordAttack, true, null)]
    [InlineData(Gamestate.ReadyDefence, true, "Defence 2")]
    [InlineData(Gamestate.ReadyDefence, false, "Defence 1")]
    [InlineData(Gamestate.RecordDefence, false, null)]
    [InlineData(Gamestate.Battle, true, "Ready")]
    [InlineData((Gamestate)9, true, null)]
    public void GameplayUIShowsAtMostOneObjectForEachStateAndAttacker(Gamestate state, bool player1Attacks, string shown)
    {
        GameplayUI ui = new GameObject().AddComponent<GameplayUI>();
        // The assignments inside the initializer both wire the UI fields and collect the objects,
        // so every object the UI can toggle is checked for being active.
        GameObject[] all =
        {
            ui.recordAttackPlayer1Button = new GameObject("Attack 1"),
            ui.recordAttackPlayer2Button = new GameObject("Attack 2"),
            ui.recordDefenceP1Button = new GameObject("Defence 1"),
            ui.recordDefenceP2Button = new GameObject("Defence 2"),
            ui.areYouReadyImage = new GameObject("Ready"),
        };
        ui.EnableUI(state, player1Attacks);
        Assert.Equal(shown == null ? new string[0] : new[] { shown }, all.Where(o => o.activeSelf).Select(o => o.name));
    }

    [Fact]
    public void BeamsAndShieldStayWithinTheirLimits()
    {
        TowerAttackLeft left = new GameObject().AddComponent<TowerAttackLeft>();
        TowerAttackRight right = new GameObject().AddComponent<TowerAttackRight>();
        TowerDefence shield = new GameObject().AddComponent<TowerDefence>();
        // Sixty calls with input 2 drive each part to its limit: the left beam stops at 30
        // degrees, the right beam stays between 335 and 360, and the shield stops at y = 5.
        for (int step = 0; step < 60; step++)
        {
            left.Attack(2);
            right.Attack(2);
            shield.Defend(2);
            Assert.InRange(right.transform.eulerAngles.z, 335, 360);
        }
        Assert.Equal(30, left.transform.eulerAngles.z, 0.01f);
        Assert.Equal(5, shield.transform.position.y);

        // A step down past 0 stops at 0, not at the top.
        left.moveSpeed = 2;
        left.transform.rotation = Quaternion.Euler(0, 0, 1.5f);
        left.Attack(0.01f);
        Assert.Equal(0, left.transform.eulerAngles.z, 0.01f);
        // A Ray left at 0.2 degrees, with nothing driving it, must settle at 0 after one step
        // rather than wrap around.
        Ray ray = new GameObject().AddComponent<Ray>();
        ray.transform.rotation = Quaternion.Euler(0, 0, 0.2f);
        Engine.Step(0.02f);
        Assert.Equal(0, ray.transform.eulerAngles.z, 0.01f);
    }

    [Fact]
    public void RecordUIActsOnlyOnPlayers1And2()
    {
        RecordUI ui = new GameObject().AddComponent<RecordUI>();
        ui.recordPlayer1Button = new GameObject();
        ui.recordPlayer2Button = new GameObject();
        // Indices 0 and 3 leave both buttons shown, while index 2 hides only the player 2 button.
        ui.EnableUI(0, false);
        ui.EnableUI(3, false);
        Assert.True(ui.recordPlayer1Button.activeSelf && ui.recordPlayer2Button.activeSelf);

        ui.EnableUI(2, false);
        Assert.True(ui.recordPlayer1Button.activeSelf);
        Assert.False(ui.recordPlayer2Button.activeSelf);
    }

    [Fact]
    public void EveryLoseClipCanBePicked()
    {
        Scenes.Battle();
        Run(0.1f);
        AudioClip[] clips = { Tone(300, 1), Tone(400, 1) };
        Scenes.left.onLoseAudioClips = Scenes.right.onLoseAudioClips = clips;
        HashSet<AudioClip> left = new HashSet<AudioClip>(), right = new HashSet<AudioClip>();
        // Health is reset to 1 before each round, so every TakeDamage call is a fall. Over 40
        // falls per tower, both clips must turn up.
        for (int fall = 0; fall < 40; fall++)
        {
            Scenes.left.health = Scenes.right.health = 1;
            Scenes.left.TakeDamage();
            left.Add(Scenes.game.audioSource.clip);
            Scenes.right.TakeDamage();
            right.Add(Scenes.game.audioSource.clip);
        }
        Assert.Equal(2, left.Count);
        Assert.Equal(2, right.Count);
    }
}
