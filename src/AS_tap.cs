/*
 * Picks the font and hint text of a UI Text by language: language 0 shrinks the font and uses the
 * JP font, and language 1 uses the US font and shifts poss by 10 so the switch picks the English
 * hint.
 */
using UnityEngine;

public class AS_tap : MonoBehaviour
{
    public float bios = 1.2f;
    public Font JP;
    public Font US;
    public int poss;

    void Start()
    {
        if (Masters.Languages == 0)
        {
            // Divides the size by bios and floors it: fontSize 30 with bios 1.2 becomes 25.
            GetComponent<UnityEngine.UI.Text>().fontSize = Mathf.FloorToInt(GetComponent<UnityEngine.UI.Text>().fontSize / bios);
            GetComponent<UnityEngine.UI.Text>().font = JP;
        }
        else if (Masters.Languages == 1)
        {
            // Moves into the English cases, so poss 1 becomes 11 and selects the vertical-swipe
            // hint; any poss value with no case keeps the text set above.
            poss += 10;
            GetComponent<UnityEngine.UI.Text>().font = US;
            GetComponent<UnityEngine.UI.Text>().text = "Tap to\nShellfire!!";
        }
        switch (poss)
        {
            case 0:
                GetComponent<UnityEngine.UI.Text>().text = "qMa W\nfMd'";
                break;
            case 1:
                GetComponent<UnityEngine.UI.Text>().text = "qw k r0e! W\nfMd'thS ^yb4";
                break;
            case 2:
                GetComponent<UnityEngine.UI.Text>().text = "9b k r0e! \nW eS4";
                break;
            case 10:
                GetComponent<UnityEngine.UI.Text>().text = "Tap to\nShellfire!!";
                break;
            case 11:
                GetComponent<UnityEngine.UI.Text>().text = "Vertical Swipe to\nChange Cannon angle.";
                break;
            case 12:
                GetComponent<UnityEngine.UI.Text>().text = "Horizontal swipe\nto Move Cannon.";
                break;
        }
    }
}
