using UnityEngine;

/// <summary>
/// Sizes a quad to the visible area from the top-right world point of the screen, at local z 4,
/// then turns off its renderer and collider.
/// </summary>
public class screens : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Vector3 screenTop = new Vector3(Screen.width, Screen.height, 0);
        Vector3 world_end = Camera.main.ScreenToWorldPoint(screenTop);
        // world_end is the top-right corner, so twice its x and y is the full width and height
        // when the view is centred on the origin.
        this.transform.localScale = new Vector3(world_end.x * 2, world_end.y * 2, 1);
        this.transform.localPosition = new Vector3(-world_end.x, world_end.y, 4);
        transform.GetComponent<Renderer>().enabled = false;
        transform.GetComponent<Collider>().enabled = false;
    }
}
