/*
 * Wraps the game's server calls as static methods on the ServerAPI base: sign-up for a player with
 * no saved ID, a status check for one with an ID, and a relation/save request carrying a score.
 * Each request hands success and error callbacks to ServerManager. The callbacks write their
 * results into SystemManagerSingleton (user ID, err, specailErrorStr, json, isStatusChecked,
 * isMaintanance), which the maintenance screen reads, and change scenes through the curtain
 * manager. A sign-up that finds the user already registered chains straight into StatusCheck.
 */
using Garvevik;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// サーバーアクセスをするクラスです。 
/// 通信状態を記憶するために、GarvevikPluginsのServerAPIを継承しています
/// </summary>
public class SlimeServerAPI : ServerAPI 
{
	private static ServerManager.Response lp;

	//------------------------------
	// Game
	//------------------------------
	private static string GET_RELATION_CODE = "relation/save";

	//----------------------------------------
	//ネットワーク通信系
	//ログイン時に通信。通信完了を待ってゲーム次画面に遷移する。
	//----------------------------------------
	public static void SignUp()
	{
		// The two-argument SignUp comes from the ServerAPI base; its outcome arrives in OnSignUp
		// or OnSignUpError.
		SignUp(new ServerManager.Response(OnSignUp),
		       new ServerManager.ResponseOnError(OnSignUpError));
	}

	/// <summary>
	/// サインアップ成功時に実行されるメソッド
	/// </summary>
	public static void OnSignUp(IDictionary jsonList) 
	{
		// Result code "0" means a new registration succeeded; "1" means the user exists and goes
		// on to a status check.
		//------------------------------------------
		// jsonListを参照してresult_codeに応じた処理をする
		//------------------------------------------
		if (jsonList != null && jsonList["result_code"].ToString().Equals("0"))
		{
			// The ID is stored in save data, which later status checks send, and also in
			// SystemManagerSingleton.
			SaveDataManager.user_id = jsonList["user_id"].ToString();
			SystemManagerSingleton.userID = jsonList["user_id"].ToString();
			// Marking the check as done stops StatusCheck.StatCheck from starting another request
			// until the flag is cleared.
			SystemManagerSingleton.isStatusChecked = true;
			if(Application.loadedLevelName == "Maintenance")
			{
				// The coroutine is started by name, so it resolves to a ForceMoveScene method on
				// the curtain manager at run time.
				SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.StartCoroutine("ForceMoveScene",
				                                                                        "Title");
			}
			else
			{	//cv
				OmotePlugin.SendConversion(SystemManagerSingleton.userID);
				OmotePlugin.SendSession();
			}
		}
		else if (jsonList != null && jsonList["result_code"].ToString().Equals("1"))
		{
			SaveDataManager.user_id = jsonList["user_id"].ToString();
			SystemManagerSingleton.userID = jsonList["user_id"].ToString();
			StatusCheck();
		}
		else
		{
			// Any other result code, or no answer, keeps the raw response in SystemManagerSingleton.json.
			SystemManagerSingleton.json = jsonList;
		}
	}

	/// <summary>
	/// サインアップ失敗時に実行されるメソッド
	/// </summary>
	//ユーザー登録リクエストを通信時にエラーが返ってきた際の処理
	private static void OnSignUpError(GarvevikWWWERROR err) 
	{
		// ------------------------------------------
		// 失敗時処理
		// ------------------------------------------
		SystemManagerSingleton.err = err;
		// A blank message or a blank result code keeps the player on the current scene with a
		// fixed failure text in specailErrorStr, which the maintenance screen then shows instead
		// of err.message. Only an error with both fields set moves to Maintenance.
		if (err.message == string.Empty || 
		    err.message == null)
		{
			SystemManagerSingleton.specailErrorStr = "通信に失敗しました。";
		}
		else if(err.result_code == null || err.result_code == string.Empty )
		{
			SystemManagerSingleton.specailErrorStr = "通信に失敗しました。";
		}
		else
		{
			SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.StartCoroutine("ForceMoveScene",
			                                                                        "Maintenance");
		}
	}

