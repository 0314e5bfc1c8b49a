/*
 * Aims and fires the left tower's beam from a positive input. UpdateRotation turns the tower one
 * moveSpeed step toward the target angle, then CheckForHit casts a 2D ray along the new facing,
 * draws it briefly and damages a TowerRight it strikes. TowerLeft calls Attack on every physics
 * step while attacking, so turning speed and damage both depend on step count, not on seconds.
 */
using UnityEngine;

public class TowerAttackLeft : MonoBehaviour
{
    public GameObject hitParticle;
    public float moveSpeed = 1f;
    public float rotationMax = 25f;



    public void Attack(float directionPresentage)
    {
        UpdateRotation(directionPresentage);
        // The ray is local right turned by the tower's world z angle, so it tilts upward as the
        // tower rotates.
        CheckForHit(Quaternion.AngleAxis(transform.rotation.eulerAngles.z, Vector3.forward) * Vector2.right);
    }

    private void UpdateRotation(float presentage)
    {
        if (presentage > 0) {
            // For example, an input of 0.4 gives a target of 0.4 × 25 = 10 degrees. The tower
            // turns moveSpeed degrees per call until it is within 1 degree of the target, and that
            // margin keeps it from stepping back and forth around it.
            float target = presentage * rotationMax;
            if (target > transform.localRotation.eulerAngles.z + 1) {
                //Up
                transform.Rotate(new Vector3(0, 0, 1), moveSpeed, Space.Self);
            } else if(target < transform.localRotation.eulerAngles.z - 1) {
                //Down
                transform.Rotate(new Vector3(0, 0, 1), -moveSpeed, Space.Self);
            }
        } else
        {
            //Stay
        }

        // Caps the tilt at 30 degrees, beyond rotationMax. eulerAngles.z is in 0..360, so a step
        // down past 0 reads near 360 and goes back to 0.
        if(transform.localRotation.eulerAngles.z > 30 && transform.localRotation.eulerAngles.z < 180)
        {
            transform.localRotation = Quaternion.Euler(transform.localRotation.x, transform.localRotation.y, 30);
        }else if(transform.localRotation.eulerAngles.z > 180)
        {
            transform.localRotation = Quaternion.Euler(transform.localRotation.x, transform.localRotation.y, 0);
        }
    }

    private void CheckForHit(Vector2 direction)
    {
        // The ray has no length limit and reports only the first collider along it.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction);

        if(hit.collider != null)
        {
            Vector2 hitPos = hit.point;

            DrawLine(transform.position, hitPos, Color.white, 0.1f);

            if (hitParticle)
            {
                hitParticle.transform.position = hit.point;
            }

            // Any hit draws the line, but only a TowerRight loses health, one point for each step
            // that hits it.
            if (hit.collider.gameObject.GetComponent<TowerRight>())
            {
                hit.collider.gameObject.GetComponent<TowerRight>().TakeDamage();
            }
        }
    }

    /// <summary>
    /// Each call makes a new line object, and both it and its material are destroyed after
    /// duration, so lines from repeated steps do not pile up.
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
