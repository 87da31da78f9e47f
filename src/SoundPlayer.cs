/*
 * Plays background music and sound effects from one persistent object. Awake keeps the first
 * instance, sizes the effect arrays and loads each clip. Every BGM index gets its own looping
 * AudioSource in a static dictionary, while effects share a pool of sources sized to the number of
 * effect clips. BGM fades are not coroutines: callers set a flag, a target volume and a per-second
 * rate on a track's BGMInfo, and Update moves the volume toward the target each frame. SoundVolume
 * holds the user's volumes and on/off switches.
 */
using UnityEngine;
using System.Collections.Generic;
using Garvevik;
using System;

//サウンドの音量を管理するクラス。mpにシリアライズ化して記憶するために用意
[Serializable]
public class SoundVolume
{	
	public bool Mute;	//mute中かどうか
	
	public float BGM = 1.0f;	//BGMの音量
	public float SE = 1.0f;		//SEの音量
	
	bool isBGMOn;
	bool isSEOn;
	
	public SoundVolume()
	{
		BGM = 1.0f;
		SE = 1.0f;
		Mute = false;
		isBGMOn = true;
		isSEOn = true;
	}
	
	/// <summary>
	/// These on/off switches are flipped by TurnBGMOnOff and TurnSEOnOff and checked before each
	/// play.
	/// </summary>
	public bool IsBGMOn
	{
		set{isBGMOn = value;} 
		get{return isBGMOn;} 
	}
	
	public bool IsSEOn
	{
		set{isSEOn = value;}
		get{return isSEOn;}
	}
}

/// <summary>
/// BGMとSEの音量管理と演奏、ミュートを行うインスタンス。
/// 音量はsaveDataManagerに保存され、それを読みこむことで起動時の音量を設定する。
/// </summary>
public class SoundPlayer : SingletonMonoBehaviour<SoundPlayer> {

	/// <summary>
	/// Values are cast to int and must stay 0, 1 and 2 to match the cases in Update.
	/// </summary>
	public enum BgmFade
	{
		Idol,
		Out,
		In
	}
	
	public List<GameObject> bgmClip;
	public List<GameObject> seClip;

	public SoundVolume volume;
	
	/// <summary>
	/// -1 means no track; FadeBGMTime without an index then does nothing.
	/// </summary>
	public int BGMIndexInPlaying = -1;	//現在ならしているBGMの番号
	
	private long BGMlastPlayedTime;
	
	private static int SE_MAX = 8;	//SEソース(同時に再生可能な数)
	private static int BGM_MAX = 6;	//BGMのソース(同時に再生可能な数)
	private List<int> bgmListForSuspend = new List<int>();
	private AudioSource[] SEsources;
	private static AudioClip[]	SE;

	//列挙型indexをキーとして、各BGM情報の構造体を持つ
	private static Dictionary<int, BGMInfo> BGMInfoDict = new Dictionary<int, BGMInfo>();
	
	class BGMInfo
	{
		public AudioSource BGMsource;
		public int BGMFadeFlag;	//BGMのフェード状態を管理するフラグ　0:ぶっかけ 1:下降 2:上昇
		public float BGMFadeVol;	//bgmの音量
		public AudioClip BGM;
		/// <summary>
		/// Volume change per second; it is negative for fade-outs, and FadeBGM reuses its size as
		/// the speed of the next fade.
		/// </summary>
		public float BGMFadeCoef;	//bgmのフェードのスピード
		
		public BGMInfo(AudioSource audioSource, int fadeFlag, float fadeVol, AudioClip bgm = null)
		{
			BGMsource = audioSource;
			BGMFadeFlag = fadeFlag;
			BGMFadeVol = fadeVol;
			BGM = bgm;
		}
	}
	
	private int[] SeFadeFlag;	//seのフェードフラグ＝現状BGM演出用なので、SEは０固定
	private float[] SEFadeVol;
	/// <summary>
	/// Indexed by effect number, not by source slot, so repeats of one effect are throttled.
	/// </summary>
	private long[] SElastPlayedTime;
	private float[] SEFadeTime;

