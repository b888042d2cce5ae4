/*
 * An icon button that shows the chosen cannon or bullet from a 16×16 texture atlas and opens the
 * selection panel when clicked.
 */
using UnityEngine;

public class setCannon : MonoBehaviour
{
    public bool ball;
    public bool cannon;
    GameObject cild;
    public GameObject Call_Ballets;

    // Use this for initialization
    void Start()
    {
        cild = gameObject.transform.FindChild("Icon").gameObject;
        // Each tile is 1/16 of the texture, so a scale of 0.0625 shows one tile.
        GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(0.0625f, 0.0625f));
        cild.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(0.0625f, 0.0625f));
        ReSets();
    }

    void OnMouseUp()
    {
        // Sends a zero delay, so the note_contl panel begins sliding in at once.
        Call_Ballets.SendMessage("Call",0f);
        GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Refreshes the child icon from Masters.Settings; cannon takes priority over ball, and with
    /// neither set nothing changes.
    /// </summary>
    void ReSets()
    {
        if (cannon)
        {
            GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0.375f, 0.8125f));
            // Cannon tiles lie in row 0.875 with column SetCannon/16: SetCannon 3 gives x offset
            // 0.1875.
            cild.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0.0625f * Masters.Settings.SetCannon, 0.875f));
        }
        else if (ball)
        {
            GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0.375f, 0.8125f));
            // Bullet tiles lie in the top row (0.9375), one column per SetBullet value.
            cild.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0.0625f * Masters.Settings.SetBullet, 0.9375f));
        }
    }
}
