/*
 * Runs a two-player recording screen: a cue clip plays, then UI group 1 opens, player 1's
 * recording swaps it for UI group 2, and player 2's recording ends by loading another scene. Each
 * wait uses recordingLength so the next step starts once a recording is over.
 */
using System.Collections;
using UnityEngine;

public class RecordScreenController : MonoBehaviour
{
    public MicrophoneListener microphoneController;
    public AudioSource audioSource;
    public RecordUI uI;

    [Header("Audio")]
    public AudioClip readyToAttack;
    public float readyToAttackSeconds;
    
    // Start is called before the first frame update
    void Start()
    {
        audioSource.clip = readyToAttack;
        audioSource.Play();
        // Hides UI group 2 at once and shows group 1 after readyToAttackSeconds.
        EnableUIDelayed(readyToAttackSeconds, 2, 1);
    }
    
    public void OnRecordPlayer1Press()
    {
        microphoneController.Record(true);
        // While player 1 records, group 1 stays hidden; group 2 opens after recordingLength
        // seconds.
        EnableUIDelayed(microphoneController.recordingLength, 1, 2);
    }
    
    public void OnRecordPlayer2Press()
    {
        microphoneController.Record(false);
        LoadSceneDelayed(microphoneController.recordingLength, 2);
    }

    void EnableUIDelayed(float delay, int disableUI, int enableUI)
    {
        StartCoroutine(EnableUIDelayedCoroutine(delay, disableUI, enableUI));
    }

    IEnumerator EnableUIDelayedCoroutine(float delay, int disableUI, int enableUI)
    {
        // Only the values 1 and 2 act; any other value, such as 0, leaves that side untouched.
        if (disableUI == 1)
        {
            uI.EnableUI(1, false);
        }
        else if (disableUI == 2)
        {
            uI.EnableUI(2, false);
        }
        yield return new WaitForSeconds(delay);

        if (enableUI == 1)
        {
            uI.EnableUI(1, true);
        }
        else if (enableUI == 2)
        {
            uI.EnableUI(2, true);
        }
    }

    void LoadSceneDelayed(float delay, int sceneIndex)
    {
        StartCoroutine(LoadSceneDelayedCoroutine(delay, sceneIndex));
    }

    IEnumerator LoadSceneDelayedCoroutine(float delay, int sceneIndex)
    {
        yield return new WaitForSeconds(delay);
        
        // Loads by build index, so scene 2 is whatever sits at index 2 in the build settings.
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneIndex);
    }
}
