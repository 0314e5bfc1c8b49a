using UnityEngine;

/// <summary>
/// Holds the attack and the defence recording, each on an AudioSource of its own.
/// </summary>
public class AudioClipRecorder : MonoBehaviour
{
    public AudioSource attackSource;
    public AudioSource defenceSource;

    public void SetRecording(bool attack, AudioClip recording)
    {
        (attack ? attackSource : defenceSource).clip = recording;
    }

    /// <summary>
    /// Plays the attack recording when attack is true, else the defence recording.
    /// </summary>
    public void PlayRecording(bool attack)
    {
        (attack ? attackSource : defenceSource).Play();
    }
}