	//ゲームロード直後に通信。IDの通信を待ってタイトル画面に遷移するための通信
	public static void StatusCheck()
	{
		string url = ServerManager.GetApiURL("game/status_check");
		IDictionary<string,object> json = ServerManager.GetCommonJsonDictionary();
		// The saved user ID goes with the request; on success it is copied into
		// SystemManagerSingleton before OnComplete runs.
		SingletonMonoBehaviour<ServerManager>.Instance.Request(url, SaveDataManager.user_id, json,
		                                                       delegate(IDictionary jsonlist) {
			SystemManagerSingleton.userID = SaveDataManager.user_id;
			OnComplete(jsonlist);
		},
		new ServerManager.ResponseOnError(OnError)
		);
	}

	/// <summary>
	/// ステータスチェック成功時に実行されるメソッド
	/// </summary>
	private static void OnComplete(IDictionary json) 
	{
		OmotePlugin.SendSession();
		// Clears the maintenance flag; if this check ran from the Maintenance scene, the player is
		// sent back to Title.
		SystemManagerSingleton.isMaintanance = false;
		if(Application.loadedLevelName == "Maintenance")
		{
			SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.StartCoroutine("ForceMoveScene",
			                                                                        "Title");
		}
	}

	/// <summary>
	/// ステータスチェック成功時に実行されるメソッド
	/// </summary>
	/// <param name="json">Json.</param>
	public static void OnStatusCheck(IDictionary json) { 
	}

	/// <summary>
	/// ステータスチェック失敗時に実行されるメソッド
	/// </summary>
	//メンテナンスリクエストを通信時にエラーが返ってきた際の処理
	public void OnError_StatusCheck(GarvevikWWWERROR err) 
	{
		if (err.url_flg)
		{
			SystemManagerSingleton.err = err;
		}
		else
		{
			SystemManagerSingleton.err = err;
		}

		SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.StartCoroutine("ForceMoveScene",
			"Maintenance");
	}

	//statuscheckリクエストを通信時にエラーが返ってきた際の処理
	private static void OnError(GarvevikWWWERROR err)
	{
		// Same three-way split as OnSignUpError: a blank message or result code stores a failure
		// text and stays, and any other error moves to Maintenance.
		SystemManagerSingleton.err = err;
		if (err.message == string.Empty || 
		    err.message == null)
		{
			SystemManagerSingleton.specailErrorStr = "通信に失敗しました。";
			SystemManagerSingleton.err = err;
		}
		else if(err.result_code == null || err.result_code == string.Empty)
		{
			SystemManagerSingleton.specailErrorStr = "通信に失敗しました。";
			SystemManagerSingleton.err = err;
		}
		else
		{
			SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.StartCoroutine("ForceMoveScene",
			                                                                        "Maintenance");
		}
	}


	//relation/save のリクエストを送ります
	public static void GetRelationCode(int score, ServerManager.Response response, ServerManager.ResponseOnError onError = null)
	{
		// onError is passed through unchanged, so it may be null.
		string url = ServerManager.GetApiURL(GET_RELATION_CODE);
		IDictionary<string, object> json = ServerManager.GetCommonJsonDictionary();

		//ここからJSON
		IDictionary<string, string> relationData = new Dictionary<string, string>();
		relationData.Add("score",score.ToString());
		// The body is the common dictionary plus relation_data holding the score as a string; e.g.
		// score 1200 is sent as "1200".
		json.Add ("relation_data", relationData);
		
		// リクエスト送信
		SingletonMonoBehaviour<ServerManager>.Instance.Request(url, SaveDataManager.user_id, json,
				delegate(IDictionary jsonlist) {
					response(jsonlist);
				},onError
		);
	}

	/// <summary>
	/// 指定のシーンに移行します。
	/// </summary>
	private IEnumerator MoveScene(string nextScene)
	{
        // While a recording is running, it is paused and one frame is yielded before the scene
        // loads.
        if (LobiManager.isRec)
        {
            LobiManager.Pause();
            yield return null;
        }

        Application.LoadLevel(nextScene);
		yield break;
	}
}
