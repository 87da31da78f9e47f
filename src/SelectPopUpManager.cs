using UnityEngine;

public class SelectPopUpManager : MonoBehaviour {

	[SerializeField] public RectTransform rectComponent;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void OnPanel(int sib)
	{
		rectComponent.SetSiblingIndex(sib);
	}
}
