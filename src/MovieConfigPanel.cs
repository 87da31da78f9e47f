/*
 * Pop-up kept on top each frame, with handlers to show it, close it, toggle recording and open the
 * watch view.
 */
using UnityEngine;
using Garvevik;

public class MovieConfigPanel : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {


		gameObject.transform.SetAsLastSibling();
		
	}

	public void MovieConfigPanelOn(){
		gameObject.SetActive(true);
	}

	public void MovieConfigPanelClose(){
		gameObject.SetActive(false);
	}

	public void OnOffClick() {

		// ActualRelease runs with a name and 100 on every toggle, before the flag flips. Turning
		// recording off stops it and opens the share view with a title and description.
		SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("シェアするスライム", 100);

		SystemManagerSingleton.recFlg = !SystemManagerSingleton.recFlg;

		if(SystemManagerSingleton.recFlg){
			LobiManager.Rec();
		}
		else{
			LobiManager.Stop();
			LobiManager.ShowView("ボク本当は勇者なのにっ！！", "勇者がスライムになっちゃった！？\n\n魔物と勘違いして、冒険者たちが攻撃をしかけてくるぞ！\n攻撃を避けながら、魔王の城を目指そう！！", 0, "", "");
		}


	}




	public void ShowMovieClick(){
		LobiManager.ShowWatchView();
	}

}
