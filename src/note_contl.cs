using UnityEngine;
using System.Collections;

/// <summary>
/// A sliding icon panel parented to the camera: it starts just off the right edge of the view,
/// slides in with Call and slides back out with Close. The guard collider is enabled only while the
/// panel is open.
/// </summary>
public class note_contl : MonoBehaviour
{
    public int icon_count;
    public int icon_Hight;
    /// <summary>
    /// Panel width: 1.6 world units per icon.
    /// </summary>
    float Icon_length;
    public GameObject guard;


    Vector3 world_end;

    // Use this for initialization
    void Awake()
    {
        // ScreenToWorldPoint of the top-right screen corner; world_end.x is then the right edge of
        // the view, used as the hidden position.
        Vector3 screenTop = new Vector3(Screen.width, Screen.height, 0);
        world_end = Camera.main.ScreenToWorldPoint(screenTop);
        Icon_length = icon_count * 1.6f;
        // Parenting to the camera keeps the panel fixed in view; the iTween moves below use local
        // x.
        transform.parent = Camera.main.transform;
        transform.position = new Vector3(world_end.x + 1f, transform.position.y, transform.position.z + icon_Hight * 0.8f);
    }

    /// <summary>
    /// Reached through SendMessage("Call", 0f) from setCannon, which makes the delay zero.
    /// </summary>
    private IEnumerator Call(float time)
    {
        guard.GetComponent<Collider>().enabled = true;
        yield return new WaitForSeconds(time);
        // Centres the panel on the camera: 5 icons gives length 8 and a target local x of −4.
        Vector3 fixPos = new Vector3(-Icon_length / 2, transform.position.y, icon_Hight * 0.8f);
        iTween.MoveTo(gameObject, iTween.Hash("x", fixPos.x, "time", 1f, "islocal", true));   //本体を動かして表示し、タップしたらどっか消置していく・・・
    }

    private void Close(bool can)
    {
        guard.GetComponent<Collider>().enabled = false;
        // Returns to 1 unit past the right edge, the same place Awake put it.
        Vector3 close = new Vector3(world_end.x + 1f, transform.position.y, icon_Hight * 0.8f);
        iTween.MoveTo(gameObject, iTween.Hash("x", close.x, "time", 1f, "islocal", true));   //本体を動かして表示し、タップしたらどっか消置していく・・・
    }
}
