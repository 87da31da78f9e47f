/*
 * Each frame sets this image's sprite and size from the entries at the current stageNo, so both
 * arrays need an entry for every stage index used.
 */
using UnityEngine;

using UnityEngine.UI;

public class PanelIcon : MonoBehaviour {


	Image imageComponent;
	RectTransform rectTransform;

	public Sprite[] iconImage;
	public Vector2[] size;


	// Use this for initialization
	void Start () {
		imageComponent = GetComponent<Image>();
		rectTransform = GetComponent<RectTransform>();
	
	}
	
	// Update is called once per frame
	void Update () {

		imageComponent.sprite = iconImage[SystemManagerSingleton.stageNo];

		rectTransform.sizeDelta = new Vector2(size[SystemManagerSingleton.stageNo].x, size[SystemManagerSingleton.stageNo].y);


	}
}
