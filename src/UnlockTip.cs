/*
 * Turns on one of four labels when the object starts, chosen by the type string; for example,
 * "GetGold" enables tipLabel[1]. Any other value leaves every label unchanged.
 */
using UnityEngine;

public class UnlockTip : MonoBehaviour
{
    public UILabel[] tipLabel;
    public string type;
    // Use this for initialization
    void Start()
    {
        if (type == "UnlockTank")
            tipLabel[0].enabled = true;
        else if (type == "GetGold")
            tipLabel[1].enabled = true;
        else if (type == "LackGold0")
            tipLabel[2].enabled = true;
        else if (type == "LackGold1")
            tipLabel[3].enabled = true;
    }
}
