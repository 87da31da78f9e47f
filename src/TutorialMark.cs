/*
 * Shows the mark only on stageNo 0 outside hard mode and otherwise makes it fully transparent. The
 * check runs at Start and again every frame, so stage or mode changes show up right away.
 */
using UnityEngine;


using UnityEngine.UI;

public class TutorialMark : MonoBehaviour {

	public Image tutorialMark;

	// Use this for initialization
	void Start () {
	
		if((SystemManagerSingleton.stageNo == 0) && (SystemManagerSingleton.hardFlg == false)){
			tutorialMark.color = new Color(1,1,1,1);
		}else{
			tutorialMark.color = new Color(0,0,0,0);
		}

	}
	
	// Update is called once per frame
	void Update () {
	
		if((SystemManagerSingleton.stageNo == 0) && (SystemManagerSingleton.hardFlg == false)){
			tutorialMark.color = new Color(1,1,1,1);
		}else{
			tutorialMark.color = new Color(0,0,0,0);
		}
	}
}
