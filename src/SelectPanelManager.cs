/*
 * Controls the stage pop-up. SetUp shows it through the Animator's "isHide" bool and decides
 * whether the normal/extra mode switch appears. SetDown hides it and raises hasCancel, which
 * OnDown clears. Update restacks the parent once when the panel opens and once when the HidePopUp
 * animation ends, with firstFlg pairing the two moves.
 */
using UnityEngine;

using UnityEngine.UI;

public class SelectPanelManager : MonoBehaviour {

	private int currentY = (int)POSITION.DOWN;
	private int targetY = (int)POSITION.DOWN;

	private enum POSITION {
		UP = 0,
		DOWN = -660
	}


	//ハードモードへの遷移するポイント
	public int hardModeReleasePoint;


	public RectTransform rectTransform;
	public Image imageComponent;

	public Sprite[] image;

	public Animator anim;

	public SelectPopUpManager _parent;

	public RectTransform sib;

	private bool firstFlg = true;

	public Button switchModeButton;

	public NormalExtraSwitchButton modeSwitchButton;

	//パネルのてづけ。
	public GameObject selcetPopup;

	//重要。
	//パネル持てあげるとき、接合のためにAnimationしてしまうので、そのためのフラグ。
	//持ち上げが成功したタイミング、抻し上がり終えたタイミングで発動されるもの。
	public bool hasCancel = false;
	/// <summary>
	/// Set by SelectId when a level starts; after that, SetDown does nothing.
	/// </summary>
	public bool hasStart = false;

	void Awake()
	{
		transform.SetAsLastSibling();

		rectTransform.anchoredPosition = new Vector2(0, currentY);

	}

	// Update is called once per frame
	void Update () {

		imageComponent.sprite = image[SystemManagerSingleton.stageNo];
	
		//-660拔かれたとき。
		if(!anim.GetBool("isHide") && firstFlg)
		{
			//親を右に持ってく
			_parent.OnPanel(sib.GetSiblingIndex() + 3);

			firstFlg = false;
		}
		else if(anim.GetBool("isHide"))
		{
			if(anim.GetCurrentAnimatorStateInfo(0).IsName("HidePopUp"))
			{
				if(anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.99f && !firstFlg)
				{
					//親を左に戻す
					_parent.OnPanel(sib.GetSiblingIndex() - 2);

					firstFlg = true;
				}
			}
		}

	}

	void MoveUp(){
		currentY -= 15;
	}

	void MoveDown(){
		currentY += 15;
	}

	public void SetUp(){

		selcetPopup.gameObject.SetActive(true);

		anim.SetBool("isHide",false);

		//ノーマルorエクストラ設定ボタンの表示制御
		string str = Garvevik.SaveDataManager.GetString("Ranking" + SystemManagerSingleton.stageNo.ToString(), string.Empty);

		int[] ranks = new int[4];

		if (str != string.Empty) {
			
			string[] strArr = str.Split(","[0]);
			ranks[0] = int.Parse( strArr[0]);
			ranks[1] = int.Parse( strArr[1]);
			ranks[2] = int.Parse( strArr[2]);
			
		}else {
			//初期値。
		}
			// 48 is the clear-mark threshold of stageNo 7, id 5 (7*6 + 5 + 1), so the mode switch
			// appears only after that many clears.
			if(SystemManagerSingleton.clearCount >= 48){

				switchModeButton.gameObject.SetActive(true);

				//ハードモードが解放されている
				if(ranks[0] >= hardModeReleasePoint){
					// Extra mode needs the stage's top saved score to reach hardModeReleasePoint;
					// otherwise hardFlg is forced back to normal.
					modeSwitchButton.isExtraEnabled = true;

				}else{//解放されていない
					modeSwitchButton.isExtraEnabled = false;
					SystemManagerSingleton.hardFlg = false;
				}

				
			}else{
				switchModeButton.gameObject.SetActive(false);
			}
	}

	public void SetDown(){
		if(hasStart){
			return;
		}

		hasCancel = true;

		anim.SetBool("isHide",true);
	}

	public bool isDown(){
		return currentY == (int)POSITION.DOWN;
	}

	public bool isUp(){
		return currentY == (int)POSITION.UP;
	}

	// ステージアイコンのボタンから呼ばれる
	public void SelectStage(int stageNo){
		// stageNo is set before SetUp so that SetUp reads the chosen stage's ranking.
		SystemManagerSingleton.stageNo = stageNo;
		SetUp();
	}

	public void OnDown(){

		hasCancel = false;

		selcetPopup.gameObject.SetActive(false);
	}

	public void ForceUP(){

		SetUp();
		// Playing ShowPopUp at normalized time 1 jumps straight to the end of that animation.
		anim.Play(Animator.StringToHash("ShowPopUp"),0,1f);
	}
}
