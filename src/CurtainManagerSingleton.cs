/*
 * Keeps one curtain object alive across scenes and runs a scene change behind it: two waits of
 * moveTime, with the load between them.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// シーン遷移の幕。幕を閉じてシーンを読み込み、また開ける。その間 isMoving() は true。
/// </summary>
public class CurtainManagerSingleton : SingletonMonoBehaviour<CurtainManagerSingleton> {

	// 幕
	public GameObject curtain;

	// 閉じる、開けるそれぞれにかかる時間
	public float moveTime = 0.5f;

	private static bool moving = false;

	void Awake () {
		// Any instance other than the cached Instance destroys itself, so the first one survives
		// later loads.
		if(this != Instance)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	public static bool isMoving()
	{
		return moving;
	}

	// 遷移中は無視する
	public void MoveScene(string nextScene)
	{
		if(moving)
		{
			return;
		}
		StartCoroutine(ForceMoveScene(nextScene));
	}

	public IEnumerator ForceMoveScene(string nextScene)
	{
		moving = true;
		curtain.SetActive(true);
		yield return new WaitForSeconds(moveTime);

		// 読み込みはこのフレームの終わり
		Application.LoadLevel(nextScene);
		yield return null;

		yield return new WaitForSeconds(moveTime);
		curtain.SetActive(false);
		moving = false;
	}
}
