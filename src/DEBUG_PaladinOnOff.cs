/*
 * Debug toggle for the shared paladinFlg: Click flips it, and every frame Update writes the on or
 * off text into the label, skipping the label when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class DEBUG_PaladinOnOff : MonoBehaviour
{
    public Text text;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (SystemManagerSingleton.paladinFlg == true)
        {
            if (text)
            {
                text.text = "予備動作on";
            }
        }
        else
        {
            if (text)
            {
                text.text = "予備動作off";
            }
        }
    }

    public void Click()
    {
        // The label reflects this change on the next frame's Update.
        SystemManagerSingleton.paladinFlg = !SystemManagerSingleton.paladinFlg;
    }
}
