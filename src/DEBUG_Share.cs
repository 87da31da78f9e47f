using UnityEngine;
using Garvevik;

public class DEBUG_Share : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

    }

    public void Click()
    {
        LobiManager.ShowView("Test", "Test", 0, string.Empty, string.Empty);
    }
}
