/*
 * Drives which gameplay prompt is visible for the current game state and which player is
 * attacking. Awake hides all five referenced objects. Each EnableUI call then switches every one
 * of them on or off, leaving at most one active: an attack record button, a defence record button,
 * or the ready image during battle. Because every branch sets all five, the outcome depends only
 * on the arguments passed, never on an earlier call.
 */
using UnityEngine;

public class GameplayUI : MonoBehaviour {

    public GameObject recordAttackPlayer1Button;
    public GameObject recordAttackPlayer2Button;

    public GameObject recordDefenceP1Button;
    public GameObject recordDefenceP2Button;

    public GameObject areYouReadyImage;

	// Use this for initialization
	void Awake () {
        // Awake runs before Start, so the prompts stay hidden until EnableUI is first called; all
        // five references must be assigned in the Inspector or this line throws.
        recordAttackPlayer1Button.SetActive(false);
        recordAttackPlayer2Button.SetActive(false);
        recordDefenceP1Button.SetActive(false);
        recordDefenceP2Button.SetActive(false);
        areYouReadyImage.SetActive(false);
	}
	
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// player1Attacks only matters in the two Ready states; every other state ignores it.
    /// </summary>
    public void EnableUI(GameplayController.Gamestate state, bool player1Attacks)
    {
        switch (state)
        {
            case GameplayController.Gamestate.ReadyAttack:
                // For example, player1Attacks true shows only the player 1 attack button, and
                // false shows only player 2's.
                if (player1Attacks)
                {
                    recordAttackPlayer1Button.SetActive(true);
                    recordAttackPlayer2Button.SetActive(false);
                    recordDefenceP1Button.SetActive(false);
                    recordDefenceP2Button.SetActive(false);
                    areYouReadyImage.SetActive(false);
                }
                else
                {
                    recordAttackPlayer1Button.SetActive(false);
                    recordAttackPlayer2Button.SetActive(true);
                    recordDefenceP1Button.SetActive(false);
                    recordDefenceP2Button.SetActive(false);
                    areYouReadyImage.SetActive(false);
                }
                break;

            // No prompt shows while an attack is being recorded.
            case GameplayController.Gamestate.RecordAttack:
                recordAttackPlayer1Button.SetActive(false);
                recordAttackPlayer2Button.SetActive(false);
                recordDefenceP1Button.SetActive(false);
                recordDefenceP2Button.SetActive(false);
                areYouReadyImage.SetActive(false);
                break;

            case GameplayController.Gamestate.ReadyDefence:
                // The defender is the player who is not attacking, so player1Attacks true shows
                // the player 2 defence button and false shows player 1's.
                if (player1Attacks)
                {
                    recordAttackPlayer1Button.SetActive(false);
                    recordAttackPlayer2Button.SetActive(false);
                    recordDefenceP1Button.SetActive(false);
                    recordDefenceP2Button.SetActive(true);
                    areYouReadyImage.SetActive(false);
                }
                else
                {
                    recordAttackPlayer1Button.SetActive(false);
                    recordAttackPlayer2Button.SetActive(false);
                    recordDefenceP1Button.SetActive(true);
                    recordDefenceP2Button.SetActive(false);
                    areYouReadyImage.SetActive(false);
                }
                break;

            case GameplayController.Gamestate.RecordDefence:
                recordAttackPlayer1Button.SetActive(false);
                recordAttackPlayer2Button.SetActive(false);
                recordDefenceP1Button.SetActive(false);
                recordDefenceP2Button.SetActive(false);
                areYouReadyImage.SetActive(false);
                break;

            // Battle is the only state that shows the ready image.
            case GameplayController.Gamestate.Battle:
                recordAttackPlayer1Button.SetActive(false);
                recordAttackPlayer2Button.SetActive(false);
                recordDefenceP1Button.SetActive(false);
                recordDefenceP2Button.SetActive(false);
                areYouReadyImage.SetActive(true);
                break;

            // Any state not listed above hides everything.
            default:
                recordAttackPlayer1Button.SetActive(false);
                recordAttackPlayer2Button.SetActive(false);
                recordDefenceP1Button.SetActive(false);
                recordDefenceP2Button.SetActive(false);
                areYouReadyImage.SetActive(false);
                break;
        }
    }
}
