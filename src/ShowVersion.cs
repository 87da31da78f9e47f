using UnityEngine;
using UnityEngine.UI;
using Garvevik;

/// <summary>
/// mainCanvasのバージョン表示を管理する
/// </summary>
public class ShowVersion : MonoBehaviour {

	public Text version;

	// Use this for initialization
	void Start () {
		// Application.version is the version string set in the Unity player settings.
		version.text = "Version: " + Application.version;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
