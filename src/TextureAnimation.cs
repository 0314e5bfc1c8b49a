using UnityEngine;

public class TextureAnimation : MonoBehaviour
{

    private Vector2 scale;
    private Renderer rend;

    [SerializeField]
    private int verticalTiles = 3;

    [SerializeField]
    private int framesPerSecond = 10;

    private int currentIndex = 0;

    // Use this for initialization
    void Start()
    {
        rend = GetComponent<Renderer>();

        if (rend != null)
        { // check that renderer is not null.
            // The texture is split into verticalTiles equal rows, so with 3 tiles each frame
            // covers a third of the UV height.
            scale = new Vector2(1f, 1f / verticalTiles); // Height treated as 1 and width relative to that. So 2 tile will take up 0.5 space of UV coordindate.
            rend.material.SetTextureScale("_MainTex", scale);
        }

    }

    // Update is called once per frame
    private void Update()
    {
        // Time only signals that a frame change is due; the shown frame advances by exactly one
        // step per change.
        int index = (int)(Time.time * framesPerSecond) % verticalTiles; // frame index from elapsed time, wrapping at the number of tiles

        if (index != currentIndex)
        { // only set vector if index changed
            // Stepping by one means a long frame hitch that jumps the index by several still moves
            // the texture only one frame.
            currentIndex++;

            if (currentIndex >= verticalTiles)
            {
                currentIndex = 0;
            }

            // The offset is currentIndex out of verticalTiles, so with 3 tiles the offsets are 0,
            // 0.333 and 0.667.
            float size_uv = (float)currentIndex / verticalTiles;

            Vector2 vect = new Vector2(0, size_uv);   // offset texture to new index. If currentIndex is 0, offset is 0. Currenx index is 1, [0,0.333, 1,0.3333]


            if (rend != null)
            {
                rend.material.SetTextureOffset("_MainTex", vect);
            }
        }
    }


}
