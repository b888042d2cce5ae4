using UnityEngine;

/// <summary>
/// Scrolls the sea's colour and normal textures slowly each frame, and removes bullets and blocks
/// that hit it, spawning a "splash" prefab from Resources where they landed.
/// </summary>
public class sea : MonoBehaviour
{
    float uvX;
    float uvY;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Offsets grow by 0.002 and 0.01 per second, so the y offset moves one full texture width
        // in 100 seconds.
        uvX += 0.002f * Time.deltaTime;
        uvY += 0.01f * Time.deltaTime;
        GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(uvX, uvY));
        GetComponent<Renderer>().material.SetTextureOffset("_BumpMap", new Vector2(uvX, uvY));
    }

    void OnCollisionEnter(Collision c)
    {
        if (c.gameObject.tag == "Bullets" || c.gameObject.tag == "blocks")
        {
            // Resources.Load must find "splash" under a Resources folder, or Instantiate gets
            // null.
            Instantiate(Resources.Load("splash"), c.transform.position, this.gameObject.transform.rotation);
            Destroy(c.gameObject);
        }
    }
}
