/*
 * A close button: clicking it sends "Close" with isCannon to the closes object, such as a
 * note_contl panel, and plays its click sound.
 */
using UnityEngine;

public class close : MonoBehaviour
{

    public GameObject closes;
    public bool isCannon;
    // Use this for initialization
    void Start()
    {
        // Selects the button's tile in the shared texture atlas.
        GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(0.5f, 0.8125f));
    }

    void OnMouseUp()
    {
        closes.SendMessage("Close", isCannon);
        GetComponent<AudioSource>().Play();
    }

}
