using UnityEngine;

/// <summary>
/// Sets the main texture tiling from ScaleSize and shifts the offset in tile units; ScaleSize 4
/// with Offsets (1,2) gives scale 0.25 and offset (0.25,0.5). isNormal tiles and moves the normal map the same way.
/// </summary>
public class UV_Set : MonoBehaviour
{
    public Vector2 Offsets;
    public bool isNormal;
    public float ScaleSize = 1f;
    void Start()
    {
        GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(1 / ScaleSize, 1 / ScaleSize));
        GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(1 / ScaleSize * Offsets.x, 1 / ScaleSize * Offsets.y));
        if (isNormal)
        {
            GetComponent<Renderer>().material.SetTextureScale("_BumpMap", new Vector2(1 / ScaleSize, 1 / ScaleSize));
            GetComponent<Renderer>().material.SetTextureOffset("_BumpMap", new Vector2(1 / ScaleSize * Offsets.x, 1 / ScaleSize * Offsets.y));
        }

    }

}
