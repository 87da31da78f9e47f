/*
 * Runs the first playable tutorial as a state machine over tutorialStatus: each frame Update reads
 * input, sequence handles the current step, and the game timer advances only while not paused.
 * Message steps show text and advance on a tap; action steps unpause the game and wait for an
 * enemy to reach a charge or exit state, creating attacks through attackManager and pausing at set
 * moments. Two knights are spawned in turn, a right swipe forces the player right, and the last
 * step shows the clear panel and saves the first clear count. Taps come through TappedArea.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class TutorialManagerC : MonoBehaviour, TapAreaInterface
{
    public GameObject canvas;
    public GameObject bg;
    public GameObject stage;
    public A_Player player;
    public Sprite bgImage;
    public Sprite stageImage;
    /// <summary>
    /// Current step, 0 to 19; after step 19 it becomes 20, which matches no case, so the clear step
    /// runs once.
    /// </summary>
    int tutorialStatus = 0;
    public GameObject msgBox;
    public GameObject colorMsg;
    public UnityEngine.UI.Text msg;
    bool tapped = false;
    /// <summary>
    /// Set when PlayerInput reports a right slide or key; read only by step 14.
    /// </summary>
    bool rightSwiped = false;
    public GameObject gameFinishedPanel;
    public GameObject enemy;
    public GameObject tutorialFinger;
    public GameObject arrow;

    public RectTransform stageRectComponent;
    public A_Player playerComponent;
    public AttackManager attackManager;
    /// <summary>
    /// Spawned enemies in spawn order; steps read index 0 for the first knight and index 1 for the
    /// second.
    /// </summary>
    List<Actor> enemys = new List<Actor>();
    List<GimickBase> gimicks = new List<GimickBase>();
    /// <summary>
    /// Shared tick count pushed to attackManager and every enemy while the game is not paused.
    /// </summary>
    float timer = 0;
    public Animator tutorialFingerAnimator;
    InputManager inputManager;
    void TapAreaInterface.TappedArea()
    {
        tapped = true;
    }
    // Use this for initialization
    void Awake()
    {
        // Player control stays paused and the enemy counter starts at 2 for the two knights of the
        // script.
        SystemManagerSingleton.playerPauseFlag = true;
        SystemManagerSingleton.isTutorial = true;
        SystemManagerSingleton.EnemyNum = 2;
    }

    void Start()
    {
        bg.GetComponent<UnityEngine.UI.Image>().sprite = bgImage;
        stage.GetComponent<UnityEngine.UI.Image>().sprite = stageImage;
        // Moving the background to the first child makes it draw behind its siblings.
        bg.transform.SetAsFirstSibling();
        // Spawns the first knight at lane 5 coming from DOWN; step 4 relies on it being enemys[0].
        EnemyInstantiate(enemy, 5, DIR.DOWN, ACTORTYPE.KNIGHT);
        inputManager = SystemManagerSingleton.inputManager.GetComponent<InputManager>();
    }

    void UpdatePause()
    {

    }
    void UpdateNormal()
    {
        attackManager.SetTimer(timer);

        if (enemys.Count > 0)
        {
            foreach (Actor enemy in enemys)
            {
                enemy.SetTimer(timer);
            }
        }
        // Advances 30 ticks per second, e.g. 2 seconds of unpaused play add 60.
        timer += Time.deltaTime * 30.0f;
    }
    void Update()
    {

        // Only the right result (3) is used here; other results are ignored.
        switch (PlayerInput())
        {
            //right
            case 3:
                rightSwiped = true;
                break;
        }
        // The sequence runs before the timer step, so a pause set by a step this frame already
        // stops the timer in the same frame.
        sequence();
        if (SystemManagerSingleton.pauseFlg == false)
        {
            UpdateNormal();
        }
        else
        {
            UpdatePause();
        }
    }

    void sequence()
    {
        switch (tutorialStatus)
        {
            case 0:
                // Steps 0 to 3 keep the game paused, show one message each and advance on a tap
                // with the decide sound.
                msgBox.SetActive(true);
                SystemManagerSingleton.pauseFlg = true;
                msg.text = ("どうやら\n騎士が追いかけてきたようです。");
                if (tapped)
                {
                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_SYSTEM_DECIDE);
                    tutorialStatus++;
                    tapped = false;
                }
                break;
            case 1:
                SystemManagerSingleton.pauseFlg = true;
                msg.text = ("現在追いかけてきている冒険者の数は\n右上で確認できます。");
                // The arrow points out the counter and stays visible until step 4 hides it.
                arrow.SetActive(true);
                if (tapped)
                {
                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_SYSTEM_DECIDE);
                    tutorialStatus++;
                    tapped = false;
                }
                break;
            case 2:
                SystemManagerSingleton.pauseFlg = true;
                msg.text = ("全ての冒険者の攻撃をよければ、\nステージクリアです。");
                if (tapped)
                {
                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_SYSTEM_DECIDE);
                    tutorialStatus++;
                    tapped = false;
                }
                break;
            case 3:
                SystemManagerSingleton.pauseFlg = true;
                msg.text = ("今回は２体の冒険者の攻撃をかわせば、\nクリアになります。");
                if (tapped)
                {
                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_SYSTEM_DECIDE);
                    tutorialStatus++;
                    tapped = false;
                }
                break;
            case 4:
                // Unpauses the game with the player still held and waits for the first knight to
                // start charging; then an attack at lane 5 from DOWN is created with values 50 and
                // 20 and the gimick list.
                SystemManagerSingleton.pauseFlg = false;

                SystemManagerSingleton.playerPauseFlag = true;
                msgBox.SetActive(false);
                arrow.SetActive(false);
                if (enemys[0].GetAttackStatus() == ATTACKSTATUS.CHARGE)
                {
                    attackManager.InstantiateAP(ACTORTYPE.KNIGHT, DIR.DOWN, 5, 50, 20, gimicks);
                    tutorialStatus++;
                }
                break;
            case 5:
                // If the first knight is charging, the game pauses and step 6 shows its
                // explanation.
                if (enemys[0].GetAttackStatus() == ATTACKSTATUS.CHARGE)
                {
                    SystemManagerSingleton.pauseFlg = true;
                    tutorialStatus++;
                    tapped = false;

                }
                break;
            case 6:
                msgBox.SetActive(true);
                SystemManagerSingleton.pauseFlg = true;
                msg.text = ("騎士は現在青く光っている範囲を\nズバッと斬撃攻撃します。\n");

                // colorMsg is shown while step 6 explains the area and hidden again in step 7.
                colorMsg.SetActive(true);
                if (tapped)
                {
                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_SYSTEM_DECIDE);
                    tutorialStatus++;
                    tapped = false;
                }
                break;
            case 7:
                SystemManagerSingleton.pauseFlg = false;
                SystemManagerSingleton.playerPauseFlag = true;
                msgBox.SetActive(false);
                colorMsg.SetActive(false);
                // The game runs until the first knight reaches its exit state, then pauses with
                // colorMsg shown for step 8.
                if (enemys[0].GetMoveStatus() == MOVESTATUS.EXITWORK)
                {
                    SystemManagerSingleton.pauseFlg = true;
                    tutorialStatus++;
                    tapped = false;
                    colorMsg.SetActive(true);
                }
                break;
            case 8:
                msgBox.SetActive(true);
                SystemManagerSingleton.pauseFlg = true;
                // The counter drops to 1 here; a tap resumes the game and hides colorMsg.
                SystemManagerSingleton.EnemyNum = 1;
                msg.text = ("赤く光っている範囲が攻撃されました。\n");

                if (tapped)
                {
                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_SYSTEM_DECIDE);
                    tutorialStatus++;
                    tapped = false;
                    SystemManagerSingleton.pauseFlg = false;
                    colorMsg.SetActive(false);
                }
                break;
            case 9:
                msgBox.SetActive(true);
                // The game is left running while this message is shown.
                SystemManagerSingleton.pauseFlg = false;
                SystemManagerSingleton.EnemyNum = 1;
                msg.text = ("冒険者は攻撃すると去っていきます。");

                if (tapped)
                {
                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_SYSTEM_DECIDE);
                    tutorialStatus++;
                    tapped = false;
                    SystemManagerSingleton.pauseFlg = false;

                }
                break;
            case 10:
                msgBox.SetActive(true);
                msg.text = ("右上のカウンターが1減りました。\nクリアーまであと１体です。");
                arrow.SetActive(true);

                if (tapped)
                {
                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_SYSTEM_DECIDE);
                    tutorialStatus++;
                    tapped = false;
                    // A tap spawns the second knight at lane 4 from RIGHT; it becomes enemys[1],
                    // which steps 11 and 15 read.
                    EnemyInstantiate(enemy, 4, DIR.RIGHT, ACTORTYPE.KNIGHT);

                }
                break;
            case 11:
                msgBox.SetActive(false);
                SystemManagerSingleton.pauseFlg = false;
                SystemManagerSingleton.playerPauseFlag = true;
                arrow.SetActive(false);
                // When the second knight starts charging, its attack is created at lane 4 and the
                // game pauses.
                if (enemys[1].GetAttackStatus() == ATTACKSTATUS.CHARGE)
                {
                    attackManager.InstantiateAP(ACTORTYPE.KNIGHT, DIR.RIGHT, 4, 50, 20, gimicks);
                    SystemManagerSingleton.pauseFlg = true;
                    tutorialStatus++;
                    tapped = false;
                }
                break;
            case 12:
                msgBox.SetActive(true);
                SystemManagerSingleton.pauseFlg = true;
                SystemManagerSingleton.playerPauseFlag = true;
                msg.text = ("このままだと\n騎士の攻撃に当たってしまいます。");

                if (tapped)
                {
                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_SYSTEM_DECIDE);
                    tutorialStatus++;
                    tapped = false;
                }
                break;
            case 13:
                msgBox.SetActive(true);
                SystemManagerSingleton.pauseFlg = true;
                SystemManagerSingleton.playerPauseFlag = true;
                msg.text = ("右に移動して\n騎士の攻撃を避けましょう！");

                if (tapped)
                {
                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_SYSTEM_DECIDE);
                    tutorialStatus++;
                    tapped = false;
                }
                break;
            case 14:
                SystemManagerSingleton.pauseFlg = true;
                msgBox.SetActive(false);
                SystemManagerSingleton.playerPauseFlag = true;
                tutorialFinger.SetActive(true);
                // The finger shows a left swipe when swiping is reversed and a right swipe
                // otherwise.
                if (SystemManagerSingleton.isSwipeReverse)
                {
                    tutorialFingerAnimator.Play(Animator.StringToHash("swipeLeft"));
                }
                else
                {
                    tutorialFingerAnimator.Play(Animator.StringToHash("swipeRight"));
                }
                // Advances only on a right result from PlayerInput, then moves the player with
                // ForceRight, as normal player control is paused.
                if (rightSwiped)
                {
                    player.ForceRight();
                    tutorialStatus++;
                    tapped = false;
                }
                break;
            case 15:
                SystemManagerSingleton.pauseFlg = false;
                SystemManagerSingleton.playerPauseFlag = true;
                msgBox.SetActive(false);
                tutorialFinger.SetActive(false);
                // The game runs until the second knight exits, then pauses for the success
                // message.
                if (enemys[1].GetMoveStatus() == MOVESTATUS.EXITWORK)
                {
                    SystemManagerSingleton.pauseFlg = true;
                    tutorialStatus++;
                    tapped = false;
                }
                break;

            case 16:
                msgBox.SetActive(true);
                SystemManagerSingleton.pauseFlg = true;
                SystemManagerSingleton.playerPauseFlag = true;
                // The counter reaches 0 after both knights have left.
                SystemManagerSingleton.EnemyNum = 0;
                msg.text = ("無事避けることが出来ました。");

                if (tapped)
                {
                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_SYSTEM_DECIDE);
                    tutorialStatus++;
                    tapped = false;
                }
                break;
            case 17:
                msgBox.SetActive(true);
                SystemManagerSingleton.pauseFlg = false;
                SystemManagerSingleton.playerPauseFlag = true;
                msg.text = ("ステージを進めると、\n他の冒険者も登場します。");

                if (tapped)
                {
                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_SYSTEM_DECIDE);
                    tutorialStatus++;
                    tapped = false;
                }
                break;
            case 18:
                msgBox.SetActive(true);
                SystemManagerSingleton.pauseFlg = false;
                SystemManagerSingleton.playerPauseFlag = true;
                msg.text = ("冒険者の攻撃を見切って避けながら、\n魔王の城を目指しましょう！");

                if (tapped)
                {
                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_SYSTEM_DECIDE);
                    tutorialStatus++;
                    tapped = false;
                }
                break;
            case 19:
                // Clear step: releases both pause flags, ends tutorial mode, sets the stage-clear
                // flag, fades to the clear music and plays the clear sound.
                SystemManagerSingleton.pauseFlg = false;
                SystemManagerSingleton.playerPauseFlag = false;
                SystemManagerSingleton.stageClearFlg = true;
                SystemManagerSingleton.isTutorial = false;
                SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime((int)BGMID.bgm_GAME_CLEAR, SoundPlayer.BgmFade.Out, 0.1f, 0);
                SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_GAME_CLEAR);
                gameFinishedPanel.SetActive(true);
                msgBox.SetActive(false);
                // The clear count is raised to 1 and saved only when it is 0; a higher saved count
                // is kept.
                if (SystemManagerSingleton.clearCount == 0)
                {
                    SystemManagerSingleton.clearCount = 1;
                    Garvevik.SaveDataManager.SetInt("clearCount", SystemManagerSingleton.clearCount);
                    Garvevik.SaveDataManager.Save();
                }
                tutorialStatus++;
                break;
        }
        // Inputs are cleared after every step, so taps or swipes made during a waiting step are
        // discarded rather than carried forward.
        tapped = false;
        rightSwiped = false;
    }
    /// <summary>
    /// Maps input to a code: 0 up, 1 down, 2 left, 3 right, 4 tap, -1 none. Checks run in that
    /// order, so the first match wins; arrow keys count while held, Return only on the frame it is
    /// pressed.
    /// </summary>
    int PlayerInput()
    {
        int playerTrigger = -1;

        if (inputManager.GetSlideDir() == 0 || Input.GetKey(KeyCode.UpArrow))
        {
            playerTrigger = 0;
        }
        else if (inputManager.GetSlideDir() == 1 || Input.GetKey(KeyCode.DownArrow))
        {
            playerTrigger = 1;
        }
        else if (inputManager.GetSlideDir() == 2 || Input.GetKey(KeyCode.LeftArrow))
        {
            playerTrigger = 2;
        }
        else if (inputManager.GetSlideDir() == 3 || Input.GetKey(KeyCode.RightArrow))
        {
            playerTrigger = 3;
        }
        else if (inputManager.IsTapped() || Input.GetKeyDown(KeyCode.Return))
        {
            playerTrigger = 4;
        }
        return playerTrigger;
    }

    /// <summary>
    /// Waits 3 seconds, then unpauses and shows the finished panel.
    /// </summary>
    IEnumerator DeathRoutine()
    {
        yield return new WaitForSeconds(3);
        SystemManagerSingleton.pauseFlg = false;
        gameFinishedPanel.SetActive(true);
    }
    public int GetGameStatus()
    {
        // Always reports 0.
        return 0;
    }
    /// <summary>
    /// Creates an enemy, parents it under the stage and gives it the stage size, direction, player,
    /// gimick list and type; uv selects the lane, e.g. 5 from DOWN starts at (5, 7) and 4 from
    /// RIGHT at (-1, 4).
    /// </summary>
    void EnemyInstantiate(GameObject enemy, int uv, DIR dir, ACTORTYPE type)
    {

        enemys.Add(Instantiate(enemy).GetComponent<Actor>());
        enemys[enemys.Count - 1].transform.SetParent(stageRectComponent);
        enemys[enemys.Count - 1].SetParent(stageRectComponent);
        enemys[enemys.Count - 1].SetParentSize(new Vector2(stageRectComponent.rect.width, stageRectComponent.rect.height));
        enemys[enemys.Count - 1].SetDir(dir);
        // Non-ninja enemies start at coordinate -1 or 7 on the axis they come along, with uv on
        // the other axis; a ninja starts at (uv, uv).
        if (type != ACTORTYPE.NINJA)
        {
            if (dir == DIR.UP)
            {
                enemys[enemys.Count - 1].SetNowUvPos(new Vector2(uv, -1));
            }
            else if (dir == DIR.DOWN)
            {
                enemys[enemys.Count - 1].SetNowUvPos(new Vector2(uv, 7));
            }
            else if (dir == DIR.LEFT)
            {
                enemys[enemys.Count - 1].SetNowUvPos(new Vector2(7, uv));
            }
            else if (dir == DIR.RIGHT)
            {
                enemys[enemys.Count - 1].SetNowUvPos(new Vector2(-1, uv));
            }
        }
        else
        {
            enemys[enemys.Count - 1].SetNowUvPos(new Vector2(uv, uv));
        }
        enemys[enemys.Count - 1].SetPlayerComponent(playerComponent);
        enemys[enemys.Count - 1].SetGimickList(gimicks);
        enemys[enemys.Count - 1].SetActorType(type);
        // The sibling index uv sets its draw order among the stage's children.
        enemys[enemys.Count - 1].transform.SetSiblingIndex(uv);
    }
}
