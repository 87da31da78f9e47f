// The example's only data besides placeholder sprites and clips: a few lines of text for each story.
using UnityEngine;

public static class StoryText
{
    /// <summary>
    /// Each line is "speaker|text"; an empty speaker marks narration, and there are ten stories.
    /// </summary>
    static readonly string[][] lines =
    {
        new[] { "|ある朝、目をさますと……", "勇者|体がぷるぷるしている！？", "勇者|スライムになってしまった！" },
        new[] { "魔女|スライムを見つけたら知らせなさい！", "勇者|今度は魔女か……" },
        new[] { "弓使い|……獲物だ", "勇者|逃げろ！" },
        new[] { "ピエロ|カーニバルの始まりだよ！", "勇者|にぎやかだな" },
        new[] { "聖騎士|久しぶりね", "勇者|あいつは！" },
        new[] { "忍者|にんにん", "勇者|どこから出てくるんだ" },
        new[] { "ボマー|爆弾はいかが？", "勇者|いらない！" },
        new[] { "賢者|退屈しのぎにつきあってもらおう", "勇者|狙われている……" },
        new[] { "魔王|よくぞここまで来た", "勇者|元の姿に戻してもらうぞ！" },
        new[] { "|魔王はあっけなく倒れた", "勇者|これで元に戻れる……？", "|スライムの冒険は続く" },
    };

    /// <summary>
    /// Each story becomes one MessageList with one Message per line.
    /// </summary>
    public static StoryManager.MessageList[] Stories()
    {
        var stories = new StoryManager.MessageList[lines.Length];
        for (int s = 0; s < lines.Length; s++)
        {
            stories[s] = new StoryManager.MessageList { messagelist = new StoryManager.Message[lines[s].Length] };
            // Each story has two sprites, story{s} and story{s}_end, the latter for its last line.
            Sprite picture = new Sprite("story" + s), endPicture = new Sprite("story" + s + "_end");
            for (int i = 0; i < lines[s].Length; i++)
            {
                // The part before the bar becomes chara and the part after it becomes text.
                string[] line = lines[s][i].Split('|');
                bool last = i == lines[s].Length - 1;
                stories[s].messagelist[i] = new StoryManager.Message
                {
                    chara = line[0],
                    text = line[1],
                    // the last line of each story has its own picture and music
                    image = last ? endPicture : picture,
                    se = SEID.se_NONE,
                    bgm = last ? (BGMID)7 : (BGMID)5,
                    delayTime = 1,
                };
            }
        }
        // A new array and new sprites are built on each call.
        return stories;
    }
}
