using UnityEngine;

public class MoveCloud : MonoBehaviour {

	public RectTransform rect;
	// Update is called once per frame
	void Update () {
		rect.anchoredPosition3D += Vector3.right * Time.deltaTime * 20;

		// Moves 20 units per second and wraps from x 1884 back to -1884, which resets y and z to
		// 0.
		if( rect.anchoredPosition3D.x >= 1884)
		{
			rect.anchoredPosition3D = new Vector3(-1884, 0, 0);
		}
	}
}
