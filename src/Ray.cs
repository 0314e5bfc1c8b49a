/*
 * Turns a ray toward an angle set by an audio level and damages what it hits. Each physics step
 * reads attackHighestFrequency, moves the z rotation 0.3 degrees toward that fraction of
 * rotationMax, holds the angle within 0..rotationMax, then raycasts along the new heading. A hit
 * moves the particle object to the hit point, calls TakeDamage on a TowerLeft if the hit object
 * has one, and draws a short-lived white line to that point.
 */
using UnityEngine;

public class Ray : MonoBehaviour
{
   public AudioLevelsToFloat audioLevelsToFloat;
   public float rotationPresentage;
   
   /// <summary>
   /// Target angle in degrees, presentage times rotationMax.
   /// </summary>
   private float rotation;
   private float rotationMax = 30f;
   /// <summary>
   /// Local z angle after the last clamp, compared with the target on the next step; starts at 0.
   /// </summary>
   private float currentRotation;
   private float rotationMin;

   public GameObject particle;

   void Start()
   {

      if (audioLevelsToFloat == null)
      {
         // Falls back to the first AudioLevelsToFloat in the scene; if none exists,
         // rotationPresentage keeps its Inspector value.
         audioLevelsToFloat = FindObjectOfType<AudioLevelsToFloat>();
      }
      
      UpdateRotationPresentage();

   }

   private void FixedUpdate()
   {
      UpdateRotationPresentage();
      UpdateRayRotation(rotationPresentage);
      // Turns the world z angle into a unit heading, so at 30 degrees Vector2.right becomes about
      // (0.87, 0.5).
      CheckForHit((Quaternion.AngleAxis(transform.rotation.eulerAngles.z, Vector3.forward) * Vector2.right));

   }

   void CheckForHit(Vector2 direction)
   {
      // No distance is given, so the cast has no length limit from the ray's position.
      RaycastHit2D hit = Physics2D.Raycast(transform.position, direction);
      if (hit.collider != null)
      {
         Vector2 end = hit.point;
         particle.transform.position = hit.point;
         if (hit.collider.gameObject.GetComponent<TowerLeft>())
         {
            hit.collider.gameObject.GetComponent<TowerLeft>().TakeDamage();
         }

         DrawLine(transform.position, end, Color.white, 0.1f);
      }
   }

   void UpdateRotationPresentage()
   {
      if (audioLevelsToFloat != null)
      {
         rotationPresentage = audioLevelsToFloat.attackHighestFrequency;
      }
   }

   void UpdateRayRotation(float presentage)
   {
      // A positive level moves at most 0.3 degrees per physics step toward the target, e.g. 0.5
      // gives 15 degrees, reached from 0 after 50 steps.
      if (presentage > 0)
      {
         rotation = presentage * rotationMax;
         if (rotation > currentRotation)
         {
            transform.Rotate(new Vector3(0f, 0f, 1f), 0.3f, Space.World);
         }
         else if (rotation < currentRotation)
         {
            transform.Rotate(new Vector3(0f, 0f, 1f), -0.3f, Space.World);
         }
      }
      else
      {
         // A zero or negative level winds the ray down 0.3 degrees a step, and the clamp below
         // resets it to 0 once a step passes zero.
         if (transform.localRotation.eulerAngles.z > 0)
         {
            transform.Rotate(new Vector3(0f, 0f, 1f), -0.3f, Space.World);
            if (transform.localRotation.eulerAngles.z < 1)
            {
               transform.localRotation = Quaternion.Euler(
                  transform.localRotation.x,
                  transform.localRotation.y,
                  0);
            }
         }
      }
      
      //Clamp z rotation
      
      if (transform.localRotation.eulerAngles.z > rotationMax && transform.localRotation.eulerAngles.z < 180)
      {
         // eulerAngles.z is reported in 0..360: an angle past rotationMax is pulled back to it,
         // and one that a step down took past 0, near 360, goes back to 0.
         transform.localRotation = Quaternion.Euler(
            transform.localRotation.x,
            transform.localRotation.y,
            rotationMax);
      }
      else if (transform.localRotation.eulerAngles.z > 180)
      {
         transform.localRotation = Quaternion.Euler(
            transform.localRotation.x,
            transform.localRotation.y,
            0);
      }

      currentRotation = transform.localRotation.eulerAngles.z;

   }
   void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0.2f)
   {
      // Each call makes a new object and material, both destroyed after duration; while the ray
      // keeps hitting, one line appears every physics step.
      GameObject myLine = new GameObject();
      myLine.transform.position = start;
      myLine.AddComponent<LineRenderer>();
      LineRenderer lr = myLine.GetComponent<LineRenderer>();
      lr.material = new Material(Shader.Find("Particles/Alpha Blended Premultiply"));
      lr.SetColors(color, color);
      lr.SetWidth(0.1f, 0.1f);
      lr.SetPosition(0, start);
      lr.SetPosition(1, end);
      GameObject.Destroy(myLine, duration);
      GameObject.Destroy(lr.sharedMaterial, duration);
   }
}
