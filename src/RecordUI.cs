/*
 * Toggles one of two per-player record buttons: Start hides both, then EnableUI shows or hides
 * player 1's or player 2's.
 */
using UnityEngine;

public class RecordUI : MonoBehaviour {

    public GameObject recordPlayer1Button;
    public GameObject recordPlayer2Button;
	// Use this for initialization
	void Start () {
        recordPlayer1Button.SetActive(false);
        recordPlayer2Button.SetActive(false);
    }

    public void EnableUI(int playerNumberUI, bool enable)
    {
        // Any player number other than 1 or 2 changes nothing.
        if(playerNumberUI == 1)
        {
            recordPlayer1Button.SetActive(enable);
        }
        else if(playerNumberUI == 2)
        {
            recordPlayer2Button.SetActive(enable);
        }
    }


}
