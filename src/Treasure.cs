/*
 * A chest that opens once when a bullet or a "deads" object hits it, then grants its reward only
 * when the stage is cleared. Fixed chests unlock Bullet_No; random chests roll 0–99 once, choose
 * an item number, show its sprite facing the camera, and write the result to Masters when
 * StageClear becomes true. The item coroutines pop the shared "get item" UI icon and play the
 * pickup sound after half a second.
 */
using UnityEngine;
using System.Collections;

public class Treasure : MonoBehaviour
{
    private Animator anim;
    public AudioClip open;
    public AudioClip isGet;
    public bool treaJ = true;
    /// <summary>
    /// Percent chance, out of 100, of the bullet reward in a random chest.
    /// </summary>
    public int itemSpan = 5;
    public int Bullet_No;
    public int Cannon_No;
    /// <summary>
    /// Set on the first qualifying hit, so later hits neither replay the animation nor start the
    /// reward coroutines again.
    /// </summary>
    private bool isOpen;
    /// <summary>
    /// When true, Start must find the "bullet" and "item" children, because R_check_clear and
    /// looker use them.
    /// </summary>
    public bool RandtreaJ;
    public Sprite[] items = new Sprite[5];
    private GameObject bullet;
    private GameObject item;

    private void Start()
    {
        anim = this.gameObject.GetComponent<Animator>();
        if (RandtreaJ)
        {
            bullet = this.transform.FindChild("bullet").gameObject;
            item = this.transform.FindChild("item").gameObject;
        }

    }

    private void OnCollisionEnter(Collision cc)
    {
        if (cc.transform.tag == "Bullets" || cc.transform.tag == "deads")
        {
            // Once isOpen is set, the chest opens even when treaJ is false; treaJ only decides
            // whether a reward follows.
            if (!isOpen)
            {
                isOpen = true;
                GetComponent<AudioSource>().PlayOneShot(open);
                anim.SetTrigger("isOpen");
                if (treaJ)
                {
                    if (RandtreaJ)
                    {
                        StartCoroutine("R_check_clear");
                    }
                    else
                    {
                        StartCoroutine("check_clear");
                        StartCoroutine("itemGet");
                    }
                }
            }
        }
    }

    private IEnumerator itemGet()
    {
        GameObject item_icon = GameObject.Find("get item");
        yield return new WaitForSeconds(0.5f);
        item_icon.SendMessage("gets");
        item_icon.GetComponent<UnityEngine.UI.Image>().enabled = true;
        GetComponent<AudioSource>().PlayOneShot(isGet);
    }

    /// <summary>
    /// Polls every frame until StageClear, then marks the bullet as owned only if it was still 0,
    /// so an existing value is never overwritten.
    /// </summary>
    private IEnumerator check_clear()
    {
        while (true)
        {
            if (Masters.StageClear)
            {
                if (Masters.Settings.Bullets[Bullet_No] == 0)
                {
                    Masters.Settings.Bullets[Bullet_No] = 1;
                }
                break;
            }
            yield return null;
        }
    }

    private IEnumerator R_check_clear()
    {
        // Ranges on x: below itemSpan a new bullet (10), itemSpan–49 a new cannon (1), 50–56 item
        // 2, 57–63 item 4, 64–70 item 3, and everything else item 0. With itemSpan 5, x=3 gives
        // 10, x=30 gives 1, x=60 gives 4, and x=80 gives 0.
        int x = Random.Range(0, 100);
        int itemNo = 10;
        // If the bullet is already owned, or the cannon is already owned for x in itemSpan–49, no
        // branch matches until the final else, so x=3 with the bullet owned yields item 0.
        if (x < itemSpan && Masters.Settings.Bullets[Bullet_No] == 0)
        {
            item.GetComponent<SpriteRenderer>().enabled = false;
            itemNo = 10;
        }
        else if (x >= itemSpan && x < 50 && Masters.Settings.Cannons[Cannon_No] == 0)
        {
            bullet.GetComponent<Renderer>().enabled = false;
            // Cannon and item-0 rewards display at 1.5 scale, larger than items 2–4.
            item.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            itemNo = 1;
            StartCoroutine("looker");
        }
        else if (x >= 50 && x < 50 + 7)
        {
            bullet.GetComponent<Renderer>().enabled = false;
            itemNo = 2;
            StartCoroutine("looker");
        }
        else if (x >= 50 + 7 && x < 50 + 14)
        {
            bullet.GetComponent<Renderer>().enabled = false;
            itemNo = 4;
            StartCoroutine("looker");
        }
        else if (x >= 50 + 14 && x < 50 + 21)
        {
            bullet.GetComponent<Renderer>().enabled = false;
            itemNo = 3;
            StartCoroutine("looker");
        }
        else
        {
            bullet.GetComponent<Renderer>().enabled = false;
            item.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            itemNo = 0;
            StartCoroutine("looker");
        }
        // Starts the UI pickup right away; the Masters update below still waits for the stage to
        // be cleared.
        StartCoroutine("R_itemGet",itemNo);
        while (true)
        {
            if (Masters.StageClear)
            {
                if (Masters.Settings.Bullets[Bullet_No] == 0 && itemNo == 10)
                {
                    Masters.Settings.Bullets[Bullet_No] = 1;
                }
                else if (Masters.Settings.Cannons[Cannon_No] == 0 && itemNo == 1)
                {
                    Masters.Settings.Cannons[Cannon_No] = 1;
                }
                // Every rolled result, 10 included, is published as ItemGet_No; only 10 and 1 also
                // change owned bullets or cannons.
                Masters.ItemGet_No = itemNo;
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Never stops on its own, so the item keeps facing the camera for as long as this component
    /// runs.
    /// </summary>
    private IEnumerator looker()
    {
        while (true)
        {
            Vector3 camPos = Camera.main.transform.position;
            item.transform.LookAt(camPos);
            // LookAt points the item's forward axis at the camera; the extra 180° yaw turns the
            // sprite face toward the camera.
            item.transform.eulerAngles = item.transform.eulerAngles + new Vector3(0, 180, 0);
            yield return null;
        }
    }

    private IEnumerator R_itemGet(int x)
    {
        GameObject item_icon = GameObject.Find("get item");
        // Only indexes below 5 have a sprite in items, so the bullet reward (10) keeps the sprites
        // the item and icon already have.
        if (x < 5)
        {
            item.GetComponent<SpriteRenderer>().sprite = items[x];
        }

        yield return new WaitForSeconds(0.5f);
        if (x < 5)
        {
            item_icon.GetComponent<UnityEngine.UI.Image>().sprite = items[x];
        }
        item_icon.SendMessage("gets");
        item_icon.GetComponent<UnityEngine.UI.Image>().enabled = true;
        GetComponent<AudioSource>().PlayOneShot(isGet);
    }
}
