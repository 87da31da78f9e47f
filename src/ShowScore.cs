/*
 * On load, merges the current score into the saved top three for this stage and game mode, shows
 * the score and the three best, and writes the new top three back.
 */
using UnityEngine;
using UnityEngine.UI;
using Garvevik;

public class ShowScore : MonoBehaviour {
	public GameObject score;
	public GameObject rank1;
	public GameObject rank2;
	public GameObject rank3;

	// Use this for initialization
	void Awake () {
		string savestr = SaveDataManager.GetString ("Ranking" + SystemManagerSingleton.stageNo.ToString() + SystemManagerSingleton.gameMode.ToString(), string.Empty);
		// With no saved entry, the first three slots stay 0, so the ranking fills with zeros.
		int[] scores = new int[4];	//Save2Three + now
		if (savestr != string.Empty)
		{
			string[] split = savestr.Split(","[0]);
			scores[0] = int.Parse(split[0]);
			scores[1] = int.Parse(split[1]);
			scores[2] = int.Parse(split[2]);
			
		}
		else{
		}
		scores[3] = SystemManagerSingleton.score;
		// The sort is ascending, so the three highest land in slots 3, 2 and 1 and the lowest is
		// dropped; e.g. saved 50,30,10 with score 40 sorts to 10,30,40,50 and saves 50,40,30.
		System.Array.Sort (scores);

		score.gameObject.GetComponent<Text> ().text = SystemManagerSingleton.score.ToString();
		rank1.gameObject.GetComponent<Text> ().text = scores[3].ToString();
		rank2.gameObject.GetComponent<Text> ().text = scores[2].ToString();
		rank3.gameObject.GetComponent<Text> ().text = scores[1].ToString();

		string strToSave = scores[3].ToString() + "," + scores[2].ToString() + "," + scores[1].ToString();
		SaveDataManager.SetString ("Ranking" + SystemManagerSingleton.stageNo.ToString() + SystemManagerSingleton.gameMode.ToString(), strToSave);
		SaveDataManager.Save ();
	}

	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}
}
