/*
 * Drives one level button on the select panel. Each frame, Update uses the clear count, mode and
 * hard flag to set whether the button is unlocked, its sprite and label, and its clear mark. A
 * shared lockButton lets only the first pressed button respond, and release starts a 0.3-second
 * lockout. ClickIdButton records the stage and mode and starts the scene change.
 */
using UnityEngine;

using UnityEngine.UI;


using UnityEngine.EventSystems;

public class SelectId : MonoBehaviour,IPointerDownHandler,IPointerUpHandler {

	private string textNo = "";
	private string textId = "";

	private SelectPanelManager selectPManager;


	[SerializeField] public RectTransform rectComponent;

	public Button buttonComponent;

	public Image imageComponent;

	public Text textComponent;

	//endlessのマークの表示非表示。
	public GameObject endlessComponent;

	public int id;
	public string nextScene;
	public GAMEMODE stageMode;


	public Sprite[] sprite;
	public Sprite[] lockSprite;


	public GameObject clearMark;

	public SEID se;

	void Awake () {
		selectPManager = transform.GetComponentInParent<SelectPanelManager>();
	}

	// Use this for initialization
	void Start () {

		// Starts disabled; Update sets the real state from the next frame.
		buttonComponent.interactable = false;

	}


	// Update is called once per frame
	void Update () {

		// Labels are one-based; stageNo 2 and id 3 give "3-4".
		textNo = (SystemManagerSingleton.stageNo + 1).ToString();
		textId = (id + 1).ToString();

			if(SystemManagerSingleton.hardFlg == false){
			
				if(stageMode == GAMEMODE.NORMAL){

					// A NORMAL level unlocks once clearCount reaches stageNo*6 + id, so stageNo 2,
					// id 3 needs 15 clears.
					if(SystemManagerSingleton.clearCount >= (SystemManagerSingleton.stageNo * 6) + (id)){

						// Clickable only if no other button holds the press lock, no click has
						// just finished and the curtain isn't moving.
						buttonComponent.interactable = 
							((SystemManagerSingleton.lockButton == null) || 
							 (SystemManagerSingleton.lockButton == buttonComponent)) &&
								(SystemManagerSingleton.isJustAfterClick == false) &&
									(CurtainManagerSingleton.isMoving() == false);

						imageComponent.sprite = sprite[SystemManagerSingleton.stageNo];

						textComponent.text = textNo + "-" + textId;
					} else {
	
						buttonComponent.interactable = false;

						imageComponent.sprite = lockSprite[SystemManagerSingleton.stageNo];

						textComponent.text = "";
					}

				} else {

					// An endless button unlocks once the count covers all six levels of the stage;
					// stageNo 2 needs clearCount 18, since 18 / 6 = 3 > 2.
					if(SystemManagerSingleton.clearCount / 6 > SystemManagerSingleton.stageNo){

						buttonComponent.interactable = 
							((SystemManagerSingleton.lockButton == null) || 
							 (SystemManagerSingleton.lockButton == buttonComponent)) &&
								(SystemManagerSingleton.isJustAfterClick == false) &&
									(CurtainManagerSingleton.isMoving() == false);
						
						imageComponent.sprite = sprite[SystemManagerSingleton.stageNo];

						endlessComponent.SetActive(true);

					}else {

						buttonComponent.interactable = false;

						imageComponent.sprite = lockSprite[SystemManagerSingleton.stageNo];

						endlessComponent.SetActive(false);
					}

				}

			} else {
						// In hard mode the button is unlocked under the same lock checks, and only
						// NORMAL buttons get an "Ex-" label.
						buttonComponent.interactable = 
							((SystemManagerSingleton.lockButton == null) || 
							 (SystemManagerSingleton.lockButton == buttonComponent)) &&
								(SystemManagerSingleton.isJustAfterClick == false) &&
									(CurtainManagerSingleton.isMoving() == false);
						
						imageComponent.sprite = sprite[SystemManagerSingleton.stageNo];

						if(stageMode == GAMEMODE.NORMAL){
							textComponent.text = "Ex-" + textId;
						}
						//endlessだったらなんもいれない。
			}
		//クリアした時に、クリアマークを表示
			if(SystemManagerSingleton.hardFlg == false){
				// The clear mark needs one more clear than unlocking; stageNo 2, id 3 shows it at
				// clearCount 16.
				if(((SystemManagerSingleton.stageNo * 6) + (id + 1) <= SystemManagerSingleton.clearCount) && clearMark != null){
					clearMark.SetActive(true);
				}else if(clearMark != null){
					clearMark.SetActive(false);
				}
			}else{
				//ExtraクリアのとれるところまでのBoolを配列に入れといてそれを引く。
				if((SystemManagerSingleton.extraClearFlg[(SystemManagerSingleton.stageNo * 6) + (id)] == true) && clearMark != null){
					// extraClearFlg is indexed stageNo*6 + id, so stageNo 7, id 5 reads entry 47.
					clearMark.SetActive(true);
				}else if(clearMark != null){
					clearMark.SetActive(false);
				}


			}
	}

