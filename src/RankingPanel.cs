/*
 * Shows the top three saved scores for the current stage. If the player is logged in to the social
 * platform, it also fetches their all-time global leaderboard rank asynchronously. OnEnable hides
 * the global rank, which reappears only when the load succeeds with a valid rank; each step
 * appends a line to the shared debug text.
 */
using UnityEngine;

using Garvevik;

using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class RankingPanel : MonoBehaviour {


	//ステージスコアの一位
	public Text rank1;

	//ステージスコアの二位
	public Text rank2;

	//ステージスコアの三位
	public Text rank3;

	public GameObject globalRankText;

	//Lobiグローバルランキングのランキング順位を表示する
	public Text globalRank;






	// Use this for initialization
	void Start () {


	}
	
	// Update is called once per frame
	void Update () {

		//Panelが最前面レイヤーになるように固定する
		transform.SetAsLastSibling();


	}

	void OnEnable() {

		globalRank.gameObject.SetActive(false);
		globalRankText.SetActive(false);

	}

	void Awake () {
	
	}

	//Xを押すと閉じる
	public void RankingPanelCloseClick(){

		gameObject.SetActive(false);
	}
		


	public void RankingPanelOnClick(){
		string str = SaveDataManager.GetString("Ranking" + SystemManagerSingleton.stageNo.ToString(), string.Empty);

		// Entries default to 0, so with no saved ranking all three fields show 0. A saved string
		// is read as comma-separated with at least three numbers.
		int[] ranks = new int[4];

		if (str != string.Empty) {

			string[] strArr = str.Split(","[0]);

			ranks[0] = int.Parse( strArr[0]);
			ranks[1] = int.Parse( strArr[1]);
			ranks[2] = int.Parse( strArr[2]);
		
		
		}else {
			//初期値。
		}

		rank1.text = ranks[0].ToString();
		rank2.text = ranks[1].ToString();
		rank3.text = ranks[2].ToString();



		gameObject.SetActive(true);


		if(SingletonMonoBehaviour<SocialManager>.Instance.isLogin){
			
			// The leaderboard key is one-based; for example, stageNo 0 looks up "leaderboard1".
			GetLeaderBoardRank(SingletonMonoBehaviour<SystemManagerSingleton>.Instance.leaderBoardList["leaderboard" + (SystemManagerSingleton.stageNo + 1)]);
		
		}

	}

	void GetLeaderBoardRank(string id){

		ILeaderboard board = Social.CreateLeaderboard();

		SystemManagerSingleton.debugText += "\n inst. leaderboard";

		board.id = id;

		SystemManagerSingleton.debugText += "\n lb.setid";

		//become Global Data.
		board.userScope = UserScope.Global;

		SystemManagerSingleton.debugText += "\n lb.setGlobal";

		board.timeScope = TimeScope.AllTime;


		board.LoadScores(
			value => {
			if(value == true){

				SystemManagerSingleton.debugText += "\n loadSuccess";
				SystemManagerSingleton.debugText += "\n count::" + board.scores.Length;
				SystemManagerSingleton.debugText += "\n ranktext=" + board.localUserScore.rank.ToString() + "位";

				// A rank of -1 or an empty score list leaves the global rank hidden.
				if(board.scores.Length > 0 && board.localUserScore.rank != -1){

					globalRank.text = board.localUserScore.rank.ToString() + "位";


					globalRank.gameObject.SetActive(true);
					globalRankText.SetActive(true);

				}

			}else{

				SystemManagerSingleton.debugText += "\n loadFailuer";

			}                            
		}
		);


	}

}
