using UnityEngine;

/// <summary>
/// Turns the pitch of the attack and of the defence recording into a level from 0 to 1: the pitch
/// as a fraction of topFrequency, read from the AudioClipAnalyzer on each recording's AudioSource.
/// A silent or stopped source gives pitch 0, so level 0.
/// </summary>
public class AudioLevelsToFloat : MonoBehaviour
{
    public AudioClipAnalyzer attackAnalyzer;
    public AudioClipAnalyzer defenceAnalyzer;
    public float topFrequency = 1000f;

    public float attackHighestFrequency;
    public float defenceHighestFrequency;

    void Update()
    {
        attackHighestFrequency = Mathf.Clamp01(attackAnalyzer.pitchValue / topFrequency);
        defenceHighestFrequency = Mathf.Clamp01(defenceAnalyzer.pitchValue / topFrequency);
    }
}
