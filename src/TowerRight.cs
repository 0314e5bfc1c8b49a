/*
 * Drives the right tower on each physics step from the shared audio levels: the attack level aims
 * its beam while attacking, and the defence level moves its defence part otherwise. Each hit takes
 * one health point, and the tower is switched off when it runs out.
 */
using UnityEngine;


public class TowerRight : MonoBehaviour
{
    public AudioLevelsToFloat audioLevelsToFloat;
    public TowerAttackRight towerAttack;
    public TowerDefence towerDefence;
    public Sprite brokenSprite;
    public GameObject particle;
    public AudioClip[] onLoseAudioClips;
    public bool attacking = true;
    public float health = 100;



    private void Start()
    {
        if (audioLevelsToFloat == null)
        {
            // If no AudioLevelsToFloat is assigned, it falls back to the first one in the scene.
            audioLevelsToFloat = FindObjectOfType<AudioLevelsToFloat>();
        }
    }

    void FixedUpdate()
    {
        if (attacking)
        {
            // Only positive levels act, so during silence the tower keeps its current angle or
            // height.
            if (audioLevelsToFloat.attackHighestFrequency > 0)
            {
                towerAttack.Attack(audioLevelsToFloat.attackHighestFrequency);
            }
        }
        else
        {
            if (audioLevelsToFloat.defenceHighestFrequency > 0)
            {
                towerDefence.Defend(audioLevelsToFloat.defenceHighestFrequency);
            }
        }
    }

    public void TakeDamage()
    {
        health--;
        // Health starts at 100, so the tower ends on the hundredth hit. The integer form of
        // Random.Range excludes its upper bound, so any clip can be chosen.
        if (health < 1)
        {
            AudioClip clip = onLoseAudioClips[UnityEngine.Random.Range(0, onLoseAudioClips.Length)];
            FindObjectOfType<GameplayController>().audioSource.clip = clip;
            FindObjectOfType<GameplayController>().audioSource.Play();

            // Once inactive, the tower gets no more FixedUpdate calls.
            this.gameObject.SetActive(false);
        }
    }
}
