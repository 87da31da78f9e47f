/*
 * Plays a scripted story scene: a message list is chosen by stage, and each frame sequence shows
 * the current message's speaker, text and picture and advances one message per accepted tap.
 * ChangeText blocks progress for a delay whenever the picture changes, and loadBGMAfter swaps
 * music between messages. Update fades a slime overlay and toggles a black board for particular
 * lines. After the last message the scene sets the tutorial flag and moves to the next scene once.
 * Taps arrive through TappedArea.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoryManager : MonoBehaviour,TapAreaInterface
{
    public GameObject messageWait;
    /// <summary>
    /// Index of the current message within the chosen list; it goes one past Count after the scene
    /// change so the end branch runs once.
    /// </summary>
    int storyStatus = 0;

    public bool applyOverrideStory = false;
    [SerializeField]
    public MessageList[] story;
    public GameObject charName;
    public GameObject msg;
    public GameObject msgBox;

    public GameObject msgonoffButton;
    public GameObject imageBoard;
    public GameObject slimeBoard;

    public GameObject blackBoard;
    bool tapped = false;
    /// <summary>
    /// False while ChangeText is waiting; taps are ignored then and the wait indicator is hidden.
    /// </summary>
    bool isProceedable = false;
    /// <summary>
    /// Index into story, taken from the stage number in Start with two overrides.
    /// </summary>
    int storySelector = 0;
    public int overrideSelector = -1;

    /// <summary>
    /// Makes the first frame of sequence start the opening music and the initial three-second wait.
    /// </summary>
    bool isFirst = true;

    /// <summary>
    /// Alpha of the slime overlay, lowered from 1 by Update once the overlay is shown.
    /// </summary>
    float slimeAlpha = 1.0f;

    float slimeFadeTime = 5;
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        storySelector = SystemManagerSingleton.stageNo;

        // Story 8 replaces story 7 for stage 7 with id 5 outside hard mode, and stage 8 plays
        // story 9.
        if(SystemManagerSingleton.stageNo == 7 && SystemManagerSingleton.stageId == 5 && SystemManagerSingleton.hardFlg != true)
        {
            storySelector = 8;
        }
        else if(SystemManagerSingleton.stageNo == 8)
        {
            storySelector = 9;
        }


        // When logged in, ActualRelease is called with a string per stage; this uses stageNo
        // rather than storySelector, and stages above 7 call nothing.
        if(SingletonMonoBehaviour<Garvevik.SocialManager>.Instance.isLogin) { 
            switch (SystemManagerSingleton.stageNo)
            {
                case 0:
                    SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("とつぜん　スライムに　なった！", 100);
                    break;
                case 1:
                    SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("高飛車な姉さん", 100);
                    break;
                case 2:
                    SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("本物の狩りというもの", 100);
                    break;
                case 3:
                    SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("よってらっしゃいみてらっしゃい", 100);
                    break;
                case 4:
                    SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("久しぶりのあいつ", 100);
                    break;
                case 5:
                    SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("にんにんっ", 100);
                    break;
                case 6:
                    SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("やんのか？", 100);
                    break;
                case 7:
                    SingletonMonoBehaviour<SystemManagerSingleton>.Instance.ActualRelease("賢者の退屈しのぎ", 100);
                    break;
                default:
                    break;
            }
        }

    }
    /// <summary>
    /// Fades the music out over half a second, clears the pause flag and hands the scene change to
    /// the curtain manager.
    /// </summary>
    void MoveScene(string nextScene)
    {
        SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime(SoundPlayer.BgmFade.Out,0.5f,0);
        SystemManagerSingleton.pauseFlg = false;
        SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.MoveScene(nextScene);
    }
    // Update is called once per frame
    void Update()
    {
        if (isProceedable == false)
        {
            messageWait.gameObject.SetActive(false);
        }
        else
        {
            messageWait.gameObject.SetActive(true);
        }

        if (slimeBoard.gameObject.activeSelf == true && slimeAlpha > 0)
        {
            // Linear fade: each frame removes deltaTime / slimeFadeTime, so with 5 the overlay
            // goes from 1 to 0 in 5 seconds, the same time as the ChangeText wait started with
            // slimeFadeTime.
            slimeAlpha -= 1.0f / slimeFadeTime * Time.deltaTime;
            slimeBoard.GetComponent<Image>().color = new Color(1, 1, 1, slimeAlpha);
        }
        else if(slimeAlpha <= 0)
        {
            slimeBoard.gameObject.SetActive(false);
            imageBoard.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }

        if (storySelector == 3 && storyStatus == 6)
        {
            blackBoard.SetActive(true);
        }
        else
        {
            blackBoard.SetActive(false);
        }

        sequence();
    }
    void sequence()
    {
        // Message fields are rewritten every frame, so the display follows storyStatus without
        // extra bookkeeping.
        if (storyStatus < story[storySelector].Count())//ストーリーを読み込む
        {
            if (isFirst == true)
            {
                // Mathf.Epsilon as the fade time makes the first message's music start practically
                // at once.
                SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade((int)story[storySelector].messagelist[0].bgm, Mathf.Epsilon, -1, true);
                StartCoroutine("ChangeText", 3.0f);
                isFirst = false;
            }
            charName.gameObject.GetComponent<UnityEngine.UI.Text>().text = story[storySelector].messagelist[storyStatus].chara;
            msg.gameObject.GetComponent<UnityEngine.UI.Text>().text = story[storySelector].messagelist[storyStatus].text;
            imageBoard.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = story[storySelector].messagelist[storyStatus].image;

            // Lines without a speaker are centred; lines with one are left aligned.
            if (charName.gameObject.GetComponent<UnityEngine.UI.Text>().text == String.Empty)
            {
                msg.gameObject.GetComponent<UnityEngine.UI.Text>().alignment = TextAnchor.UpperCenter;
            }
            else
            {
                msg.gameObject.GetComponent<UnityEngine.UI.Text>().alignment = TextAnchor.UpperLeft;
            }

            // A tap counts only after the wait ends and while the box is visible; otherwise it is
            // dropped by the reset below.
            if (tapped && isProceedable==true && msgBox.activeSelf)//次の行に移動する
            {
                SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)SEID.se_SYSTEM_DECIDE);
                //テキストが表示されている状態で、次のテキストになったら
                if (storyStatus + 1 < story[storySelector].Count())
                {
                    if (imageBoard.gameObject.GetComponent<UnityEngine.UI.Image>().sprite != story[storySelector].messagelist[storyStatus + 1].image)
                    {
                        msgBox.gameObject.SetActive(false);
                        if(storySelector == 9 && storyStatus == 1)
                        {
                            slimeBoard.gameObject.SetActive(true);
                            StartCoroutine("ChangeText", slimeFadeTime);
                        }
                        else
                        {
                            StartCoroutine("ChangeText",1);
                        }

                    }
                }
                // The sound attached to a message plays as the player leaves it.
                if (story[storySelector].messagelist[storyStatus].se != SEID.se_NONE)
                {
                    SingletonMonoBehaviour<SoundPlayer>.Instance.PlaySE((int)story[storySelector].messagelist[storyStatus].se);
                }
                if (storyStatus+1<story[storySelector].Count() &&
                    story[storySelector].messagelist[storyStatus].bgm != story[storySelector].messagelist[storyStatus+1].bgm)
                {
                    // Fades out the current music over 0.4 seconds. loadBGMAfter must start before
                    // storyStatus is incremented: its code up to the first yield runs at once,
                    // reading the next message's music and delay with the current index.
                    SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime((int)story[storySelector].messagelist[storyStatus].bgm, SoundPlayer.BgmFade.Out, 0.4f, 0);
                    StartCoroutine("loadBGMAfter");
                }

                
                storyStatus++;
            }
            // Clearing the flag each frame means a tap is never kept for a later frame.
            tapped = false;
        }
        else if (storyStatus == story[storySelector].Count())
        {
            // Stories 1 to 7 mark the next stage as a tutorial; stories 0, 8 and 9 do not.
            if (storySelector<8 && storySelector>0)
            {
                SystemManagerSingleton.isTutorial = true;
            }
            else
            {
                SystemManagerSingleton.isTutorial = false;
            }
            if (storySelector == 9)
            {
                MoveScene("StageSelect");
                // Story 9 returns to stage select with stage 0; story 0 goes to the first tutorial
                // and all others go to the stage.
                SystemManagerSingleton.stageNo = 0;
            }
            else if (storySelector == 0)
            {
                MoveScene("TutorialA");
            }
            else
            {
                MoveScene("Stage");
            }
            // Pushes storyStatus past Count so neither branch runs again.
            storyStatus++;
        }
    }

    /// <summary>
    /// Hides the message toggle button and blocks taps for the given seconds, then shows the box
    /// and the button and allows progress.
    /// </summary>
    IEnumerator ChangeText(float seconds)
    {
        msgonoffButton.SetActive(false);
        isProceedable = false;
        yield return new WaitForSeconds(seconds);
        msgBox.gameObject.SetActive(true);
        msgonoffButton.SetActive(true);

        isProceedable = true;
    }
    public void TappedArea()
    {
        tapped = true;
    }
    IEnumerator loadBGMAfter()
    {
        // Reads the next message's music and delay; the int cast drops fractions, so a delay of
        // 1.7 waits 1 second. bgm_none fades the music out instead of starting a track.
        var bgmID = story[storySelector].messagelist[storyStatus + 1].bgm;
        yield return new WaitForSeconds((int)story[storySelector].messagelist[storyStatus + 1].delayTime);
        if (bgmID != BGMID.bgm_none)
        {
            SingletonMonoBehaviour<SoundPlayer>.Instance.PlayBGMFade((int)bgmID, 0.5f, -1,true);
        }
        else
        {
            SingletonMonoBehaviour<SoundPlayer>.Instance.FadeBGMTime(SoundPlayer.BgmFade.Out, 0.5f, 0);
        }
    }
    /// <summary>
    /// Serializable so message lists can be set up in the inspector; a message's se and bgm act
    /// when leaving it, and delayTime is the wait before the next message's music.
    /// </summary>
    [Serializable]
    public class Message
    {
        public string chara;
        [Multiline]
        public string text;
        public Sprite image;
        public SEID se;
        public BGMID bgm;
        public float delayTime;
    }
    [Serializable]
    public class MessageList
    {
        public Message[] messagelist;
        /// <summary>
        /// Number of messages in this list; sequence compares storyStatus with it.
        /// </summary>
        public int Count()
        {
            return messagelist.Length;
        }
    }
}
