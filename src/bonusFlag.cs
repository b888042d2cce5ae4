/*
 * A spinning bonus flag that a bullet can collect once: it plays a sound, adds 10000 to the score,
 * shows the "get item" icon and hides itself. Once the stage is cleared, it sets this bonus
 * stage's flag in area_A.
 */
using UnityEngine;
using System.Collections;

public class bonusFlag : MonoBehaviour
{
    public AudioClip getKey;
    public int BStage_No;
    public float speedC = 40f;

    void Update()
    {
        // Spins around the Y axis at speedC degrees per second.
        this.transform.Rotate(0, speedC * Time.deltaTime, 0);
    }

    void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Bullets")
        {
            GetComponent<AudioSource>().PlayOneShot(getKey);
            StartCoroutine("check_clear");
            Masters.isScore += 10000;
            UnityEngine.UI.Image item_icon = GameObject.Find("get item").GetComponent<UnityEngine.UI.Image>();
            item_icon.enabled = true;
            // Turning off the renderer and collider makes the flag vanish and stops further
            // triggers, while the object stays alive so check_clear keeps running.
            transform.GetComponent<Renderer>().enabled = false;
            transform.GetComponent<Collider>().enabled = false;
        }

    }

    private IEnumerator check_clear()
    {
        while (true)
        {
            if (Masters.StageClear)
            {
                // Bonus stage flags start at index 60, so BStage_No 2 writes flag[62]; a value
                // that is already non-zero is left as it is.
                if (Masters.area_A.flag[60 + BStage_No] == 0)
                {
                    Masters.area_A.flag[60 + BStage_No] = 1;
                }
                break;
            }
            yield return null;
        }
    }
}
