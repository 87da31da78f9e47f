using UnityEngine;

using UnityEngine.UI;


public class MovieOnOffButton : MonoBehaviour {



	public Sprite[] imageList;


	private Image imageComponent;


	// Use this for initialization
	void Start () {
		imageComponent = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
	
		// imageList needs at least two sprites: index 0 for off, 1 for on.
		if(SystemManagerSingleton.recFlg == false){
			imageComponent.sprite = imageList[0];
		}
		else{
			imageComponent.sprite = imageList[1];
		}

	}
}
