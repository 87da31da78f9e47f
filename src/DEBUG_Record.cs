using UnityEngine;

using Garvevik;

public class DEBUG_Record : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
	}

    /// <summary>
    /// Recording starts only when Lobi is enabled.
    /// </summary>
    public void Click()
    {
        if (LobiManager.IsEnabled())
        {
            LobiManager.StartRecording();
        }
    }
}
