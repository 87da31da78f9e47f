/*
 * Keeps one persistent particle effect that follows the pointer. The first instance survives scene
 * loads and later ones are destroyed. Start puts its renderer on the "Effect" sorting layer.
 * Update moves the effect under the mouse or touch and emits only after the button has been held
 * longer than thresholdTime.
 */
using UnityEngine;

public class ParticleSortingLayer : MonoBehaviour
{
	
	//パーティクルシステムを格納する変数
	public Camera camera;
	//処理負荷軽減のためにレイヤー名を指定する
	private string EFFECT_SORTING_LAYER_NAME = "Effect";
	//半透明で描画するパーティクルが見えなくならないようにするための変数
	private Renderer rendererComponent;

	private InputManager input;

	//Awake:DontDestroyした際[DontDestroyed...]というのがいるので、それが稼働してないかの判定。
	//稼働してたらこのゲームを破壊する。
	private static bool created = false;
	private ParticleSystem particleSystemComponent;
	private int count;

	//Prefabのパーティクルシステムが途中で何かにつながってると、DontDestroyにしても、動作しないので、一旦Rootに置かないといけない。
	//SystemManagerSingletonを中心に置いておけば良いよ。
	private void Awake()
	{
		// The static flag is shared by every instance, so only the first one to wake is kept.
		if(created == false)
		{	
			DontDestroyOnLoad(this.gameObject);
			created = true;
		}
		else
		{	
			//2つ目以降のゲームを破壊
			Destroy(this.gameObject);
		}
	}

	// Use this for initialization
	void Start ()
	{

		//パーティクルシステムを取得する
		particleSystemComponent = this.gameObject.GetComponent<ParticleSystem> ();

		input = SystemManagerSingleton.inputManager.GetComponent<InputManager>();

		//パーティクルシステムからレンダラー情報を取得する
		rendererComponent = this.GetComponent<Renderer>();

		//指定したレイヤー名で上書きする
		rendererComponent.sortingLayerName = EFFECT_SORTING_LAYER_NAME;

	}

	[SerializeField] public float thresholdTime;
	private float thresholdCounter;

	
	// Update is called once per frame
	void Update ()
	{

		if (Input.GetMouseButtonDown (0)){
			thresholdCounter += Time.deltaTime;
			Vector3 androidMousePos = Input.mousePosition;
			// ScreenToWorldPoint with z = 100 places the effect 100 units in front of the camera.
			androidMousePos.z = 100f;
			transform.position = camera.ScreenToWorldPoint(androidMousePos);
		}
		else if(Input.GetMouseButton(0)){
			thresholdCounter += Time.deltaTime;
			Vector3 androidMousePos = Input.mousePosition;
			androidMousePos.z = 100f;
			transform.position = camera.ScreenToWorldPoint(androidMousePos);

			// Held time accumulates from the press frame. With thresholdTime 0.2 at 60 frames a
			// second, emission starts after about 12 frames.
			if(thresholdTime < thresholdCounter){
				particleSystemComponent.enableEmission = true;
			}
			else{
				particleSystemComponent.enableEmission = false;
			}
		}
		else if (Input.GetMouseButtonUp (0)){
			// Release clears the counter so the next press starts the delay over.
			thresholdCounter = 0f;
			Vector3 androidMousePos = Input.mousePosition;
			androidMousePos.z = 100f;
			transform.position = camera.ScreenToWorldPoint(androidMousePos);
			particleSystemComponent.enableEmission = false;
		}

	}
}
