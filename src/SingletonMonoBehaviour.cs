/*
 * Caches one instance per subclass T in a static field, searching the scene again whenever it is
 * null or destroyed.
 */
using UnityEngine;

/// <summary>
/// シングルトンのMonoBehaviour。最初にInstanceを参照したときにシーンから探して保持する。
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T instance;

	public static T Instance
	{
		get
		{
			// 破棄されていれば探しなおす
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
			}
			return instance;
		}
	}
}
