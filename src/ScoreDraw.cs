/*
 * Each frame shows the enemy count in NORMAL mode or the score otherwise, except that stageNo 3,
 * stageId 4 shows satanHp instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreDraw : MonoBehaviour {

	private Text instance;

	void Start () {
		instance = this.gameObject.GetComponent<Text>();
	}
	

	void Update () {
	

		if(SystemManagerSingleton.gameMode == GAMEMODE.NORMAL){
			instance.text = SystemManagerSingleton.EnemyNum.ToString() + "体";
		}else{
			instance.text = SystemManagerSingleton.score.ToString();
		}

		if(SystemManagerSingleton.stageNo == 3 && SystemManagerSingleton.stageId == 4 ) {
			instance.text = SystemManagerSingleton.satanHp.ToString();
		}
		

	}



}
