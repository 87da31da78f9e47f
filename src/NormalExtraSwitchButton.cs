/*
 * A click flips the global static SystemManagerSingleton.hardFlg only while isExtraEnabled is set.
 */
using UnityEngine;

/// <summary>
/// ノーマルとエクストラの切り替えボタン。エクストラが解放されていなければロック中のパネルを開く。
/// </summary>
public class NormalExtraSwitchButton : MonoBehaviour {

	public bool isExtraEnabled = false;

	public ExtraLockedPanel extraLockedPanel;

	public void OnClick()
	{
		if(isExtraEnabled)
		{
			SystemManagerSingleton.hardFlg = !SystemManagerSingleton.hardFlg;
		}
		else
		{
			extraLockedPanel.OnClick();
		}
	}
}
