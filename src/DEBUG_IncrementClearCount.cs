/*
 * Debug handler whose Click adds one to the shared clear count, which selects push texts.
 */
using UnityEngine;

public class DEBUG_IncrementClearCount : MonoBehaviour {
    public void Click()
    {
        SystemManagerSingleton.clearCount++;
    }
}
