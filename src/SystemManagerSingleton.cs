/*
 * Keeps game-wide state in static fields that many components read and write, and does the startup
 * work of one persistent manager object. Awake keeps only the singleton instance, makes it survive
 * scene loads, runs Init to spawn the InputManager child and build the achievement and leaderboard
 * lookup tables, then loads saved settings and may report a conversion. ActualRelease,
 * ActualReleaseIncrement and LeaderBoardRelease turn readable names into platform ids through
 * those tables, and the static Save/Load pairs move play counts to and from SaveDataManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Garvevik;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;

public class SystemManagerSingleton : SingletonMonoBehaviour<SystemManagerSingleton> {

    /// <summary>
    /// Filled by Init from the prefab; TapEffectManager.Start reads it, so Init must have run
    /// before that Start.
    /// </summary>
    public static GameObject inputManager;
    public GameObject InputManagerPrefab;

    /// <summary>
    /// Loaded from the save in Awake; the debug buttons set or flip it without saving it.
    /// </summary>
    public static bool isSwipeReverse;

    public static bool pauseFlg = false; //一時停止フラグ
    public static bool playerPauseFlag = false;   // プレイヤー用ポーズフラグ
    public static bool bgmFlg = true; //BGMフラグ
    public static bool seFlg = true; //SEフラグ
    /// <summary>
    /// Static guard for Init: true only until the first Init, so the InputManager and lookup tables
    /// are built once per process even if Init is called again.
    /// </summary>
    public static bool inputManagerFlg = true; //入力管理フラグ

    public static int stageNo = 0; //ステージ番号
    public static int stageId = 0; //ステージID
    public static GAMEMODE gameMode = GAMEMODE.NORMAL;
    public static bool stageClearFlg = false; //ステージクリアフラグ
    public static int score = 0; //スコア
    public static bool getOveFlg = false; //ゲームオーバーフラグ
    public static bool isTutorial = false; //チュートリアルフラグ
    public static int maxEnemyNum = 0; //最大敵数
    public static int EnemyNum = 0; //敵数
    public static bool ivyFlg = false; //ツタフラグ
    public static int defaultIvyCount = 3; //ツタカウント初期値
    public static int ivyCount = 0; //ツタカウント(ピエロ用)
    public static int satanHp = 30; //魔王のHP
    /// <summary>
    /// TapEffectManager requires it in the stage and tutorial scenes, and the TapEffect that takes
    /// it clears it again in Awake.
    /// </summary>
    public static bool clickFlg = false; // マウスクリック中はtrueになる。
    /// <summary>
    /// PushScheduler divides it by six to pick a character, and switches to a random character at
    /// 48 or more.
    /// </summary>
    public static int clearCount = 0; // クリア回数(ゲーム時間にしても良いかも)
    public static bool recFlg = false; // 動画録画状態
    public static string userID;
    public static bool isStatusChecked = false; // 起動時に入るstatusチェックフラグ。

    public static bool isMaintanance = false;
    public static string specailErrorStr = string.Empty; // 通常通らない状況の場合に送るError文字。
    public static IDictionary json = null;
    public static GarvevikWWWERROR err = null;
    public static string version = string.Empty;

    public static InputManager inputManagerComponent;

    /// <summary>
    /// Sized 48, so valid indexes run from 0 to 47.
    /// </summary>
    public static bool[] extraClearFlg = new bool[48]; //エクストラクリアフラグ

    public static bool hardFlg = false; //ハードモードフラグ

    public static bool paladinFlg = false; //騎士予備動作フラグ

    //見えない敵モードフラグ
    public static bool InvisibleMode = false;


    //アプリ(ゲーム)起動回数
    public static int gameClearCount = 0;
    /// <summary>
    /// These four counts reach saved data only through the Save and Load methods at the end of this
    /// class.
    /// </summary>
    public static int gameOverCount = 0;
    //認証画面で使う起動回数
    public static int authClearCount = 0;
    public static int authOverCount = 0;

    //ロック禁止ボタン
    public static Button lockButton = null;

    //マウスボタンを押した直後のフラグ（実績解除用）
    public static bool isJustAfterClick = false;

    //ゲーム中に相棒を使ったときにSEが鳴るフラグ
    public static bool doesIvySound = true;
    public static string debugText = "INIT";


    //アラートの処理中フラグ
    public static bool isPopUpOn = false;

    void Awake()
    {
        // A manager object from a later scene finds a different Instance and destroys itself
        // before any setup, so only the first one holds state.
        if (this != SingletonMonoBehaviour<SystemManagerSingleton>.Instance)
        {
            Destroy(gameObject);
            return;
        }
        // Keeps the manager, and the InputManager that Init parents under it, alive across scene
        // loads.
        DontDestroyOnLoad(gameObject);

        // Init runs before the save reads, so userID is set before the conversion check below.
        Init();

        // When the keys are absent these default to false, true and true.
        isSwipeReverse = SaveDataManager.GetBool("isSwipeReverse", false);

        bgmFlg = SaveDataManager.GetBool("bgmFlg", true);
        seFlg = SaveDataManager.GetBool("seFlg", true);

        // Only a non-empty stored user id triggers the conversion call, which may also be the
        // first use of the Java bridge.
        if (!string.IsNullOrEmpty(userID))
        {
            OmotePlugin.SendConversion(userID);
        }

        
        // SEのステージセレクト移動用の位置データを記憶
         stageSelectBgPosition = new Vector3(685f, 0, 0);

    }


    /// <summary>
    /// Maps achievement display names to platform achievement ids; filled once by
    /// ActualListInitialize.
    /// </summary>
    private Dictionary<string /* actualname */, string /* actualkey */> actualList;

    /// <summary>
    /// Maps leaderboard1 to leaderboard8 to platform leaderboard ids for LeaderBoardRelease.
    /// </summary>
    public Dictionary<string, string> leaderBoardList;

    /// <summary>
    /// Public and static, so code outside this class can overwrite the value Awake sets.
    /// </summary>
    public static Vector3 stageSelectBgPosition;

    // Use this for initialization...はなく、Awakeを使う形に実装変更
    public void Init()
    {
        // ゲームデータ
        userID = SaveDataManager.user_id;

        if (inputManagerFlg)
        {
            // Instantiate throws if InputManagerPrefab is not assigned in the inspector.
            inputManager = Instantiate(InputManagerPrefab);
            inputManager.name = "InputManager";
            // Parenting under this persistent object is what carries the InputManager through
            // scene changes.
            inputManager.transform.parent = transform;
            inputManagerComponent = inputManager.GetComponent<InputManager>();

            // ここで実績リストを初期化
            ActualListInitialize();
            LeaderBoardListInitialize();
            // Asks Game Center to show its default banner when an achievement completes.
            GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
            inputManagerFlg = false;

        }

    }

    public void Update()
    {

    }

    /// <summary>
    /// Unity calls this with true on pause and false on resume; only iOS resumes report the
    /// conversion, so it is sent on every return to the app, not just once.
    /// </summary>
    void OnApplicationPause(bool status)
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if(!status)
            {
                string consumeId = "YOUR_ZUCKS_CONVERSION_ID";
                string consumeAttr = "YOUR_ZUCKS_CONVERSION_ATTR";
                ZucksMeasurePlugin.setConversionWithcode(consumeId, consumeAttr);
            }
        }
    }
    private void ActualListInitialize()
    {
        // Dictionary.Add throws on a repeated key, so every display name here must stay unique.
        actualList = new Dictionary<string, string>();

        // 導入実績
        actualList.Add("ようこそDortedorへ", "CgkIvNaP074HEAIQCQ");
        actualList.Add("ようこそちょゲつくへ", "CgkIvNaP074HEAIQCg");
        actualList.Add("とつぜん\u3000スライムに\u3000なった！", "CgkIvNaP074HEAIQCw");

        // チュートリアル実績
        actualList.Add("高飛車な姉さん", "CgkIvNaP074HEAIQDA");
        actualList.Add("本物の狩りというもの", "CgkIvNaP074HEAIQDQ");
        actualList.Add("よってらっしゃいみてらっしゃい", "CgkIvNaP074HEAIQDg");
        actualList.Add("久しぶりのあいつ", "CgkIvNaP074HEAIQDw");
        actualList.Add("にんにんっ", "CgkIvNaP074HEAIQEA");
        actualList.Add("やんのか？", "CgkIvNaP074HEAIQEQ");
        actualList.Add("賢者の退屈しのぎ", "CgkIvNaP074HEAIQEg");
        actualList.Add("意外と魔王はちょろかった", "CgkIvNaP074HEAIQEw");

        // エクストラステージ実績
        actualList.Add("騎士なんて余裕", "CgkIvNaP074HEAIQFA");
        actualList.Add("姉さんは口が達者", "CgkIvNaP074HEAIQFQ");
        actualList.Add("本物の狩りとはなんだったのか", "CgkIvNaP074HEAIQFg");
        actualList.Add("カーニバルは終わらない", "CgkIvNaP074HEAIQFw");
        actualList.Add("神の裁きをはねかえした", "CgkIvNaP074HEAIQGA");
        actualList.Add("忍者をもてあそぶ", "CgkIvNaP074HEAIQGQ");
        actualList.Add("逃げのプロ", "CgkIvNaP074HEAIQGg");
        actualList.Add("逃げのレジェンド", "CgkIvNaP074HEAIQGw");

        // プレイ数実績
        actualList.Add("逃げ足のはやいスライム", "CgkIvNaP074HEAIQAw");
        actualList.Add("天才スライム", "CgkIvNaP074HEAIQBA");
        actualList.Add("伝説のスライム", "CgkIvNaP074HEAIQBQ");
        actualList.Add("まだまだこれから", "CgkIvNaP074HEAIQBg");
        actualList.Add("きみならいける", "CgkIvNaP074HEAIQBw");
        actualList.Add("あきらめがかんじん", "CgkIvNaP074HEAIQCA");

        // SNS実績
        actualList.Add("つぶやきのスライム", "CgkIvNaP074HEAIQHA");
        actualList.Add("シェアするスライム", "CgkIvNaP074HEAIQHQ");

        // スキル実績
        actualList.Add("脅威の反射神経", "CgkIvNaP074HEAIQHg");
        actualList.Add("常識破りの指使い", "CgkIvNaP074HEAIQHw");
        actualList.Add("ボクサー並みの動体視力", "CgkIvNaP074HEAIQIA");
        actualList.Add("避け力高すぎ", "CgkIvNaP074HEAIQIQ");
        actualList.Add("避けゲー界の新星", "CgkIvNaP074HEAIQIg");
        actualList.Add("避けゲー界のパイオニア", "CgkIvNaP074HEAIQIw");
        actualList.Add("プロ・避けゲーマー", "CgkIvNaP074HEAIQJA");

        //クリア回数
        actualList.Add("殿堂入り", "CgkIvNaP074HEAIQJQ");
        actualList.Add("もはや神", "CgkIvNaP074HEAIQJg");

    }
    private void LeaderBoardListInitialize()
    {
        //　始めにDictionaryの初期化
        leaderBoardList = new Dictionary<string, string>();

        // These keys are the names callers pass to LeaderBoardRelease.
        leaderBoardList.Add("leaderboard1", "CgkIvNaP074HEAIQAg");
        leaderBoardList.Add("leaderboard2", "CgkIvNaP074HEAIQKA");
        leaderBoardList.Add("leaderboard3", "CgkIvNaP074HEAIQKQ");
        leaderBoardList.Add("leaderboard4", "CgkIvNaP074HEAIQKg");
        leaderBoardList.Add("leaderboard5", "CgkIvNaP074HEAIQKw");
        leaderBoardList.Add("leaderboard6", "CgkIvNaP074HEAIQLA");
        leaderBoardList.Add("leaderboard7", "CgkIvNaP074HEAIQLQ");
        leaderBoardList.Add("leaderboard8", "CgkIvNaP074HEAIQLg");
    }

    /// <summary>
    /// percentage defaults to 100.0, and the result callback is empty, so a failed report goes
    /// unnoticed here.
    /// </summary>
    public void ActualRelease(string actualName, double percentage = 100.0f)
    {
        string actualKey = string.Empty; // actualのキーを代入する文字列

        // On an unknown name TryGetValue sets actualKey to null, overwriting the empty default,
        // and that null is what gets reported.
        actualList.TryGetValue(actualName, out actualKey);

        // 実績解除
        SocialManager.Instance.ReportProgress(actualKey, percentage, (success) => { });
    }
    public void ActualReleaseIncrement(string actualName, int deltaPercentage)
    {
        string actualKey = string.Empty; // actualのキーを代入する文字列

        actualList.TryGetValue(actualName, out actualKey);

        // deltaPercentage is passed as the increment, with no callback.
        SocialManager.Instance.ReportIncrementalProcess(actualKey, deltaPercentage, null);

    }
    public void LeaderBoardRelease(string key, int score)
    {
        string leaderboardKey = string.Empty;

        // As in ActualRelease, an unknown key leaves leaderboardKey null after TryGetValue.
        leaderBoardList.TryGetValue(key, out leaderboardKey);

        // リーダーボードにスコアを送信
        Social.ReportScore(score, leaderboardKey, (success) => { });
    }

    /// <summary>
    /// Writes both clear counts and then flushes with Save.
    /// </summary>
    public static void SaveGameClearCount()
    {
        SaveDataManager.SetInt("gameClearCount", gameClearCount);
        SaveDataManager.SetInt("authClearCount", authClearCount);
        SaveDataManager.Save();
    }

    public static void SaveGameOverCount()
    {
        SaveDataManager.SetInt("gameOverCount", gameOverCount);
        SaveDataManager.SetInt("authOverCount", authOverCount);
        // Flushes right away, like SaveGameClearCount.
        SaveDataManager.Save();
    }

    /// <summary>
    /// Only reads; callers must load before incrementing, or a later save overwrites the stored
    /// totals with counts that started from 0.
    /// </summary>
    public static void LoadGameClearCount()
    {
        gameClearCount = SaveDataManager.GetInt("gameClearCount", 0);
        authClearCount = SaveDataManager.GetInt("authClearCount", 0);
    }

    public static void LoadGameOverCount()
    {
        gameOverCount = SaveDataManager.GetInt("gameOverCount", 0);
        authOverCount = SaveDataManager.GetInt("authOverCount", 0);
    }
}
