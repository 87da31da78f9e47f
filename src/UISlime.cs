using UnityEngine;

public class UISlime : MonoBehaviour {
    private RectTransform rectComponent;

    public Transform _parent;

	// Use this for initialization
	void Start () {
        transform.parent = _parent;
        rectComponent = transform.GetComponent<RectTransform>();
        rectComponent.anchoredPosition = new Vector3(0, 0, 0);
	}
	
	// Update is called once per frame
	void Update () {
        // Keeps this object drawn just before its parent among its siblings, every frame.
        transform.SetSiblingIndex(_parent.GetSiblingIndex() - 1);
	}
}
