using UnityEngine;

/// <summary>
/// The game's microphone: each recording lasts recordingLength seconds and goes to the
/// AudioClipRecorder beside it.
/// </summary>
public class MicrophoneListener : MonoBehaviour
{
    public int recordingLength = 5;
    public int frequency = 44100;

    /// <summary>
    /// Records from the default microphone, as the attack sound when attack is true, else as the
    /// defence sound.
    /// </summary>
    public void Record(bool attack)
    {
        AudioClip recording = Microphone.Start(null, false, recordingLength, frequency);
        AudioClipRecorder recorder = GetComponent<AudioClipRecorder>();
        if (recorder)
        {
            recorder.SetRecording(attack, recording);
        }
    }
}
