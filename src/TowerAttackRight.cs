/*
 * Aims and fires the right tower's beam, mirroring the left tower. UpdateRotation steps the tower
 * toward an angle just under 360, then CheckForHit casts a 2D ray along its facing, draws it
 * briefly and damages a TowerLeft it strikes. eulerAngles.z is reported in 0..360, so the negative
 * tilt is handled as 360 minus up to 25 degrees. TowerRight calls Attack on every physics step
 * while attacking.
 */
using UnityEngine;

public class TowerAttackRight : MonoBehaviour
{
    public GameObject hitParticle;
    public float moveSpeed = 1f;
    public float rotationMax = -25f;



    public void Attack(float directionPresentage)
    {
        UpdateRotation(directionPresentage);
        // Vector2.left turned by an angle just below 360 is a small clockwise turn, which lifts
        // the left-facing ray upward.
        CheckForHit(Quaternion.AngleAxis(transform.rotation.eulerAngles.z, Vector3.forward) * Vector2.left);
    }

    private void UpdateRotation(float presentage)
    {
        if (presentage > 0)
        {
            // Adding 360 puts the target in the same 0..360 range as eulerAngles.z: an input of
            // 0.4 gives 0.4 × -25 + 360 = 350.
            float target = presentage * rotationMax + 360f;
            Debug.Log("rotation: " + target);

            // Starting from rest at 0 with a target of 350, the check 350 > 0 turns the tower
            // +moveSpeed to 1, which the clamp below lifts to 335. Later steps then climb from 335
            // toward 350.
            if (target < transform.localRotation.eulerAngles.z )
            {
                //Up
                transform.Rotate(new Vector3(0, 0, 1), -moveSpeed, Space.Self);
            }
            else if (target > transform.localRotation.eulerAngles.z)
            {
                //Down
                transform.Rotate(new Vector3(0, 0, 1), moveSpeed, Space.Self);
            }
        }
        else
        {
            //Stay
        }

        Debug.Log("rotation z : " + transform.localRotation.eulerAngles.z);
        // Any angle strictly between 0 and 335 is clamped to 335. e.g. 340 stays, 10 becomes 335.
        if (transform.localRotation.eulerAngles.z > 0)
        {
            if (transform.localRotation.eulerAngles.z < 335)
            {
                transform.localRotation = Quaternion.Euler(transform.localRotation.x, transform.localRotation.y, 335);
            }
        }
    }

    private void CheckForHit(Vector2 direction)
    {
        // The ray has no length limit, and only the first collider along it counts.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction);

        if (hit.collider != null)
        {
            Vector2 hitPos = hit.point;

            DrawLine(transform.position, hitPos, Color.white, 0.1f);

            if (hitParticle)
            {
                hitParticle.transform.position = hit.point;
            }

            // Only a TowerLeft loses health, one point for each step that hits it.
            if (hit.collider.gameObject.GetComponent<TowerLeft>())
            {
                hit.collider.gameObject.GetComponent<TowerLeft>().TakeDamage();
            }
        }
    }

    /// <summary>
    /// Each call makes a new line object, and it is destroyed along with its material after
    /// duration.
    /// </summary>
    void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0.2f)
    {
        GameObject myLine = new GameObject();
        myLine.transform.position = start;
        myLine.AddComponent<LineRenderer>();
        LineRenderer lr = myLine.GetComponent<LineRenderer>();
        lr.material = new Material(Shader.Find("Particles/Alpha Blended Premultiply"));
        lr.startColor = color;
        lr.endColor = color;
        lr.startWidth = 0.1f;
        lr.endWidth = 0.1f;
        lr.SetPosition(0, start);
        lr.SetPosition(1, end);
        GameObject.Destroy(myLine, duration);
        GameObject.Destroy(lr.sharedMaterial, duration);
    }
}
