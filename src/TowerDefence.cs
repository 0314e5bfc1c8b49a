/*
 * Moves a defending tower part toward a height set by a positive input, one moveSpeed step per
 * call, and keeps its local y between 0 and maxYPosition.
 */
using UnityEngine;

public class TowerDefence : MonoBehaviour
{
    public float moveSpeed = 0.1f;
    public float maxYPosition = 5f;


    public void Defend(float positionPresentage)
    {
        UpdatePosition(positionPresentage);
    }

    private void UpdatePosition(float presentage)
    {
        if (presentage > 0)
        {
            // For example, an input of 0.5 gives 0.5 × 5 = 2.5, which takes about 25 calls of 0.1
            // to reach from y 0.
            float target = maxYPosition * presentage;
            if (target > transform.localPosition.y)
            {
                //Up
                transform.Translate(Vector3.up * moveSpeed, Space.Self);
            }
            else if (target < transform.localPosition.y)
            {
                //Down
                transform.Translate(Vector3.up * -moveSpeed, Space.Self);
            }
        }
        else
        {
            //Stay
        }

        // The clamp holds y within 0..maxYPosition even for inputs above 1 or for a step that
        // overshoots.
        if (transform.localPosition.y < 0)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
        }
        else if (transform.localPosition.y > maxYPosition)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, maxYPosition, transform.localPosition.z);
        }
    }
}
