using UnityEngine;
using UnityEngine.UI;
using Garvevik;

/// <summary>
/// メンテナンス画面にエラー情報を表示する
/// </summary>
public class Mainenance : MonoBehaviour {

	public Text errText;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		//METHOD=statusCheckリクエスト送信時にエラーの場合は、サーバーから返ってきたエラーメッセージをメンテンナンス画面に出力
		if(SystemManagerSingleton.err != null && SystemManagerSingleton.specailErrorStr == string.Empty )
		{
			errText.text = SystemManagerSingleton.err.message;
		}
		else
		{//それ以外は通信失敗のテキスト
			errText.text = "通信に失敗しました。";
		}
	}
}
