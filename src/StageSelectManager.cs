/*
 * On wake, loads the clear count and 48 extra-clear flags into SystemManagerSingleton, then calls
 * ActualRelease with a name and 100 when every flag is set.
 */
using UnityEngine;
using Garvevik;


using UnityEngine.UI;

public class StageSelectManager : MonoBehaviour {

	// Update is called once per frame
	void Update () {


	}

	void Awake(){



		//クリアカウントを更新
		SystemManagerSingleton.clearCount = SaveDataManager.GetInt("clearCount", 0);

		for(int i = 0; i < 48; i++) {
			// Keys look like "0extraClearFlg", and any nonzero value counts as cleared.
			SystemManagerSingleton.extraClearFlg[i] = !(SaveDataManager.GetInt(i + "extraClearFlg", 0) == 0);
		}

		bool flg = true;
		//Extraのクリア確認
		for(int i = 0; i < 48; i++) {

			if(SystemManagerSingleton.extraClearFlg[i] == false){
				flg = false;
			}
		}
			
		if(flg)	{
			SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("もはや神", 100);
		}




	}
}
