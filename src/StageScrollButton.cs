/*
 * Scrolls the stage-select background while held. Each frame the shared stageSelectBgPosition
 * moves along x by addPos per second, clamped to ±685, and is applied to the scroll panel, so
 * every button using it shows the same offset. The pressed button grows to 1.1 times its size.
 */
using UnityEngine;


using UnityEngine.UI;
using UnityEngine.EventSystems;



public class StageScrollButton : MonoBehaviour {



	public RectTransform scrollPanel;
	public RectTransform selfRect;

	public float addPos;
	float addPosDelta;

	Vector3 defaultScale;

	bool push = false;

	// Use this for initialization
	void Awake () {
		defaultScale = selfRect.localScale;
	}

	void OnEnable(){
		// Clearing push on enable stops a button that was disabled mid-press from scrolling again.
		push = false;
	}

	public void StartPush() {
		push = true;
	}

	public void StopPush() {
		push = false;
	}

	// Update is called once per frame
	void Update () {
		
		addPosDelta = addPos * Time.deltaTime;

		if(push) {

			SystemManagerSingleton.stageSelectBgPosition = new Vector3(SystemManagerSingleton.stageSelectBgPosition.x + addPosDelta, scrollPanel.anchoredPosition.y, 0);

			if(SystemManagerSingleton.stageSelectBgPosition.x > 685) {
				SystemManagerSingleton.stageSelectBgPosition = new Vector3(685, scrollPanel.anchoredPosition.y, 0);
			}

			if(SystemManagerSingleton.stageSelectBgPosition.x < -685) {
				SystemManagerSingleton.stageSelectBgPosition = new Vector3(-685, scrollPanel.anchoredPosition.y, 0);
			}

			selfRect.localScale = defaultScale * 1.1f;
		} else {
			selfRect.localScale = defaultScale;
		}

		scrollPanel.anchoredPosition = SystemManagerSingleton.stageSelectBgPosition;
		
	}

	public void OnClick() {

		SystemManagerSingleton.clickFlg = true;

	}


}
