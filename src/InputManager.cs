/*
 * Reads the left mouse button and reports one tap or one four-way swipe on the release frame. It
 * measures from the position that Update saves on press.
 */
using UnityEngine;

/// <summary>
/// タッチ入力を管理する。離したときに50px以上スライドしていれば方向、それより短ければタップ。
/// どちらも離したフレームだけ有効。
/// </summary>
public class InputManager : MonoBehaviour {

	// スライドとみなす長さ
	private const float SLIDE_LENGTH = 50.0f;

	// 押した位置
	private Vector3 pressedPosition;

	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
			pressedPosition = Input.mousePosition;
		}
	}

	/// <summary>
	/// 0:上 1:下 2:左 3:右、スライドがなければ-1。操作反転中は上下と左右を入れ替える。
	/// </summary>
	public int GetSlideDir()
	{
		Vector2 slide = Input.mousePosition - pressedPosition;
		if(!Input.GetMouseButtonUp(0) || slide.magnitude < SLIDE_LENGTH)
		{
			return -1;
		}

		// Ties go vertical. A slide of (-80, 30) is horizontal and forward, giving 2, or 3 while
		// swipes are reversed.
		bool vertical = Mathf.Abs(slide.y) >= Mathf.Abs(slide.x);
		// 画面のyは上向き
		bool forward = vertical ? slide.y > 0 : slide.x < 0;
		if(SystemManagerSingleton.isSwipeReverse)
		{
			forward = !forward;
		}
		if(vertical)
		{
			return forward ? 0 : 1;
		}
		return forward ? 2 : 3;
	}

	public bool IsTapped()
	{
		Vector2 slide = Input.mousePosition - pressedPosition;
		return Input.GetMouseButtonUp(0) && slide.magnitude < SLIDE_LENGTH;
	}
}
