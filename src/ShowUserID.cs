using UnityEngine;
using UnityEngine.UI;
using Garvevik;

/// <summary>
/// mainCanvasのUserIdを管理する
/// </summary>
public class ShowUserID : MonoBehaviour {

	public Text userID;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		string userid = SaveDataManager.user_id;
		if( userid != string.Empty)
		{
			// Groups the ID as three blocks of three characters, so it needs at least nine
			// characters or Substring throws.
			userID.text = "ID: " + userid.Substring(0,3) + " " + userid.Substring(3,3) + " " + userid.Substring(6,3);
		}
		else
		{
			userID.text = string.Empty;
		}
	}
}