	/// <summary>
	/// IDボタンクリック
	/// </summary>
	public void ClickIdButton() {

		//スクロール中は反応しない。
		if(selectPManager.hasCancel == true) {
			// hasCancel, set by SelectPanelManager.SetDown and cleared by its OnDown, blocks
			// clicks while the panel closes.
			return;
		}


		if(buttonComponent.interactable == true) {


			SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime (SoundPlayer.BgmFade.Out, 0.4f, 0);

			SystemManagerSingleton.stageId = id;
			SystemManagerSingleton.gameMode = stageMode;

			//要らない説明がはいってしまう対処
			if(SystemManagerSingleton.hardFlg == false){
					// Outside hard mode, id 0 of a non-endless button and stageNo 7, id 5 go to
					// the Story scene instead of the assigned nextScene.
					if(SystemManagerSingleton.stageNo == 0 && SystemManagerSingleton.stageId == 0 && SystemManagerSingleton.gameMode != GAMEMODE.ENDLESS) {
						nextScene = "Story";
					} else if(SystemManagerSingleton.stageId == 0 && SystemManagerSingleton.gameMode != GAMEMODE.ENDLESS) {
						nextScene = "Story";
				}

				if (SystemManagerSingleton.stageNo == 7 && SystemManagerSingleton.stageId == 5) {
					nextScene = "Story";
				}
			}

			// hasStart makes SelectPanelManager.SetDown ignore close requests once a level is
			// starting.
			selectPManager.hasStart = true;

			SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE ((int)se);

			SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.MoveScene(nextScene);


		}else {
			//nothing...
		}



	}
	


	#region タッチ検知

	public void OnPointerDown(PointerEventData eventData) {
		
		
		
		// The first button pressed takes the shared lock, which makes the other buttons
		// non-interactable in Update.
		if(SystemManagerSingleton.lockButton == null) {
			SystemManagerSingleton.lockButton = buttonComponent;
		}
		
		if(buttonComponent.interactable == true) {
			
			rectComponent.localScale = new Vector3(1.1f,1.1f,1.1f);
			
			SystemManagerSingleton.clickFlg = true;
			
		}
		
	}
	
	public void OnPointerUp(PointerEventData eventData) {
		
		
		
		if(SystemManagerSingleton.lockButton == buttonComponent) {
			
			// Only the lock holder releases the lock, after 0.3 seconds; until then
			// isJustAfterClick disables every button.
			Invoke("ReleaseButtonLock",0.3f);
			
			SystemManagerSingleton.isJustAfterClick = true;
			
		}
		
		if(buttonComponent.interactable == true) {
			
			rectComponent.localScale = new Vector3(1f,1f,1f);
			
		}
		
	}

	#endregion

	//ボタン抑止を解除
	private void ReleaseButtonLock() {
		
		SystemManagerSingleton.lockButton = null;
		SystemManagerSingleton.isJustAfterClick = false;
		
	}

}