	//---------------------------------------
	//Awake -AppSceneからLoadされたときの処理
	//---------------------------------------
	public void Awake()
	{
		// Later copies destroy themselves, so only the first instance owns the sources.
		if(this != Instance)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			// LoadSE writes SE[i] directly, so the effect array must be sized to the clip count
			// first.
			Init(seClip.Count, bgmClip.Count);
			
			for(int i = 0; i < seClip.Count; ++ i)
			{
				LoadSE(i, seClip[i].GetComponent<AudioSource>().clip);
			}
			
			for(int i = 0; i < bgmClip.Count; i ++)
			{
				LoadBGM(i, bgmClip[i].GetComponent<AudioSource>().clip);
			}
		}
	}
	
	//-----------------------------------------
	//Init SE・BGMのソースを用意。ゲーム起動時に読みこまれる。
	//-----------------------------------------
	public void Init()
	{
		int seMax = 8;
		int bgmMax = 2;
		Init(seMax, bgmMax);
	}
	
	//無引数だとコンフリクトを起こすのでSEMaxとBGMmaxを指定した場合
	public void Init(int SEMax, int BGMMax)
	{

		// A zero or negative count leaves the volume settings and every effect array unallocated.
		if (SEMax <= 0 || BGMMax <= 0)
			return;
		
		SE_MAX = SEMax;
		BGM_MAX = BGMMax;
	
		//メンバを別クラスにまとめたため、インスタンス化している
		volume = new SoundVolume();
		
		SEsources = new AudioSource[SE_MAX];
		SE = new AudioClip[SE_MAX];
	
		SeFadeFlag = new int[SE_MAX];
		SEFadeVol = new float[SE_MAX];
		SElastPlayedTime = new long[SE_MAX];
		SEFadeTime = new float[SE_MAX];
		
		for(int i = 0; i < SEsources.Length; i++)
		{
			SEsources[i] = gameObject.AddComponent<AudioSource>();
		}
	}
	
	//----------------------
	//update BGMのフェード処理用
	//----------------------
	public void Update()
	{
		if (volume.Mute){
			

		}else{

			foreach( KeyValuePair<int, BGMInfo> info in BGMInfoDict)
			{
				BGMInfo bgmInfo = info.Value;
				// While the global BGM flag is off, every track is forced silent and its fade is
				// cancelled each frame.
				if(!SystemManagerSingleton.bgmFlg)
				{
					bgmInfo.BGMFadeFlag = 0;
					bgmInfo.BGMsource.volume = 0;
				}
				switch(bgmInfo.BGMFadeFlag)
				{
				case 0:
					break;
					
				//FadeOut
				case 1:
					// The rate is negative here, so adding lowers the volume; e.g.
					// FadeBGMTime(Out, 2, 0) from 0.8 gives -0.4 per second, reaches 0 after 2 s,
					// and the track is then stopped.
					bgmInfo.BGMsource.volume += bgmInfo.BGMFadeCoef * Time.deltaTime;
					if(bgmInfo.BGMsource.volume <= bgmInfo.BGMFadeVol)
					{
						bgmInfo.BGMsource.volume = bgmInfo.BGMFadeVol;
						bgmInfo.BGMFadeFlag = 0;
						if(bgmInfo.BGMsource.volume < Mathf.Epsilon)
						{
							bgmInfo.BGMsource.Stop();
						}
					}
					break;
					
				//FadeIn
				case 2:
					// With time Mathf.Epsilon from PlayBGMFade, the rate is so large that the
					// first frame passes the target, and the clamp below sets it exactly.
					bgmInfo.BGMsource.volume += bgmInfo.BGMFadeCoef * Time.deltaTime;
					if(bgmInfo.BGMsource.volume >= bgmInfo.BGMFadeVol)
					{
						bgmInfo.BGMsource.volume = bgmInfo.BGMFadeVol;
						bgmInfo.BGMFadeFlag = 0;
					}
					
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// 音ファイルを読みこんでそれ専用のインスタンスを生成、indexで引っ張ってこれるように一次保存する
	/// AudioSourceを設定してし、ディクショナリに保存する
	/// </summary>
	public static void LoadBGM(int index,AudioClip bgm)
	{
		// The dictionary is static and keyed by index, so a second load for a key is ignored and
		// the first clip is kept.
		if( !BGMInfoDict.ContainsKey(index))
		{
			// Each track gets its own looping AudioSource on the player object, so several tracks
			// can sound at once.
			AudioSource source = SoundPlayer.instance.gameObject.AddComponent<AudioSource>();
			source.loop = true;
			source.clip = bgm;
			int fadeflag = 0;
			float fadeVol = 1.0f;
			BGMInfo bgmInfo = new BGMInfo(source, fadeflag, fadeVol, bgm);
			BGMInfoDict.Add(index, bgmInfo);
		}else		//すでにロードしてる場合は何もせず終了する
		{
			return;
		}
	}
	
	public void PlayBGMFade(int index, float time, float vol = -1, bool loop = true)
	{
		if(index == -1)return;
		
		// -1 means the inspector volume of that index's clip object; the index must fall inside
		// bgmClip.
		if(vol == -1)
			vol = bgmClip[index].GetComponent<AudioSource>().volume;
		
		//短期間に連続してPlayされた場合は何もせず戻る
		if(BGMlastPlayedTime + 10 > System.DateTime.Now.Ticks / 10000)
		{
			// Ticks / 10000 is milliseconds, so any play request within 10 ms of the last one is
			// dropped, whatever its index.
			return;
		}
		
		if(BGMInfoDict.ContainsKey(index))
		{
			BGMInfo info = BGMInfoDict[index];
			
			//Volume設定がOFFならMuteで演奏開始
			if(volume.IsBGMOn)
				info.BGMsource.volume = 0f;
			else
				info.BGMsource.volume = 0f;
			
			info.BGMsource.loop = loop;
			// Only this entry changes; other loaded tracks keep playing as they are.
			info.BGMsource.Play();
			
			// With BGM off the track plays muted and does not fade up.
			info.BGMFadeFlag = volume.IsBGMOn ? 2 : 0;
			info.BGMFadeVol = vol;
			// Rate = (target - 0) / time; e.g. target 0.6 over 2 s rises 0.3 per second in Update.
			info.BGMFadeCoef = (vol - info.BGMsource.volume)/ time;
		
			BGMlastPlayedTime = System.DateTime.Now.Ticks / 10000;
			//最後に再生したBGMにIndexを更新
			BGMIndexInPlaying = index;	
		}
	}
	
	//遅延再生
	public void PlayBGMDelay(int index, float time, float vol = -1, bool loop = true)
	{
		
		if(BGMInfoDict.ContainsKey(index))
		{
			if(vol == -1)
			{
				vol = bgmClip[index].GetComponent<AudioSource>().volume;
			}
			
			BGMInfo info = BGMInfoDict[index];
			info.BGMsource.loop = loop;
			// No fade: the volume is set at once (0 with BGM off) and playback starts after time
			// seconds.
			info.BGMsource.PlayDelayed(time);
			info.BGMFadeFlag = 0;
			info.BGMsource.volume = volume.IsBGMOn ? vol : 0;
			info.BGMFadeVol = vol;
			// A placeholder rate, so a later FadeBGM, which reuses the rate's size, still moves at
			// 1 per second.
			info.BGMFadeCoef = 1.0f;
			BGMlastPlayedTime = System.DateTime.Now.Ticks / 10000;
			//最後に再生したBGMにIndexを更新
			BGMIndexInPlaying = index;	
		}
	}
	
	//一時停止(再開ボタンに被せて使う)
	public void PauseBGM(int index)
	{
		if(BGMInfoDict.ContainsKey(index))
		{	
			BGMInfo info = BGMInfoDict[index];
			info.BGMsource.Pause();
		}
	}
	
	//再開(一時停止ボタンに被せて使う)
	public void ResumeBGM(int index)
	{
		if(BGMInfoDict.ContainsKey(index))
		{	
			BGMInfo info = BGMInfoDict[index];
			info.BGMsource.Play();
		}
	}
	
	//現在再生中のBGM全てをフェードするようにする(時間指定バージョン)
	public void FadeBGMTime(BgmFade flag, float time, float targetVol)
	{		
		//このメソッド群の説明は、このクラスの最下位に記述してある。
		if(BGMIndexInPlaying == -1)return;
			// The dictionary is indexed directly, so the playing index must be loaded or
			// KeyNotFoundException is thrown. The flag must agree with the target, with Out
			// expecting a volume below the current one.
			BGMInfo info = BGMInfoDict[BGMIndexInPlaying];
			info.BGMFadeFlag = (int)flag;
			info.BGMFadeVol = targetVol;
			info.BGMFadeCoef = (targetVol - info.BGMsource.volume)/ time;
	}
	
	//再生中の任意のBGMのみフェードするようにする(時間指定バージョン)
	public void FadeBGMTime(int index, BgmFade flag, float time, float targetVol)
	{	
		//このメソッド群の説明は、このクラスの最下位に記述してある。
		if(index == -1)return;
		BGMInfo info = BGMInfoDict[index];
		info.BGMFadeFlag = (int)flag;
		info.BGMFadeVol = targetVol;
		info.BGMFadeCoef = (targetVol - info.BGMsource.volume)/ time;
	}
	
	//再生中の任意のBGMのみフェードするようにする。
	public void FadeBGM(int index, BgmFade flag)
	{	
		//このメソッド群の説明は、このクラスの最下位に記述してある。
		
		if(BGMInfoDict.ContainsKey(index))
		{
			// A fade-in targets the saved BGM volume, not the clip's inspector volume. After
			// PlayBGMFade with Mathf.Epsilon, the kept rate is huge, so this fade finishes in one
			// frame.
			BGMInfo info = BGMInfoDict[index];
			//フェードフラグを渡す
			info.BGMFadeFlag = (int)flag;
			//ターゲットとなるボリュームを設定(暗転後の値が設定される)
			info.BGMFadeVol = (flag == BgmFade.Out) ? 0 : volume.BGM;
			// The last fade's speed is kept, its sign turned to the new direction.
			info.BGMFadeCoef = (flag == BgmFade.Out) ? -Mathf.Abs(info.BGMFadeCoef) : Mathf.Abs(info.BGMFadeCoef);
		}
	}
	
	//BGMをストップさせる
	public void StopBGM(int index)
	{
		// Cleared even when index is not the track that is playing.
		BGMIndexInPlaying = -1;
		if(BGMInfoDict.ContainsKey(index))
		{
			BGMInfo info = BGMInfoDict[index];
         	info.BGMsource.volume = 0;
			info.BGMsource.Stop();
		}
	}
	//引数なしで再生中のBGMをストップさせる
	public void StopBGM()
	{
		BGMIndexInPlaying = -1;
		foreach(int key in BGMInfoDict.Keys)
		{
			BGMInfo info = BGMInfoDict[key];
			info.BGMsource.volume = 0;
			info.BGMsource.Stop();
		}
	}

	public static void LoadSE(int index, AudioClip file)
	{
		// SE is static and sized by Init to SE_MAX, so index must be below that count.
		SE[index] = file;
	}
	
	public int PlaySE(int index)
	{
		return PlaySE(index, volume.SE);
	}
	
	//短時間で連続して再生できるように0.01秒間の猶予を作る
	//SEはおおむね0.1程度しか再生されないのでそのしきい値
	public int PlaySE(int index, float vol)
	{
		//volume設定がOFFだったり、SE再生フラグがオフだったらスルー
		if(!volume.IsSEOn || !SystemManagerSingleton.seFlg)return -1;
		
		// Takes the first idle source and returns its slot; it returns -1 when effects are off,
		// when all sources are busy, or when this effect played in the last 10 ms.
		for(int i = 0; i < SEsources.Length;i++)
		{
			if(!SEsources[i].isPlaying)
			{
				if(SElastPlayedTime[index] + 10 < System.DateTime.Now.Ticks / 10000)
				{
					SEsources[i].clip = SE[index];
					// The clip's own volume scaled by the volume passed in.
					SEsources[i].volume = seClip[index].GetComponent<AudioSource>().volume * vol;
	      			// E.g. a clip with inspector volume 0.5, played from StartButton at 0.7,
	      			// sounds at 0.35.
	      			SEsources[i].Play();
					SeFadeFlag[i] = 0;
					SEFadeVol[i] = 0;
					SElastPlayedTime[index] = System.DateTime.Now.Ticks / 10000;
					return i;
				}
			}
		}
		return -1;
	}
	
	public void StopSE()
	{
		foreach(AudioSource source in SEsources)
		{
			source.volume = 0;
			source.Stop();
		}
	}
	
	public void TurnBGMOnOff()
	{
		// Turning on sets every track, playing or not, to the saved BGM volume rather than each
		// clip's own volume.
		volume.IsBGMOn = !volume.IsBGMOn;
		
		foreach( KeyValuePair<int, BGMInfo> bgm in BGMInfoDict)
		{
			BGMInfo bgmInfo = bgm.Value;
			if(volume.IsBGMOn)
			{
				bgmInfo.BGMsource.volume = volume.BGM;
			}
			else
			{
				bgmInfo.BGMsource.volume = 0;
			}
		}
	}
	
	public void TurnSEOnOff()
	{
		volume.IsSEOn = !volume.IsSEOn;
		
		foreach(AudioSource se in SEsources)
		{
			//早めに音量設定をしとかないと鳴り続けたりする
			if(volume.IsSEOn)
			{
				// The value set here lasts only until PlaySE, which reassigns the volume on each
				// play.
				se.volume = volume.SE;
			}
			else
			{
				se.volume = 0;
			}
		}
	}
	
	//pause時に音声が途切れる問題を回避するためのメソッド
	void OnApplicationPause(bool pauseStatus)
	{
		
		// Resuming unmutes the SoundManager and pausing mutes it, each time through its static
		// IsMute flag followed by SetVolumeMute.
		if(!pauseStatus)
		{
			SetMuteFalse();
		}
		else
		{
			SoundManager.IsMute = true;
			SingletonMonoBehaviour<SoundManager>.instance.SetVolumeMute();
		}
	}
	
	private void SetMuteFalse()
	{
		SoundManager.IsMute = false;
		SingletonMonoBehaviour<SoundManager>.instance.SetVolumeMute();
	}
	
	/*
	 * [Idol]＝待機中で特に何もしない。　[Out]＝フェードアウト中 [In]＝フェードイン中
	 * フェードパターンとしては、時間指定で徐々にフェードするパターンと、設定音量までフェードするパターンがある。
	 */
}
