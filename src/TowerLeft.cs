/*
 * Drives the left tower on each physics step from the shared audio levels. While attacking, it
 * passes attackHighestFrequency to its attack part; otherwise it passes defenceHighestFrequency to
 * its defence part. It loses one health per hit and drops out at zero.
 */
using UnityEngine;

public class TowerLeft : MonoBehaviour
{
    public AudioLevelsToFloat audioLevelsToFloat;
    public TowerAttackLeft towerAttack;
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
            // With nothing assigned, it uses the first AudioLevelsToFloat found in the scene.
            audioLevelsToFloat = FindObjectOfType<AudioLevelsToFloat>();
        }
    }

    void FixedUpdate()
    {
        if (attacking)
        {
            // Zero or negative levels are skipped, so the tower holds its aim or height through
            // silence.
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
        // Starting from 100, the hundredth hit ends the tower. onLoseAudioClips needs at least one
        // clip, or the index is out of range.
        if (health < 1)
        {
            AudioClip clip = onLoseAudioClips[UnityEngine.Random.Range(0, onLoseAudioClips.Length)];
            FindObjectOfType<GameplayController>().audioSource.clip = clip;
            FindObjectOfType<GameplayController>().audioSource.Play();

            // Deactivating the object stops its FixedUpdate, so the tower no longer attacks or
            // defends.
            this.gameObject.SetActive(false);
        }
    }
}
