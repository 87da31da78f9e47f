/*
 * Replaces local notifications whenever the app pauses or resumes. On pause it cancels pending
 * ones, picks one character's three lines from the clear count, and schedules them 24, 48 and 72
 * hours out; on resume it only cancels, so nothing is left pending while the app is open.
 * GetPushText maps a character id to its three lines.
 */
using UnityEngine;
using System;

public class PushScheduler : MonoBehaviour {

    public void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            // The CyPush component is looked up by type name on each pause and resume instead of
            // being cached.
            CyPush push = (CyPush)GetComponent("CyPush");

            //現在の時間を取得
            DateTime date = System.DateTime.UtcNow;

            // 最初に通知を消す
            push.CancelAllLocalNotification();

            //24時間ごとに送信（48時間ごとの時は、AddHours(24)を48に、そして通知IDをそれぞれ１，２に変更する）
            string[] pushTexts;
            // From 48 clears on, a random character from 0 to 8 is used; the int form leaves 9 out.
            if (SystemManagerSingleton.clearCount >= 48)
            {
                pushTexts = GetPushText(UnityEngine.Random.Range(0, 9));
            }
            else
            {
                // Below 48 clears the id is the count divided by six: 13 gives 13/6 = 2.17,
                // floored to 2; 47 gives 7, so id 8 only comes up on the random path.
                pushTexts = GetPushText((int)Mathf.Floor(SystemManagerSingleton.clearCount / 6f));
            }
            // Each line gets its own id and tag, 1 to 3, and all three are timed from the same UTC
            // moment taken before the cancel.
            push.ScheduleLocalNotification(pushTexts[0], date.AddHours(24), "24h", 1);
            push.ScheduleLocalNotification(pushTexts[1], date.AddHours(48), "48h", 2);
            push.ScheduleLocalNotification(pushTexts[2], date.AddHours(72), "72h", 3);
            // Each pause appends one line to the shared debug text.
            SystemManagerSingleton.debugText += "\n Cypush";
        }
        else
        {
            //アプリケーションが起動中は、プッシュを解除する
            CyPush push = (CyPush)GetComponent("CyPush");
            push.CancelAllLocalNotification();
        }
    }

    /// <summary>
    /// Any id outside 0 to 8 falls to default and returns three null entries.
    /// </summary>
    private string[] GetPushText(int id)
    {
        string[] PushTexts=new string[3];

        switch (id) 
        {
            case 0:
                PushTexts[0] = "騎士「ふふ、私の力が怖くなったのかな？」";
                PushTexts[1] = "騎士「このままスライムが出てこないと、姉さんに怒られてしまう…」";
                PushTexts[2] = "騎士「スライムさん帰ってきてくださいお願いします＞＜」";
                break;

            case 1:
                PushTexts[0] = "魔女「あんたたち、さっさとスライムを探しなさい！」";
                PushTexts[1] = "魔女「ふん、私の見込み違いだったのかしら？」";
                PushTexts[2] = "魔女「ベ、別に帰ってきてほしいなんて思ってないんだからねっ！」";
                break;

            case 2:
                PushTexts[0] = "弓使い「……暇だ……」";
                PushTexts[1] = "弓使い「スライムめ…逃げたのか…？」";
                PushTexts[2] = "弓使い「スライムは来る、来ない、来る、来ない、来る…」";
                break;

            case 3:
                PushTexts[0] = "ピエロ「さぁさぁ皆さん！カーニバルが始まるよぉ～！」";
                PushTexts[1] = "ピエロ（なにか物足りないなぁ…）";
                PushTexts[2] = "ピエロ「ジャグリングの練習でもしよう…」";
                break;

            case 4:
                PushTexts[0] = "聖騎士「今日も平和な一日だったわ。」";
                PushTexts[1] = "聖騎士「あのスライム、いい暇つぶしだったのに…。」";
                PushTexts[2] = "聖騎士「帰ってこないかしら…。」";
                break;

            case 5:
                PushTexts[0] = "忍者「暇である…」";
                PushTexts[1] = "忍者「シュッ！\u3000シュッ！」";
                PushTexts[2] = "忍者「街に帰るべきか…」";
                break;

            case 6:
                PushTexts[0] = "ボマー「この爆弾、いい出来だぞ」";
                PushTexts[1] = "ボマー「誰か見に来て欲しいぞ」";
                PushTexts[2] = "ボマー「スライム…\u3000っ！なんだ、夢か…。」";
                break;

            case 7:
                PushTexts[0] = "賢者「我は常に孤独を愛する…」";
                PushTexts[1] = "賢者「………」";
                PushTexts[2] = "賢者「たまには来てもいいのだぞ…？」";
                break;

            case 8:
                PushTexts[0] = "魔王「くっくっく、勇者め、ついに諦めたか！！」";
                PushTexts[1] = "魔王「歯ごたえがない…。これだから最近の人間は…。」";
                PushTexts[2] = "魔王「勇者め…\u3000私を退屈で追いつめるつもりか…？」";
                break;


            default:
                break;

        }
        return PushTexts;
    }
}
