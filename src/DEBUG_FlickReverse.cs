using UnityEngine;

public class DEBUG_FlickReverse : MonoBehaviour {

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Flips the swipe direction in memory only; it is not saved here.
    /// </summary>
    public void Click()
    {
        SystemManagerSingleton.isSwipeReverse = !SystemManagerSingleton.isSwipeReverse;
    }
}
