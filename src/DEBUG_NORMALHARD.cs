/*
 * Debug toggle for the shared hard-mode flag: Click flips it, and every frame Update writes Normal
 * or Hard into the label, skipping the label when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class DEBUG_NORMALHARD : MonoBehaviour {
	public Text text;

	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (SystemManagerSingleton.hardFlg == true)
        {
            if(text)
            {
                text.text = "Hard";
            }
        }
        else
        {
            if (text)
            {
                text.text = "Normal";
            }
        }
        
	}

    public void Click()
    {
        // The label shows the new mode on the next Update.
        SystemManagerSingleton.hardFlg = !SystemManagerSingleton.hardFlg;
    }
}
