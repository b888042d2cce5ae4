using UnityEngine;
using System.Collections;

/// <summary>
/// Switches between the menu canvas and the option canvas and sets the shared Masters flags that
/// the buttons control. Each action first calls hide, which shows the option canvas and clears
/// Masters.Menu, then sets its own flag: give up, stop firing, reset the stage state, or send
/// "V_clacks" to every object tagged "blocks".
/// </summary>
public class options : MonoBehaviour
{
    public Canvas menu;
    public Canvas option;

    // Use this for initialization
    void Start()
    {
        // The option canvas starts visible and the menu starts hidden.
        menu.enabled = false;
        option.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void hide()
    {
        menu.enabled = false;
        option.enabled = true;
        // Other code can read Masters.Menu to know whether the menu is open; hide and unhide keep
        // it in step with the canvases.
        Masters.Menu = false;
    }

    public void unhide()
    {
        menu.enabled = true;
        option.enabled = false;
        Masters.Menu = true;
    }

    /// <summary>
    /// Hides both canvases, unlike hide, and leaves Masters.Menu unchanged.
    /// </summary>
    void hiden()
    {
        menu.enabled = false;
        option.enabled = false;
    }

    void here()
    {
        hide();
    }

    void swt()
    {
        hide();
    }

    void switchs()
    {
        hide();
    }

    public void giveUp()
    {
        hide();
        // Marks the current attempt as failed.
        Masters.isFaul = true;
    }

    public void GOD_HAND()
    {
        hide();
        Masters.stop_fire = true;
    }

    public void replay()
    {
        hide();
        StartCoroutine("re");
    }

    private IEnumerator re()
    {
        if (Masters.BonusStage)
        {
            Masters.BonusStage = true;
        }
        else
        {
            Masters.BonusStage = false;
        }
        // Clears the fail, clear and stop-fire flags so a new attempt starts fresh; the 1.5 s wait
        // afterwards delays nothing, because it is the coroutine's last step.
        Masters.isFaul = false;
        Masters.StageClear = false;
        Masters.stop_fire = false;
        yield return new WaitForSeconds(1.5f);
    }

    public void voice()
    {
        hide();
        StartCoroutine("god_voice");
    }

    private IEnumerator god_voice()
    {
        // Finds the blocks once per call; any object tagged "blocks" with no receiver for
        // "V_clacks" will raise a SendMessage error.
        GameObject[] blocks = GameObject.FindGameObjectsWithTag("blocks");
        foreach (GameObject blk in blocks)
        {
            blk.SendMessage("V_clacks");
        }
        yield return null;
    }
}
