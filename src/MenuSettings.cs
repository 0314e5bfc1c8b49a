using UnityEngine;

/// <summary>
/// Settings for the menu: the colour of the scene-change fade and how long a menu fade takes.
/// </summary>
public class MenuSettings : ScriptableObject
{
    public Color sceneChangeFadeColor = Color.black;
    public float menuFadeTime = 1f;
}
