/*
 * Runs a self-playing tutorial for one stage. Start reads the stage number from
 * SystemManagerSingleton and sets up that stage's backdrop, gimmicks, two caption boxes and
 * opening enemies. It also forces the pause flag on, so FixedUpdate takes the UpdatePause path. On
 * each fixed step, UpdatePause sweeps out dead enemies and bombs, turns raised attack flags into
 * attack patterns or bombs, hands the timer to the player, attack manager and enemies, spawns
 * enemies on per-stage clocks and then moves the player with forced moves. The enemy, bomb and
 * gimmick lists live here and are also passed to the player and to each spawned actor. The timer
 * rises by 30 per second of fixed-step time, so every interval below is in thirtieths of a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start uses the public references directly, so every one of them must be assigned in the
/// Inspector.
/// </summary>
public class A_TutorialManager : MonoBehaviour
{
    // 現在時間.
    private float timer = 0.0f;

    // 変数.
    private List<Actor> bombList = new List<Actor>() { };
    /// <summary>
    /// Live enemies in spawn order. During play they leave the list only in NormalStageCycle, once
    /// they report DEAD. An empty list is what triggers the respawn in stages 0, 1, 2 and 5.
    /// </summary>
    private List<Actor> enemys = new List<Actor>() { };
    /// <summary>
    /// Gimmicks placed in Start. The same list is passed to the player, to every enemy and bomb,
    /// and to each InstantiateAP call.
    /// </summary>
    private List<GimickBase> gimicks = new List<GimickBase>() { };

    // ゲームモードの状態管理.
    private GAMESTATUS gameStatus;

    // スポーンした敵とデストロイした敵の数を管理.
    private Vector2 spawnAndDeleteCount = new Vector2(0, 0);

    // データが渡ってきたかの確認.
    private int selectStageId;
    /// <summary>
    /// Copied from SystemManagerSingleton in Start. The stage switches below read
    /// SystemManagerSingleton.stageNo directly rather than this copy.
    /// </summary>
    private int selectStageNo;
    private GAMEMODE selectMode;

    // コンポーネントの参照.
    public AttackManager attackManager;

    /// <summary>
    /// Receives bgImage[stageNo]. Its RectTransform is then made the first sibling, so it draws
    /// before, and therefore under, the other children of its parent.
    /// </summary>
    public Image bgImageComponent;
    public RectTransform bgRectComponent;

    /// <summary>
    /// stageRectComponent is the parent of every spawned enemy, bomb and gimmick, and its rect
    /// width and height are passed to enemies and bombs through SetParentSize.
    /// </summary>
    public Image stageImageComponent;
    public RectTransform stageRectComponent;

    /// <summary>
    /// The tutorial moves the player itself through ForceUp, ForceDown, ForceLeft, ForceRight and
    /// ForceLocate. playerRectComponent's sibling index decides where each new bomb is inserted in
    /// the draw order.
    /// </summary>
    public A_Player_Tutorial playerComponent;
    public RectTransform playerRectComponent;
    /// <summary>
    /// Only stage 6 uses this animator, playing the DownStay and FireDeathLoop states by hashed
    /// name.
    /// </summary>
    public Animator playerAnimComponent;

    // エネミーの参照.
    public GameObject[] enemy;

    // ステージギミックの参照.
    public GameObject[] stageGimick;

    //背景画像.
    public Sprite[] bgImage;
    //ステージ画像.
    public Sprite[] stageImage;

    // チュートリアル用.
    private bool startFlg = false;
    /// <summary>
    /// Timer value at the last forced player move; each stage's move interval is measured from it.
    /// </summary>
    private float lastSlimeMovedTime = 0; // スライムが移動した時間.
    /// <summary>
    /// Timer value at the last timed spawn in stages 3, 4, 6 and 7. Starting at 0, the first timed
    /// spawn waits the full interval, except in stage 6, where Start sets the timer to 9999.
    /// </summary>
    private float lastEnemySpawned = 0;   // 敵が出現した時間.
    /// <summary>
    /// Second spawn clock, used only by stage 7 for the witch and archer that alternate every 90
    /// units.
    /// </summary>
    private float lastEnemySpawned2 = 0;  // 敵が出現した時間2.
    /// <summary>
    /// Toggles between 0 and 1 to alternate two spawn choices in stages 4 and 7. Start raises it to
    /// 1 in both stages, so the first timed spawn takes the second choice.
    /// </summary>
    private int lastSpawnedEnemy = 0;     // 敵が最後に出現した列.

    // ギミック説明用.
    public RectTransform tutorialText1Rect;        // 説明の背景.
    public Text          tutorialText1Text;        // 名前と説明テキスト.
    public RectTransform tutorialText1TextRect;    // 名前と説明テキストの親.
    public RectTransform tutorialText2Rect;        // 説明の背景.
    public Text          tutorialText2Text;        // 名前と説明テキスト.
    public RectTransform tutorialText2TextRect;    // 名前と説明テキストの親.
    /// <summary>
    /// Second player figure, activated and placed at (5,3) only in stage 6; Start deactivates it on
    /// every other stage.
    /// </summary>
    public A_Player_Tutorial fakePlayer;           // 疑似プレイヤー.

    // チュートリアル用の手順カウンタ.
    private int counter = 0;

    // Use this for initialization
    void Start()
    {
        // スコア, 撃破数を初期化.
        SystemManagerSingleton.score = 0;
        // The score and kill count are zeroed first, so the tutorial's tally starts from 0.
        SystemManagerSingleton.EnemyNum = 0;

        // 各モードから読み取ったステージID, No. ゲームモードを格納.
        selectStageId = SystemManagerSingleton.stageId;
        selectStageNo = SystemManagerSingleton.stageNo;
        selectMode = SystemManagerSingleton.gameMode;

        // プレイヤーにギミックのリストを持たせる.
        playerComponent.SetGimickList(gimicks);
        // The player receives the gimmick and bomb lists before the stage switch below adds any
        // gimmicks to them.
        playerComponent.SetBombList(bombList);

        // ステージに応じた背景.
        bgImageComponent.sprite = bgImage[selectStageNo];
        // bgImage and stageImage are indexed directly by stage number, so each array needs at
        // least stageNo + 1 sprites.
        stageImageComponent.sprite = stageImage[selectStageNo];

        // 背景を1番下に移動.
        bgRectComponent.SetAsFirstSibling();

        // 裏技フラグを初期化.
        SystemManagerSingleton.getOveFlg = false;
        // This is the singleton's ivyFlg, separate from playerComponent.ivyFlg, which stage 2 sets
        // below.
        SystemManagerSingleton.ivyFlg = false;

        // ポーズ.
        SystemManagerSingleton.pauseFlg = true;
        // With pauseFlg forced true, FixedUpdate sends every step to UpdatePause, where the
        // scripted demo runs; the timer restarts from 0 here.
        timer = 0.0f;
        // gameStatus is set only here and is read only through GetGameStatus.
        gameStatus = GAMESTATUS.START;

        // ゲームスタートフラグをたてる.
        startFlg = true;

        // 疑似プレイヤーを非アクティブにする.
        fakePlayer.gameObject.SetActive(false);

        // Each case places its gimmicks, positions and sizes the two caption boxes and sets their
        // text, and some cases also spawn opening enemies or move the player. A stage number
        // outside 0 to 7 matches no case and gets none of this setup.
        switch (SystemManagerSingleton.stageNo) {
            // Stage 0: one slip tile at (2,5). Its knight comes later from the empty-list respawn
            // in UpdatePause, entering row 2 and moving LEFT.
            case 0:
                // スライムマスに訓練用の敵、プレイすマスにプレイヤーを配置。
                StageGimickInstantiate(stageGimick[0], new Vector2(2, 5), DIR.NONE, GIMICKTYPE.SLIP);
                // ギミックの説明文 (1個目)
                tutorialText1Rect.anchoredPosition3D     = new Vector3(170, 120, 0);
                tutorialText1Rect.sizeDelta              = new Vector2(280, 150);
                tutorialText1Text.text                   = "【スライム床】\n乗ると滑って\nとまれないぞ！";
                tutorialText1TextRect.anchoredPosition3D = new Vector3(0, 0, 0);
                tutorialText1TextRect.sizeDelta          = new Vector2(260, 150);
                // ギミックの説明文 (2個目)
                tutorialText2Rect.anchoredPosition3D     = new Vector3(-200, -120, 0);
                tutorialText2Rect.sizeDelta              = new Vector2(390, 90);
                tutorialText2Text.text                   = "【騎士】\n目の前6マスを攻撃！";
                tutorialText2TextRect.sizeDelta          = new Vector2(370, 90);
                break;
            // Stage 1: a 3 by 3 block of sand covering columns 1 to 3 and rows 4 to 6. The witch
            // comes from the empty-list respawn.
            case 1:
                // 流砂を配置
                StageGimickInstantiate(stageGimick[1], new Vector2(1, 4), DIR.NONE, GIMICKTYPE.SAND);
                StageGimickInstantiate(stageGimick[1], new Vector2(1, 5), DIR.NONE, GIMICKTYPE.SAND);
                StageGimickInstantiate(stageGimick[1], new Vector2(1, 6), DIR.NONE, GIMICKTYPE.SAND);
                StageGimickInstantiate(stageGimick[1], new Vector2(2, 4), DIR.NONE, GIMICKTYPE.SAND);
                StageGimickInstantiate(stageGimick[1], new Vector2(2, 5), DIR.NONE, GIMICKTYPE.SAND);
                StageGimickInstantiate(stageGimick[1], new Vector2(2, 6), DIR.NONE, GIMICKTYPE.SAND);
                StageGimickInstantiate(stageGimick[1], new Vector2(3, 4), DIR.NONE, GIMICKTYPE.SAND);
                StageGimickInstantiate(stageGimick[1], new Vector2(3, 5), DIR.NONE, GIMICKTYPE.SAND);
                StageGimickInstantiate(stageGimick[1], new Vector2(3, 6), DIR.NONE, GIMICKTYPE.SAND);
                // ギミックの説明文 (1個目)
                tutorialText1Rect.anchoredPosition3D     = new Vector3(220, 120, 0);
                tutorialText1Rect.sizeDelta              = new Vector2(390, 150);
                tutorialText1Text.text                   = "【流砂】\n止まっていると沈んで\nゲームオーバー！";
                tutorialText1TextRect.sizeDelta          = new Vector2(370, 150);
                // ギミックの説明文 (2個目)
                tutorialText2Rect.anchoredPosition3D     = new Vector3(-20, -200, 0);
                tutorialText2Rect.sizeDelta              = new Vector2(620, 90);
                tutorialText2Text.text                   = "【魔法使い】\n前方にゆっくり進む火の玉を発射！";
                tutorialText2TextRect.sizeDelta          = new Vector2(600, 90);
                break;
            // Stage 2: one ivy tile at (2,5), the cell that UpdatePause keeps returning the player
            // to.
            case 2:
                // ツタを配置
                StageGimickInstantiate(stageGimick[2], new Vector2(2, 5), DIR.NONE, GIMICKTYPE.IVY);
                // ギミックの説明文 (1個目)
                tutorialText1Rect.anchoredPosition3D     = new Vector3(210, 140, 0);
                tutorialText1Rect.sizeDelta              = new Vector2(380, 150);
                tutorialText1Text.text                   = "【ツタ】\n3回タップしないと\n抜け出せないぞ！";
                tutorialText1TextRect.sizeDelta          = new Vector2(360, 150);
                // ギミックの説明文 (2個目)
                tutorialText2Rect.anchoredPosition3D     = new Vector3(-100, -200, 0);
                tutorialText2Rect.sizeDelta              = new Vector2(440, 90);
                tutorialText2Text.text                   = "【弓使い】\n一瞬で前方6マスを貫く！";
                tutorialText2TextRect.sizeDelta          = new Vector2(420, 90);

                // Starting with the player's ivyFlg set sends UpdatePause to its return-to-(2,5)
                // branch rather than the input branch for as long as that flag stays true.
                playerComponent.ivyFlg = true;
                break;
            // Stage 3: an arrow panel at (5,2) facing LEFT, and a clown that enters column 5 at
            // once moving DOWN toward that panel. More clowns follow every 120 units.
            case 3:
                // 矢印を配置
                StageGimickInstantiate(stageGimick[3], new Vector2(5, 2), DIR.LEFT, GIMICKTYPE.MOVEPANEL);
                // ギミックの説明文 (1個目)
                tutorialText1Rect.anchoredPosition3D     = new Vector3(272, 140, 0);
                tutorialText1Rect.sizeDelta              = new Vector2(286, 150);
                tutorialText1Text.text                   = "【ピエロ】\nステージの中をまっすぐ進む！";
                tutorialText1TextRect.sizeDelta          = new Vector2(260, 150);
                // ギミックの説明文 (2個目)
                tutorialText2Rect.anchoredPosition3D     = new Vector3(-95, -200, 0);
                tutorialText2Rect.sizeDelta              = new Vector2(520, 90);
                tutorialText2Text.text                   = "【矢印マス】\nピエロの進む方向を変えるぞ！";
                tutorialText2TextRect.sizeDelta          = new Vector2(500, 90);

                // ピエロを発射
                EnemyInstantiate(enemy[3], 5, DIR.DOWN, ACTORTYPE.CLOWN);
                break;
            // Stage 4: poles at (2,3) and (5,3). The first paladin enters row 5 moving RIGHT, and
            // lastSpawnedEnemy becomes 1, so the first timed paladin uses row 2 moving LEFT.
            case 4:
                // 柱を配置
                StageGimickInstantiate(stageGimick[4], new Vector2(2, 3), DIR.NONE, GIMICKTYPE.POLE);
                StageGimickInstantiate(stageGimick[4], new Vector2(5, 3), DIR.NONE, GIMICKTYPE.POLE);
                // ギミックの説明文 (1個目)
                tutorialText1Rect.anchoredPosition3D     = new Vector3(-170, -130, 0);
                tutorialText1Rect.sizeDelta              = new Vector2(310, 90);
                tutorialText1Text.text                   = "【柱】\n敵の攻撃を遮る！";
                // Only stage 4 changes the first caption's alignment; other stages keep whatever
                // alignment the Text already has.
                tutorialText1Text.alignment              = TextAnchor.MiddleLeft;
                tutorialText1TextRect.sizeDelta          = new Vector2(290, 90);
                // ギミックの説明文 (2個目)
                tutorialText2Rect.anchoredPosition3D     = new Vector3(270, 140, 0);
                tutorialText2Rect.sizeDelta              = new Vector2(289, 150);
                tutorialText2Text.text                   = "【聖騎士】\n一瞬で両手から\nクロス攻撃！";
                tutorialText2TextRect.sizeDelta          = new Vector2(256, 150);
                // 聖騎士を発射
                EnemyInstantiate(enemy[4], 5, DIR.RIGHT, ACTORTYPE.PALADIN);
                lastSpawnedEnemy++;
                break;
            // Stage 5: a plant at (4,2), with the player forced to (5,2), one column to its right.
            // The ninja comes from the empty-list respawn at (3,3).
            case 5:
                // 薬草を配置
                StageGimickInstantiate(stageGimick[5], new Vector2(4, 2), DIR.NONE, GIMICKTYPE.PLANT);

                // プレイヤー配置
                playerComponent.ForceLocate(new Vector2(5, 2));
                // ギミックの説明文 (1個目)
                tutorialText1Rect.anchoredPosition3D     = new Vector3(40, -240, 0);
                tutorialText1Rect.sizeDelta              = new Vector2(680, 115);
                tutorialText1Text.text                   = "【薬草】\nカウントが0になる前に薬草を取ろう！";
                tutorialText1TextRect.sizeDelta          = new Vector2(660, 115);
                // ギミックの説明文 (2個目)
                tutorialText2Rect.anchoredPosition3D     = new Vector3(220, 130, 0);
                tutorialText2Rect.sizeDelta              = new Vector2(620, 150);
                tutorialText2Text.text                   = "【忍者】\nマスの中に現れて手裏剣攻撃！\n忍者自身には当たり判定はないぞ。";
                tutorialText2TextRect.sizeDelta          = new Vector2(600, 150);
                break;
            // Stage 6: lava at (3,5), next to the player's start at (3,6).
            case 6:
                // 溶岩を配置
                StageGimickInstantiate(stageGimick[6], new Vector2(3, 5), DIR.NONE, GIMICKTYPE.LAVA);

                // 疑似プレイヤーをアクティブにする.
                fakePlayer.gameObject.SetActive(true);
                fakePlayer.ForceLocate(new Vector2(5, 3));
                // プレイヤー配置
                playerComponent.ForceLocate(new Vector2(3, 6));
                // ギミックの説明文 (1個目)
                tutorialText1Rect.anchoredPosition3D     = new Vector3(30, -200, 0);
                tutorialText1Rect.sizeDelta              = new Vector2(760, 90);
                tutorialText1Text.text                   = "【ボマー】\nスライムと同じ列で止まる爆弾を投げる攻撃！";
                tutorialText1TextRect.sizeDelta          = new Vector2(760, 90);
                // ギミックの説明文 (2個目)
                tutorialText2Rect.anchoredPosition3D     = new Vector3(200, 130, 0);
                tutorialText2Rect.sizeDelta              = new Vector2(450, 90);
                tutorialText2Text.text                   = "【溶岩】\n落ちるとゲームオーバー！";
                tutorialText2TextRect.sizeDelta          = new Vector2(430, 90);

                // counter = 1 and timer = 9999 make the first UpdatePause pass its 80-unit check
                // at once and begin with the bomb step. The same large timer also passes the
                // bomber's 200-unit check, so the first bomber spawns immediately.
                counter = 1;
                timer = 9999;
                break;
            // Stage 7: an orb at (3,4), which lies on the player's four-cell loop. A sage enters
            // column 5 moving DOWN and a witch enters row 3 moving LEFT.
            case 7:
                // オーブを配置.
                StageGimickInstantiate(stageGimick[7], new Vector2(3, 4), DIR.NONE, GIMICKTYPE.OVE);
                // ギミックの説明文 (1個目)
                tutorialText1Rect.anchoredPosition3D     = new Vector3(260, 120, 0);
                tutorialText1Rect.sizeDelta              = new Vector2(320, 150);
                tutorialText1Text.text                   = "【賢者】\nスライムを狙って範囲攻撃！";
                tutorialText1TextRect.sizeDelta          = new Vector2(300, 150);
                // ギミックの説明文 (2個目)
                tutorialText2Rect.anchoredPosition3D     = new Vector3(-130, -100, 0);
                tutorialText2Rect.sizeDelta              = new Vector2(380, 150);
                tutorialText2Text.text                   = "【オーブ】\n敵の攻撃範囲が\n見えるようになるぞ！";
                tutorialText2TextRect.sizeDelta          = new Vector2(360, 150);

                EnemyInstantiate(enemy[7], 5, DIR.DOWN, ACTORTYPE.SAGE);
                EnemyInstantiate(enemy[1], 3, DIR.LEFT, ACTORTYPE.WITCH);
                // Set to 1 so the first 90-unit spawn is the archer in row 1; after that, witches
                // and archers alternate.
                lastSpawnedEnemy++;
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Runs on the fixed step, so Time.deltaTime read inside UpdatePause is the fixed timestep.
    /// </summary>
    private void FixedUpdate()
    {
        // スタートフラグが立っていなければ何もしない.
        if (!startFlg) {
            return;
        }

        // UpdateNormal runs only when pauseFlg is false and isTutorial is true. Start sets
        // pauseFlg true, so the scripted steps live in UpdatePause.
        if (!SystemManagerSingleton.pauseFlg && SystemManagerSingleton.isTutorial) {
            UpdateNormal();
        }
        else {
           UpdatePause();
        }
    }

    // ゲーム中のUpd.
    void UpdateNormal()
    {

    }

    // ポーズ中のUpd.
    void UpdatePause()
    {
        // ステージ周りの処理
        NormalStageCycle();

        // プレイヤー, 衝突判定にタイマーを渡す
        playerComponent.SetTimer(timer);
        // The timer is handed out before it is advanced further down, so the player, attack
        // manager and enemies all get the same value for this step.
        attackManager.SetTimer(timer);

        // 敵が1体でも出現していれば.
        if (enemys.Count > 0) {
            // 敵達に現在時間を渡す
            foreach (Actor actor in enemys) {
                // Enemies receive the timer only while the list is non-empty; an empty list
                // instead triggers the respawn below.
                actor.SetTimer(timer);
            }
        }
        else {
            // ステージに応じた敵を生成
            switch (SystemManagerSingleton.stageNo)
            {
                // Stages 0, 1, 2 and 5 keep one enemy alive: a new one spawns on the first step
                // after the previous one is removed as DEAD. Other stages spawn only on the timers
                // below.
                case 0:
                    EnemyInstantiate(enemy[0], 2, DIR.LEFT, ACTORTYPE.KNIGHT);
                    break;
                case 1:
                    EnemyInstantiate(enemy[1], 2, DIR.LEFT, ACTORTYPE.WITCH);
                    break;
                case 2:
                    EnemyInstantiate(enemy[2], 2, DIR.LEFT, ACTORTYPE.ARCHER);
                    break;
                case 5:
                    // The ninja spawns inside the grid at (3,3), because EnemyInstantiate uses
                    // (uv, uv) for NINJA.
                    EnemyInstantiate(enemy[5], 3, DIR.DOWN, ACTORTYPE.NINJA);
                    break;
                default:
                    break;
            }
        }
        if (SystemManagerSingleton.stageNo == 3) {
            // A clown every 120 units, about 4 seconds at 30 units per second.
            if (timer - lastEnemySpawned > 120) {
                EnemyInstantiate(enemy[3], 5, DIR.DOWN, ACTORTYPE.CLOWN);
                lastEnemySpawned = timer;
            }
        }
        else if (SystemManagerSingleton.stageNo == 4) {
            // Every 90 units, about 3 seconds, a paladin enters either row 5 moving RIGHT or row 2
            // moving LEFT, taking the two in turn.
            if (timer - lastEnemySpawned > 90) {
                switch (lastSpawnedEnemy) {
                    case 0:
                        EnemyInstantiate(enemy[4], 5, DIR.RIGHT, ACTORTYPE.PALADIN);
                        lastSpawnedEnemy++;
                        break;
                    case 1:
                        EnemyInstantiate(enemy[4], 2, DIR.LEFT, ACTORTYPE.PALADIN);
                        lastSpawnedEnemy--;
                        break;
                    default:
                        break;
                }
                // Reset after the switch, so the 90-unit wait restarts even when lastSpawnedEnemy
                // matches neither case.
                lastEnemySpawned = timer;
            }
        }
        else if (SystemManagerSingleton.stageNo == 6) {
            // A bomber every 200 units, about 6.7 seconds; the first comes at once because Start
            // set the timer to 9999.
            if (timer - lastEnemySpawned > 200) {
                EnemyInstantiate(enemy[6], 2, DIR.LEFT, ACTORTYPE.BOMBER);
                lastEnemySpawned = timer;
            }
        }
        else if (SystemManagerSingleton.stageNo == 7) {
            // Two clocks run independently: a sage every 180 units (6 seconds) and, every 90
            // units, a witch in row 3 or an archer in row 1 in turn.
            if (timer - lastEnemySpawned > 180) {
                EnemyInstantiate(enemy[7], 5, DIR.DOWN, ACTORTYPE.SAGE);
                lastEnemySpawned = timer;
            }

            if (timer - lastEnemySpawned2 > 90) {
                switch (lastSpawnedEnemy) {
                    case 0:
                        EnemyInstantiate(enemy[1], 3, DIR.LEFT, ACTORTYPE.WITCH);
                        lastSpawnedEnemy++;
                        break;
                    case 1:
                        EnemyInstantiate(enemy[2], 1, DIR.LEFT, ACTORTYPE.ARCHER);
                        lastSpawnedEnemy--;
                        break;
                    default:
                        break;
                }
                lastEnemySpawned2 = timer;
            }
        }

        // タイマーカウントアップ
        timer += Time.deltaTime * 30.0f;

        // ステージに応じたチュートリアルサイクル
        switch (SystemManagerSingleton.stageNo) {
            // The timer has just advanced by deltaTime times 30; at 50 fixed steps per second, for
            // example, each step adds 0.6 and one second adds 30. The move checks below read this
            // advanced value.
            case 0:
                // 右・左移動
                ForestSlime();
                break;
            case 1:
                // 長距離右・左移動
                DesertSlime();
                break;
            case 2:
                // ツタ
                if (!playerComponent.ivyFlg) {
                    // Input is read only while ivyFlg is false and the player stands on the ivy
                    // cell (2,5). PlayerInput results 4 (tap) and -1 (none) match no case and
                    // cause no move.
                    if (playerComponent.GetNowUvPos() == new Vector2(2, 5)) {
                        switch (PlayerInput()) {
                            case 0:
                                // 上移動
                                playerComponent.ForceUp();
                                // Recording the move time starts the 30-unit wait before the
                                // return branch can pull the player back.
                                lastSlimeMovedTime = timer;
                                break;
                            case 1:
                                // 下移動
                                playerComponent.ForceDown();
                                lastSlimeMovedTime = timer;
                                break;
                            case 2:
                                // 左移動
                                playerComponent.ForceLeft();
                                lastSlimeMovedTime = timer;
                                break;
                            case 3:
                                // 右移動
                                playerComponent.ForceRight();
                                lastSlimeMovedTime = timer;
                                break;
                        }
                    }
                }
                else {
                    // With ivyFlg set, once 30 units have passed since the last input move, the
                    // player is stepped back to (2,5) from whichever of its four neighbours it is
                    // on. lastSlimeMovedTime is not updated here, and on any other cell nothing
                    // happens.
                    if (timer - lastSlimeMovedTime > 30) {
                        if (playerComponent.GetNowUvPos() == new Vector2(2, 6)) {
                            playerComponent.ForceDown();
                        }
                        else if (playerComponent.GetNowUvPos() == new Vector2(2, 4)) {
                            playerComponent.ForceUp();
                        }
                        else if (playerComponent.GetNowUvPos() == new Vector2(1, 5)) {
                            playerComponent.ForceRight();
                        }
                        else if (playerComponent.GetNowUvPos() == new Vector2(3, 5)) {
                            playerComponent.ForceLeft();
                        }
                    }
                }

                break;
            case 5:

                // Standing on the plant's column x=4, the player steps right after 40 units;
                // anywhere else it steps left only after 100 units. From (5,2), that gives a step
                // left onto the plant about 3.3 seconds in, then a step back right about 1.3
                // seconds later.
                if (timer - lastSlimeMovedTime > 40) {
                    if (playerComponent.GetNowUvPos().x == 4) {
                        playerComponent.ForceRight();
                        lastSlimeMovedTime = timer;
                    }
                    else {
                        if (timer - lastSlimeMovedTime > 100) {
                            playerComponent.ForceLeft();
                            lastSlimeMovedTime = timer;
                        }
                    }
                }
                break;
            case 6:
                // A four-step script runs every 80 units, in the order counter 1, 2, 3, 0, because
                // Start sets counter to 1.
                if (timer - lastSlimeMovedTime > 80) {
                    switch (counter) {
                        case 0:
                            // 下.
                            playerComponent.ForceDown();
                            break;
                        case 1:
                            // 爆弾の横に移動
                            // 爆弾はここで出す
                            playerComponent.ForceLocate(new Vector2(1, 5));
                            CreateBomb(new Vector2(2, 5));
                            playerAnimComponent.Play(Animator.StringToHash("DownStay"));
                            // 説明文を変える
                            tutorialText2Text.text = "【溶岩】\n爆弾を押して落とそう！";
                            break;
                        case 2:
                            // 右.
                            playerComponent.ForceRight();
                            break;
                        case 3:
                            // 初期位置に戻す.
                            playerComponent.ForceLocate(new Vector2(3, 6));
                            tutorialText2Text.text = "【溶岩】\n落ちるとゲームオーバー！";
                            playerAnimComponent.Play(Animator.StringToHash("DownStay"));
                            // Set to -1 so the shared increment below brings it to 0, restarting
                            // the script with the step that moves the player down.
                            counter = -1;
                            break;
                        default:
                            break;
                    }
                    // Incremented after every step, including an unmatched counter that falls to
                    // default.
                    counter++;
                    lastSlimeMovedTime = timer;
                }
                // Checked on every fixed step, not only on the 80-unit tick: while the player is
                // on the lava cell (3,5), FireDeathLoop is requested again each step.
                if (playerComponent.GetNowUvPos() == new Vector2(3, 5)) {
                    playerAnimComponent.Play(Animator.StringToHash("FireDeathLoop"));
                }
                break;
            case 7:
                // ルートチュートリアル.
                if (timer - lastSlimeMovedTime > 80) {
                    if (playerComponent.GetNowUvPos().x == 3 && playerComponent.GetNowUvPos().y == 5) {
                        playerComponent.ForceLeft();
                    }
                    else if (playerComponent.GetNowUvPos().x == 3 && playerComponent.GetNowUvPos().y == 4) {
                        playerComponent.ForceUp();
                    }
                    else if (playerComponent.GetNowUvPos().x == 2 && playerComponent.GetNowUvPos().y == 4) {
                        playerComponent.ForceRight();
                    }
                    else if (playerComponent.GetNowUvPos().x == 2 && playerComponent.GetNowUvPos().y == 5) {
                        playerComponent.ForceDown();
                    }
                    // Reset even when the player is off the loop, in which case no move is made
                    // and the player stays where it is.
                    lastSlimeMovedTime = timer;
                }
                break;
            default:
                break;
        }
    }

    // 削除時に呼ばれる処理.
    void OnDestroy()
    {
        // 敵達をデストロイ
        if (enemys.Count > 0) {
            // Each remaining enemy's GameObject is destroyed before the list is cleared; bombs and
            // gimmicks are not handled here.
            foreach (Actor actor in enemys) {
                Destroy(actor.gameObject);
            }
            enemys.Clear();
        }
    }

    // ステージ周りの処理を行う.
    void NormalStageCycle()
    {
        // 攻撃エフェクトを出す.
        AttackEffectInstantiate();
        // ボマーの爆弾を出す.
        BomberCreateBomb(enemy[8]);

        // Iterating backward lets RemoveAt drop the current entry without skipping the one after
        // it.
        for (int i = enemys.Count - 1; i >= 0; i--) {
            // DEADが出たらデストロイ.
            if (enemys[i].GetNormalStatus() == NORMALSTATUS.DEAD) {
                Destroy(enemys[i].gameObject);
                enemys.RemoveAt(i);
                continue;
            }

            // EXITWORKでカウント
            if (enemys[i].GetMoveStatus() == MOVESTATUS.EXITWORK && enemys[i].GetCountFlg()) {
                // CountFlg makes each enemy count once: the first step on which it reports
                // EXITWORK raises spawnAndDeleteCount.y and clears the flag.
                spawnAndDeleteCount.y++;
                enemys[i].SetCountFlg(false);
            }
        }

        // 爆弾達をDeadで削除する
        for (int i = bombList.Count - 1; i >= 0; i--) {
            // Dead bombs from BomberCreateBomb and CreateBomb are destroyed and removed the same
            // way.
            if (bombList[i].GetNormalStatus() == NORMALSTATUS.DEAD) {
                Destroy(bombList[i].gameObject);
                bombList.RemoveAt(i);
                continue;
            }
        }
    }

    // 自動で当たらない敵用.
    int RespawnPointHormingUv(DIR dir, int uv)
    {
        // プレイヤーの番地と向きを比較して.
        switch (dir)
        {
            // Returns the player's destination column for vertical movers and its row for
            // horizontal ones; any other direction returns uv unchanged. For example, a
            // destination of (4,2) with DIR.LEFT returns 2.
            case DIR.UP:
            case DIR.DOWN:
                // 上下から来る: 横.
                uv = (int)playerComponent.GetDestUvPos().x;
                break;
            case DIR.LEFT:
            case DIR.RIGHT:
                // 左右から来る: 縦.
                uv = (int)playerComponent.GetDestUvPos().y;
                break;
            default:
                break;
        }
        return uv;
    }

    // 敵生成処理.
    void EnemyInstantiate(GameObject enemy, int uv, DIR dir, ACTORTYPE type)
    {
        // The new Actor is added first, and every later line configures the last list entry. The
        // prefab must carry an Actor component for these calls to work.
        enemys.Add(Instantiate(enemy).GetComponent<Actor>());
        enemys[enemys.Count - 1].transform.SetParent(stageRectComponent);
        // Both the Transform parent and the actor's own parent reference point at the stage rect,
        // and its pixel size goes to SetParentSize.
        enemys[enemys.Count - 1].SetParent(stageRectComponent);
        enemys[enemys.Count - 1].SetParentSize(new Vector2(stageRectComponent.rect.width, stageRectComponent.rect.height));
        enemys[enemys.Count - 1].SetDir(dir);
        if (type != ACTORTYPE.NINJA) {
            // Non-ninja enemies start one step outside the grid on the side they come from, with
            // uv as the column for UP and DOWN or the row for LEFT and RIGHT. For example, uv 2
            // with DIR.LEFT starts at (7,2) and uv 5 with DIR.DOWN at (5,7). DIR.NONE sets no
            // position.
            if (dir == DIR.UP) {
                enemys[enemys.Count - 1].SetNowUvPos(new Vector2(uv, -1));
            }
            else if (dir == DIR.DOWN) {
                enemys[enemys.Count - 1].SetNowUvPos(new Vector2(uv, 7));
            }
            else if (dir == DIR.LEFT) {
                enemys[enemys.Count - 1].SetNowUvPos(new Vector2(7, uv));
            }
            else if (dir == DIR.RIGHT) {
                enemys[enemys.Count - 1].SetNowUvPos(new Vector2(-1, uv));
            }
        }
        else {
            // Ninjas appear inside the grid at (uv, uv), so a single uv gives a diagonal cell such
            // as (3,3).
            enemys[enemys.Count - 1].SetNowUvPos(new Vector2(uv, uv));
        }
        enemys[enemys.Count - 1].SetPlayerComponent(playerComponent);
        enemys[enemys.Count - 1].SetGimickList(gimicks);
        // SetSiblingIndex(uv) then ties the enemy's draw order among the stage rect's children to
        // its spawn row or column; uv 5, for example, puts it at child index 5.
        enemys[enemys.Count - 1].SetActorType(type);

        // プレイヤーより後ろに持ってく.
        enemys[enemys.Count - 1].transform.SetSiblingIndex(uv);

    }

    // ステージギミック生成.
    void StageGimickInstantiate(GameObject gimick, Vector2 uv, DIR dir, GIMICKTYPE type)
    {
        // Each gimmick is made the last sibling of the stage rect, so it draws over earlier
        // children, and later gimmicks draw over earlier ones.
        gimicks.Add(Instantiate(gimick).GetComponent<GimickBase>());
        gimicks[gimicks.Count - 1].transform.SetParent(stageRectComponent);
        gimicks[gimicks.Count - 1].SetParent(stageRectComponent);
        gimicks[gimicks.Count - 1].SetNowUVPos(uv);
        gimicks[gimicks.Count - 1].SetDir(dir);
        gimicks[gimicks.Count - 1].SetType(type);
        gimicks[gimicks.Count - 1].transform.SetAsLastSibling();
        gimicks[gimicks.Count - 1].SetAttackManager(attackManager);
    }

    // エフェクトを出す.
    void AttackEffectInstantiate()
    {
        if (enemys.Count > 0) {
            foreach (Actor actor in enemys) {
                // フラグが立っているものだけ
                if (actor.GetEffectFlg() && actor.GetActorType() != ACTORTYPE.BOMBER) {
                    // Bombers are skipped above so that their flag survives for BomberCreateBomb.
                    // Ninjas pass their full cell; the others pass one coordinate, the column for
                    // UP and DOWN or the row for LEFT and RIGHT.
                    if (actor.GetActorType() == ACTORTYPE.NINJA) {
                        attackManager.InstantiateAP(actor.GetActorType(), actor.GetDir(), actor.GetNowUvPos(), actor.GetWaitDuration(), actor.GetFlashDuration(), gimicks);
                        actor.SetEffectFlg(false);
                    }
                    else {
                        // Clearing the flag after InstantiateAP gives one attack pattern per
                        // raised flag. With DIR.NONE nothing is spawned and the flag stays raised.
                        switch (actor.GetDir()) {
                            case DIR.UP:
                                attackManager.InstantiateAP(actor.GetActorType(), actor.GetDir(), (int)actor.GetNowUvPos().x, actor.GetWaitDuration(), actor.GetFlashDuration(), gimicks);
                                actor.SetEffectFlg(false);
                                break;
                            case DIR.DOWN:
                                attackManager.InstantiateAP(actor.GetActorType(), actor.GetDir(), (int)actor.GetNowUvPos().x, actor.GetWaitDuration(), actor.GetFlashDuration(), gimicks);
                                actor.SetEffectFlg(false);
                                break;
                            case DIR.LEFT:
                                attackManager.InstantiateAP(actor.GetActorType(), actor.GetDir(), (int)actor.GetNowUvPos().y, actor.GetWaitDuration(), actor.GetFlashDuration(), gimicks);
                                actor.SetEffectFlg(false);
                                break;
                            case DIR.RIGHT:
                                attackManager.InstantiateAP(actor.GetActorType(), actor.GetDir(), (int)actor.GetNowUvPos().y, actor.GetWaitDuration(), actor.GetFlashDuration(), gimicks);
                                actor.SetEffectFlg(false);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }
    }

    // ゲームステータスを外部にゲット.
    public GAMESTATUS GetGameStatus()
    {
        return gameStatus;
    }

    // タイマーをゲット.
    public float GetTimer()
    {
        // Current tutorial clock, at 30 units per second of fixed-step time.
        return timer;
    }

    // 少し遅れてSEを鳴らす.
    IEnumerator DelaySE()
    {
        // A coroutine, so it runs only when started with StartCoroutine; one second later it asks
        // the SoundPlayer singleton to play sound effect 22.
        yield return new WaitForSeconds(1.0f);
        SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE(22);
    }

    // Bomberが爆弾を投げるコード.
    void BomberCreateBomb(GameObject enemy)
    {
        // A bomb is thrown when a bomber has its effect flag raised and is in ATTACKSTATUS.ATTACK.
        // The flag is cleared at the end, so each raised flag throws one bomb.
        foreach (Actor actor in enemys) {
            // ボマーで，攻撃開始の時に.
            if (actor.GetActorType() == ACTORTYPE.BOMBER && actor.GetEffectFlg() && actor.GetAttackStatus() == ATTACKSTATUS.ATTACK) {
                bombList.Add(Instantiate(enemy).GetComponent<Actor>());
                bombList[bombList.Count - 1].transform.SetParent(stageRectComponent);
                bombList[bombList.Count - 1].SetParent(stageRectComponent);
                bombList[bombList.Count - 1].SetParentSize(new Vector2(stageRectComponent.rect.width, stageRectComponent.rect.height));
                bombList[bombList.Count - 1].SetDir(actor.GetDir());
                // The bomb starts on the grid edge the bomber faces from, keeping the bomber's
                // column or row. Unlike enemies, UP and RIGHT start at 0 rather than -1; for
                // example, the stage 6 bomber at (7,2) facing LEFT throws from (7,2).
                if (actor.GetDir() == DIR.UP) {
                    bombList[bombList.Count - 1].SetNowUvPos(new Vector2(actor.GetNowUvPos().x, 0));
                }
                else if (actor.GetDir() == DIR.DOWN) {
                    bombList[bombList.Count - 1].SetNowUvPos(new Vector2(actor.GetNowUvPos().x, 7));
                }
                else if (actor.GetDir() == DIR.LEFT) {
                    bombList[bombList.Count - 1].SetNowUvPos(new Vector2(7, actor.GetNowUvPos().y));
                }
                else if (actor.GetDir() == DIR.RIGHT) {
                    bombList[bombList.Count - 1].SetNowUvPos(new Vector2(0, actor.GetNowUvPos().y));
                }
                bombList[bombList.Count - 1].SetPlayerComponent(playerComponent);
                bombList[bombList.Count - 1].SetGimickList(gimicks);
                bombList[bombList.Count - 1].SetActorType(ACTORTYPE.BOMB);
                bombList[bombList.Count - 1].SetAttackManager(attackManager);
                // Bombs also receive the attack manager and the bomb list, which EnemyInstantiate
                // does not give enemies. Each bomb is then inserted at the player's sibling index
                // minus one.
                bombList[bombList.Count - 1].SetBombList(bombList);

                // ストージの後ろ, プレイヤーの前に持ってく.
                bombList[bombList.Count - 1].transform.SetSiblingIndex(playerRectComponent.GetSiblingIndex() - 1);

                actor.SetEffectFlg(false);
            }
        }
    }

    // 森スライム
    public void ForestSlime() {
        // Every 30 units (1 second) the player moves two cells: right twice from column 1,
        // otherwise left twice, so from column 1 it swings between columns 1 and 3.
        if (timer - lastSlimeMovedTime > 30) {
            if (playerComponent.GetNowUvPos().x == 1) {
                playerComponent.ForceRight();
                playerComponent.ForceRight();
            }
            else {
                playerComponent.ForceLeft();
                playerComponent.ForceLeft();
            }
            lastSlimeMovedTime = timer;
        }
    }

    // 砂漠スライム
    public void DesertSlime() {
        // Every 80 units (about 2.7 seconds) the player moves one cell: right from column 1,
        // otherwise left, so from column 1 it shuttles between columns 1 and 2.
        if (timer - lastSlimeMovedTime > 80) {
            if (playerComponent.GetNowUvPos().x == 1) {
                playerComponent.ForceRight();
            }
            else {
                playerComponent.ForceLeft();
            }
            lastSlimeMovedTime = timer;
        }
    }

    // チュートリアル用の爆弾生成
    void CreateBomb(Vector2 uv) {
        // Sets up a bomb the same way BomberCreateBomb does, but places it directly at uv with
        // DIR.NONE. Stage 6 uses it to put a bomb at (2,5).
        bombList.Add(Instantiate(enemy[8]).GetComponent<Actor>());
        bombList[bombList.Count - 1].transform.SetParent(stageRectComponent);
        bombList[bombList.Count - 1].SetParent(stageRectComponent);
        bombList[bombList.Count - 1].SetParentSize(new Vector2(stageRectComponent.rect.width, stageRectComponent.rect.height));
        bombList[bombList.Count - 1].SetDir(DIR.NONE);
        bombList[bombList.Count - 1].SetNowUvPos(uv);
        bombList[bombList.Count - 1].SetPlayerComponent(playerComponent);
        bombList[bombList.Count - 1].SetGimickList(gimicks);
        bombList[bombList.Count - 1].SetActorType(ACTORTYPE.BOMB);
        bombList[bombList.Count - 1].SetAttackManager(attackManager);
        bombList[bombList.Count - 1].SetBombList(bombList);

        // ストージの後ろ, プレイヤーの前に持ってく.
        bombList[bombList.Count - 1].transform.SetSiblingIndex(playerRectComponent.GetSiblingIndex() - 1);
    }

    // プレイヤーの入力
    int PlayerInput() {
        // Returns 0 for up, 1 down, 2 left, 3 right, 4 tap and -1 for nothing. The first matching
        // check wins, so a slide always beats a tap. Arrow keys count while held, but Return
        // counts only on the step it is pressed.
        int input = -1;
        // Slide codes 0 to 3 from InputManager map straight to the same return values, and the
        // component is looked up again for each check.
        if (SystemManagerSingleton.inputManager.GetComponent<InputManager>().GetSlideDir() == 0 ||
            Input.GetKey(KeyCode.UpArrow)) {
            input = 0;
        }
        else if (SystemManagerSingleton.inputManager.GetComponent<InputManager>().GetSlideDir() == 1 ||
                Input.GetKey(KeyCode.DownArrow)) {
            input = 1;
        }
        else if (SystemManagerSingleton.inputManager.GetComponent<InputManager>().GetSlideDir() == 2 ||
                Input.GetKey(KeyCode.LeftArrow)) {
            input = 2;
        }
        else if (SystemManagerSingleton.inputManager.GetComponent<InputManager>().GetSlideDir() == 3 ||
                Input.GetKey(KeyCode.RightArrow)) {
            input = 3;
        }
        else if (SystemManagerSingleton.inputManager.GetComponent<InputManager>().IsTapped() ||
                Input.GetKeyDown(KeyCode.Return)) {
            input = 4;
        }
        return input;
    }
}
