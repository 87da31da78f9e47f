/*
 * Component with an empty Awake; attaching it adds no behavior.
 */
using UnityEngine;

public class moveCurtainUp : MonoBehaviour {

    void Awake () {
	
	}
}
