/*
 * Each time the panel is enabled, it reads the saved ranking for the current stage and shows its
 * first comma-separated entry as the current score, or 0 when nothing is saved. Update keeps the
 * panel on top, and the click handlers show or hide it.
 */
using UnityEngine;
using Garvevik;


using UnityEngine.UI;


public class ExtraLockedPanel : MonoBehaviour {



	//現在のステージスコアの一位
	int rank1;

	//リザルトに表示するテキスト
	public Text text;

	public void OnEnable() {

		string str = SaveDataManager.GetString("Ranking" + SystemManagerSingleton.stageNo.ToString(), string.Empty);

		if (str != string.Empty) {

			string[] strArr = str.Split(","[0]);

			rank1 = int.Parse( strArr[0]);


		}else {
			rank1 = 0;
		}


		text.text = "現在のスコア：" + rank1;

	}


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//一時停止が動かないように最前面レイヤーに固定
		transform.SetAsLastSibling();
	}

	public void CloseClick(){
		gameObject.SetActive(false);
	}


	public void OnClick(){
		gameObject.SetActive(true);
	}

}
