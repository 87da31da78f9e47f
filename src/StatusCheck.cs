/*
 * Starts the server status check when the scene starts, after most scene loads, and when the app
 * resumes. StatCheck runs only while SystemManagerSingleton.isStatusChecked is false. It then sets
 * the flag, clears the previous error state, and calls SlimeServerAPI.SignUp for a player with no
 * saved ID or SlimeServerAPI.StatusCheck otherwise. On resume the flag is cleared first, and if
 * the social service is logged in, AchieveCheck reports achievements and leaderboard scores built
 * from saved counters.
 */
using UnityEngine;
using Garvevik;

/// <summary>
/// ゲーム全体のパラメータ・セーブ・ 通信のステータスを確認する。
/// </summary>
public class StatusCheck : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	}

	void Start()
	{
		StatCheck();
	}
	
	// Update is called once per frame
	void Update () {
	}

	// lose focus
	void OnApplicationPause(bool pauseStatus){
	    if(!pauseStatus)
		{
			// Clearing the flag lets the check run again; in the Stage scene it stays cleared
			// until a later load or resume.
			SystemManagerSingleton.isStatusChecked = false;
			
			if(SingletonMonoBehaviour<SocialManager>.Instance.isLogin)
			{

				AchieveCheck();
			}

			if(Application.loadedLevelName != "Stage")
			{
				StatCheck();
				SystemManagerSingleton.debugText += "\n statCheck()";
			}
		}

	}

	void OnLevelWasLoaded(int level)
	{
		// Skipped only when the loaded scene's build index is 8.
		if(level != 8)
		{
			StatCheck();	
		}
	}

	void StatCheck()
	{
		SystemManagerSingleton.debugText += "\n statcheck";
		if(!SystemManagerSingleton.isStatusChecked)
		{
			SystemManagerSingleton.isStatusChecked = true;
			// Clears what the maintenance screen reads, so an old error is not shown for this
			// request.
			SystemManagerSingleton.specailErrorStr = string.Empty;
			SystemManagerSingleton.json = null;
			SystemManagerSingleton.err = null;
            if (string.IsNullOrEmpty(SaveDataManager.user_id))
			{
				SystemManagerSingleton.debugText += "\n  signup";
				SlimeServerAPI.SignUp();
				SystemManagerSingleton.debugText += "\n  signupFinished";
			}
			else
			{
				SystemManagerSingleton.debugText += "\n Statuscheck";
				SlimeServerAPI.StatusCheck();
			}

		}
	}

	void AchieveCheck()
	{
		// Each clear-count threshold releases one named achievement with the value 100. Every
		// threshold met is sent each time, e.g. 20 clears sends the first four.
		if(SaveDataManager.GetInt("clearCount",0) >= 1)
		{
			SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("とつぜん\u3000スライムに\u3000なった！", 100);
		}
		if(SaveDataManager.GetInt("clearCount",0) >= 7)
		{
			SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("高飛車な姉さん", 100);
		}
		if(SaveDataManager.GetInt("clearCount",0) >= 13)
		{
			SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("本物の狩りというもの", 100);
		}
		if(SaveDataManager.GetInt("clearCount",0) >= 19)
		{
			SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("よってらっしゃいみてらっしゃい", 100);
		}
		if(SaveDataManager.GetInt("clearCount",0) >= 25)
		{
			SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("久しぶりのあいつ", 100);
		}
		if(SaveDataManager.GetInt("clearCount",0) >= 31)
		{
			SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("にんにんっ", 100);
		}
		if(SaveDataManager.GetInt("clearCount",0) >= 37)
		{
			SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("やんのか？", 100);
		}
		if(SaveDataManager.GetInt("clearCount",0) >= 43)
		{
			SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("賢者の退屈しのぎ", 100);
		}
		if(SaveDataManager.GetInt("clearCount",0) >= 48)
		{
			SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("意外と魔王はちょろかった", 100);
		}

		// Eight groups of six saved flags; a group releases its achievement only when all six keys
		// hold 1, e.g. group 2 needs keys 12 to 17 with extraClearFlg. The inner loop breaks at
		// the first flag that is not 1, so i reaches 5 only for a full group.
		for(int j = 0; j < 8; j++)
		{
			for(int i = 0; i < 6; i++)
			{
				if(SaveDataManager.GetInt( (j*6 + i) + "extraClearFlg",0) != 1)
				{
					break;
				}
				
				if(i == 5)
				{
					switch(j)
					{
					case 0:
						SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("脅威の反射神経", 100);
						break;
					case 1:
						SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("常識破りの指使い", 100);
						break;
					case 2:
						SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("ボクサー並みの動体視力", 100);
						break;
					case 3:
						SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("避け力高すぎ", 100);
						break;
					case 4:
						SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("避けゲー界の新星", 100);
						break;
					case 5:
						SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("避けゲー界のパイオニア", 100);
						break;
					case 6:
						SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("プロ・避けゲーマー", 100);
						break;
					case 7:
						SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("殿堂入り", 100);
						break;
					}
				}
			}
		}

		SystemManagerSingleton.LoadGameClearCount();
		// Only the change since the last report is sent; e.g. 12 clears with 9 already reported
		// adds 3, and the reported count is then saved as 12.
		int add = SystemManagerSingleton.gameClearCount - SystemManagerSingleton.authClearCount;
		SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualReleaseIncrement("逃げ足のはやいスライム", add);		
		SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualReleaseIncrement("天才スライム", add);	
		SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualReleaseIncrement("伝説のスライム", add);	
		SystemManagerSingleton.authClearCount = SystemManagerSingleton.gameClearCount;
		SystemManagerSingleton.SaveGameClearCount();

		SystemManagerSingleton.LoadGameOverCount();
		// Same pattern for game-over counts.
		add = SystemManagerSingleton.gameOverCount - SystemManagerSingleton.authOverCount;
		SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualReleaseIncrement("まだまだこれから", add);		
		SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualReleaseIncrement("きみならいける", add);	
		SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualReleaseIncrement("あきらめがかんじん", add);	
		SystemManagerSingleton.authOverCount = SystemManagerSingleton.gameOverCount;
		SystemManagerSingleton.SaveGameOverCount();
		
		for (int stageNumber = 0; stageNumber < 8; stageNumber++)
		{
			// Reads the Ranking key plus the stage number for stages 0 to 7, with no game mode
			// suffix, and posts the first stored value to leaderboard stageNumber+1.
			string savestr = SaveDataManager.GetString ("Ranking" + stageNumber.ToString() ,string.Empty);

			if (savestr != string.Empty)
			{
				string[] split = savestr.Split(","[0]);
				int saveInt = int.Parse(split[0]);
				SingletonMonoBehaviour<SystemManagerSingleton>.Instance.LeaderBoardRelease("leaderboard" + (stageNumber+1), saveInt);
			}
		}
	}
}
