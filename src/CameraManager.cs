using UnityEngine;
using Garvevik;

public class CameraManager : MonoBehaviour {
	static bool created = false;
	// Use this for initialization
	void Awake()
	{
		// The static flag keeps only the first camera across scene loads; later copies destroy
		// themselves.
		if(!created)
		{
			DontDestroyOnLoad(gameObject);
			created = true;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}	
}
