// Does the Unity player's part on the stand-in, and no more: starts in the record screen, presses
// each record button half a second after it shows, steps the clock as fast as it can, and prints
// each state the game enters, the end of each battle, and a fallen tower.
// Usage: dotnet run --project example -- attack.wav defence.wav
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

Engine.MicrophoneFiles.AddRange(args);
Scenes.Register();
SceneManager.LoadScene(1);
var shownAt = new Dictionary<GameObject, float>();
GameplayController.Gamestate? state = null;
bool leftAttacked = true;
for (int battles = 0; battles < 4;)
{
    Engine.Step(0.02f);
    foreach (var (button, press) in Scenes.buttons)
    {
        if (!button.activeSelf)
        {
            shownAt.Remove(button);
        }
        else if (!shownAt.TryAdd(button, Time.time) && Time.time - shownAt[button] >= 0.5f)
        {
            shownAt[button] = float.PositiveInfinity;
            Console.WriteLine($"{Time.time,6:0.00}s  press: {button.name}");
            press();
        }
    }
    GameplayController game = Scenes.game;
    if (game == null)
    {
        continue;
    }
    TowerLeft left = Scenes.left;
    TowerRight right = Scenes.right;
    bool fallen = !(left.gameObject.activeSelf && right.gameObject.activeSelf);
    if (game.gamestate == state && !fallen)
    {
        continue;
    }
    if (state == GameplayController.Gamestate.Battle)
    {
        battles++;
        Transform beam = leftAttacked ? left.towerAttack.transform : right.towerAttack.transform;
        float tilt = leftAttacked ? beam.eulerAngles.z : (360 - beam.eulerAngles.z) % 360;
        float shield = (leftAttacked ? right.towerDefence : left.towerDefence).transform.position.y;
        Console.WriteLine($"        end of battle: beam tilted up {tilt:0.0} degrees, shield at {shield:0.00}, health left {left.health}, right {right.health}");
    }
    if (fallen)
    {
        Console.WriteLine($"        the {(left.gameObject.activeSelf ? "right" : "left")} tower falls");
        return;
    }
    state = game.gamestate;
    leftAttacked = game.playerLeftAttacks;
    Console.WriteLine($"{Time.time,6:0.00}s  {state}, {(leftAttacked ? "left" : "right")} attacks");
}
Console.WriteLine("        both towers stand after four turns");
