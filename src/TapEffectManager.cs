/*
 * Spawns a tap effect where a short press of mouse button 0 is released. The first instance
 * persists across scenes and later ones destroy themselves. Update times how long the button is
 * held and spawns only for presses shorter than thresholdTime; in the stage and tutorial scenes a
 * spawn also needs the shared click flag.
 */
using UnityEngine;

public class TapEffectManager : MonoBehaviour
{
    InputManager input;

    static bool created = false; //シングルトン（Static Class対応版）

    Transform parent;

    public GameObject EffectObject; //エフェクトプレハブのゲームオブジェクト

    public float thresholdTime; //押しっぱなし認識用の閾値の時間

    public Camera camera;

    private float thresholdCounter; //押しっぱなし認識用の時間計測カウンター

    void Awake()
    {
        if (!created)
        {
            DontDestroyOnLoad(gameObject);
            created = true;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // Needs SystemManagerSingleton.Init to have created the InputManager before this Start
        // runs.
        input = SystemManagerSingleton.inputManager.GetComponent<InputManager>(); //InputManagerをキャッシュ
    }

    void Update()
    {
        //マウス左クリックを押すとエフェクトを生成
        if (Input.GetMouseButton(0) == true)
        {
            thresholdCounter += Time.deltaTime;
        }
        if (Input.GetMouseButtonUp(0) == true)
        {
            // Example: with thresholdTime 0.3, a 0.1 s tap spawns an effect and a 0.5 s hold does
            // not; the counter resets either way.
            if (camera && thresholdTime > thresholdCounter)
            {
                parent = camera.transform;
                TapEfectInstantiate();
            }

            thresholdCounter = 0;
        }
    }

    void TapEfectInstantiate()
    {
        if (
            Application.loadedLevelName == "Stage" || 
            Application.loadedLevelName == "TutorialA" || 
            Application.loadedLevelName == "TutorialB" || 
            Application.loadedLevelName == "TutorialC"
            )
        {
            if (!SystemManagerSingleton.clickFlg)
            {
                return;
            }
        }

        GameObject effect = Instantiate(EffectObject); //エフェクトを生成
        // Replaces the Camera parent that TapEffect.Awake set, since Awake already ran inside
        // Instantiate.
        effect.transform.parent = parent;
        Vector3 p = Input.mousePosition;
        // z = 100 puts the effect 100 world units in front of the camera.
        p.z = 100;
        effect.GetComponent<Transform>().position = camera.ScreenToWorldPoint(p);
    }

}
