/*
 * Short-lived tap marker that fades in, fades back out while growing, then destroys itself. Awake
 * takes the shared click flag and clears it, so only this effect gets the yellow tint, and Start
 * makes the sprite transparent on the Effect sorting layer. Each frame alpha and scale change by
 * the same step.
 */
using UnityEngine;

public class TapEffect : MonoBehaviour
{
    private Renderer rendererComponent;
    private SpriteRenderer spriteComponent;

    private string EFFECT_SORTING_LAYER_NAME = "Effect";

    private bool alphaFlg;
    private float rate = 0.2f; // alphaの変化速度
    private float alpha;
    private bool clickFlg;

    void Awake()
    {
        // Because the flag is cleared here, a later effect stays white unless something sets the
        // flag again.
        if (SystemManagerSingleton.clickFlg)
        {
            clickFlg = true;
            SystemManagerSingleton.clickFlg = false;
        }
        else
        {
            clickFlg = false;
        }

        DontDestroyOnLoad(gameObject); //多分Destroyしないとどんどん増えてくんで、要注意
        transform.parent = GameObject.Find("Camera").transform;
    }

    // Use this for initialization
    void Start()
    {
        spriteComponent = GetComponent<SpriteRenderer>();
        spriteComponent.color = new Color(1, 1, 1, 0);

        rendererComponent = gameObject.GetComponent<Renderer>();
        rendererComponent.sortingLayerName = EFFECT_SORTING_LAYER_NAME;

    }

    // Update is called once per frame
    void Update()
    {
        // α値の更新
        var diff = (1.0f / rate) * Time.deltaTime; //変化量の計算
        // With rate 0.2 the step is 5 per second: at 60 fps about 0.083 a frame, so the fade-in
        // takes about 12 frames (0.2 s), the whole effect about 0.4 s, and each scale axis grows
        // by about 2.
        if (alphaFlg == false)
        {
            alpha += diff;

            // 点滅モード（フェードイン）
            if (alpha >= 1.0f) alphaFlg = true;
        }
        else
        {
            alpha -= diff;
        }

        //フェードアウトが終わると、オブジェクトを破棄
        if (alphaFlg && alpha <= 0.0f) Destroy(gameObject);

        if (clickFlg)
        {
            spriteComponent.color = new Color(0.8f, 0.8f, 0, alpha); //点滅演出
        }
        else
        {
            spriteComponent.color = new Color(1, 1, 1, alpha); //点滅演出
        }

        //エフェクトのスケールを更新
        transform.localScale = new Vector2(transform.localScale.x + diff, transform.localScale.y + diff);
    }

    public void SetClickFlg()
    {

    }

}
