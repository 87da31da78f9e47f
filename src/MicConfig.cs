/*
 * Mirrors the global mic flag on a button sprite and status text, setting them on enable and again
 * every frame, so a Click that inverts the flag shows on the next frame.
 */
using UnityEngine;
using Garvevik;
using UnityEngine.UI;

public class MicConfig : MonoBehaviour {

	public Button micButton;
	public Image micButtonImage;

	public Sprite on;
	public Sprite off;

	public Text micStatusText;

	public GameObject micWarning;

	// Use this for initialization
	void Start () {
	
	}

	void OnEnable(){
		if(LobiManager.MicEnable == true){
			
			micButtonImage.sprite = on;
			micStatusText.text = "現在、マイクはONになっています。";
			// The warning object is turned off in both branches.
			micWarning.SetActive(false);
		}
		else{
			micButtonImage.sprite = off;
			micStatusText.text = "現在、マイクはOFFになっています。";
			micWarning.SetActive(false);
		}
	}

	
	// Update is called once per frame
	void Update () {
		
		if(LobiManager.MicEnable == true){

			micButtonImage.sprite = on;
			micStatusText.text = "現在、マイクはONになっています。";
			micWarning.SetActive(false);
		}
		else{
			micButtonImage.sprite = off;
			micStatusText.text = "現在、マイクはOFFになっています。";
			micWarning.SetActive(false);
		}


		
	}


	public void Click(){

		LobiManager.MicEnable = !LobiManager.MicEnable;

	}


}
