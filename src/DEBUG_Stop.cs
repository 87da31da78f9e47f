using UnityEngine;

using Garvevik;

public class DEBUG_Stop : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

    }

    public void Click()
    {
        
        // The recording state is read before stopping, and the share view opens only if a
        // recording was running.
        if (LobiManager.IsEnabled())
        {
            bool isRecording = LobiManager.IsRecording();
            LobiManager.StopRecording();
            if (isRecording == true)
            {
                LobiManager.ShowView("Test", "Test", 0, string.Empty, string.Empty);
            }   
        }

    }
}
