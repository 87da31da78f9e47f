/*
 * Checks services that live outside any one scene. These cover SoundPlayer fades and effect slots,
 * push-notice scheduling on pause, the example program's resume handling, the OmotePlugin bridge,
 * swipe and tap reading in InputManager, and the tap and hold effects. Most tests act on the
 * persistent objects directly and step time with Scenes.Run or single frames. The 20 ms sleeps
 * keep music starts more than 10 ms apart.
 */
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

public class SystemTests : World
{
    [Fact]
    public void TheSoundPlayerFadesMusicAndDropsARepeatedEffect()
    {
        SoundPlayer sound = SingletonMonoBehaviour<SoundPlayer>.Instance;
        // The asserts read volume straight from the AudioSource that holds bgm_2, which
        // PlayBGMFade(2, …) is expected to play on.
        AudioSource menu = sound.gameObject.GetComponents<AudioSource>().First(s => s.clip != null && s.clip.name == "bgm_2");
        Thread.Sleep(20);
        // A 1 s fade in is about halfway at 0.5 s and at full volume by 1.1 s.
        sound.PlayBGMFade(2, 1.0f);
        Scenes.Run(0.5f);
        Assert.InRange(menu.volume, 0.4f, 0.6f);
        Scenes.Run(0.6f);
        Assert.Equal(1f, menu.volume);
        // After a 0.5 s fade out the source is silent and stopped.
        sound.FadeBGMTime(SoundPlayer.BgmFade.Out, 0.5f, 0);
        Scenes.Run(0.6f);
        Assert.Equal(0f, menu.volume);
        Assert.False(menu.isPlaying);
        // a fade out after a fade in
        Thread.Sleep(20);
        sound.PlayBGMFade(2, 0.5f);
        Scenes.Run(0.6f);
        sound.FadeBGM(2, SoundPlayer.BgmFade.Out);
        Scenes.Run(0.6f);
        Assert.Equal(0f, menu.volume);
        Assert.False(menu.isPlaying);
        // with BGM off a track starts muted
        sound.TurnBGMOnOff();
        Thread.Sleep(20);
        sound.PlayBGMFade(2, 0.5f);
        Scenes.Run(0.6f);
        Assert.Equal(0f, menu.volume);
        // PlayBGMDelay with zero delay is checked with no time run, and it too starts muted.
        sound.PlayBGMDelay(2, 0);
        Assert.Equal(0f, menu.volume);
        sound.TurnBGMOnOff();
        sound.StopBGM();

        Thread.Sleep(20);
        // PlaySE returns the index of the AudioSource it used, or -1. The given volume is set on
        // that source, and a repeat of effect 3 straight after the first is dropped while effect 4
        // still plays.
        Assert.Equal(0.7f, sound.gameObject.GetComponents<AudioSource>()[sound.PlaySE(5, 0.7f)].volume);
        Assert.NotEqual(-1, sound.PlaySE(3));
        Assert.Equal(-1, sound.PlaySE(3));
        Assert.NotEqual(-1, sound.PlaySE(4));
    }

    [Fact]
    public void PushNoticesFollowTheClearCountAndClearOnResume()
    {
        Load("Title");
        CyPush push = Get<CyPush>("PushScheduler");
        // With 13 clears, pausing schedules three notices, each a string beginning with fields
        // such as "1 24h" and ending with its text; resuming empties the schedule.
        SystemManagerSingleton.clearCount = 13;
        Host.SendApplicationPause(true);
        Assert.Equal(3, push.schedule.Count);
        Assert.StartsWith("1 24h", push.schedule[0]);
        Assert.EndsWith("弓使い「……暇だ……」", push.schedule[0]);
        Assert.EndsWith("弓使い「スライムは来る、来ない、来る、来ない、来る…」", push.schedule[2]);
        Host.SendApplicationPause(false);
        Assert.Empty(push.schedule);
    }

    [Fact]
    public void OnlyTheIPhoneSendsTheAdConversionOnResumeAndAHeldTouchLeavesATrail()
    {
        // Resume runs before and after the platform is set to iPhone. The range check requires the
        // ad conversion line to come after the set command, so the first resume on the default
        // platform did not log it.
        string output = ExampleRun.Run(ExampleRun.NewDataDir(), "http://127.0.0.1:9/", "resume", "set UnityEngine.Application.platform IPhonePlayer",
            "resume", "hold 0.5 100 200", "show");
        Assert.InRange(output.IndexOf("[ad] conversion"), output.IndexOf("> set"), output.Length);
        // The trail sits at the touch point with z = 100 and is listed as not emitting once the
        // hold ends.
        Assert.Contains("[particles] emitting at (100.0, 200.0, 100.0)", output);
        Assert.Contains("ParticleSortingLayer (not emitting at (100.0, 200.0, 100.0))", output);
    }

    [Fact]
    public void OmotePluginReachesTheSdkThroughTheJavaBridge()
    {
        // The ad height is 0 with no banner, 100 while one is shown, and 0 again after remove.
        Assert.Equal(0, OmotePlugin.getAdHeight());
        AdViewPromise ad = OmotePlugin.ShowAd("banner", "bottom", 1, 1);
        Assert.Equal(100, OmotePlugin.getAdHeight());
        ad.remove();
        Assert.Equal(0, OmotePlugin.getAdHeight());

        // The two ids agree until the debug button deletes the local one; after that getInstallId
        // yields a different id.
        string id = OmotePlugin.getInstallId();
        Assert.Equal(id, OmotePlugin.getInstallIdLocal());
        Scenes.Run(0.1f);
        Load("Title");
        Scenes.Find("DebugPanel").SetActive(true);
        Scenes.Click("DEBUG_DelteOmotenashiID");
        Assert.Equal("", OmotePlugin.getInstallIdLocal());
        Assert.NotEqual(id, OmotePlugin.getInstallId());

        OmotePlugin.SetRequestEnabled(false);
        Assert.False(OmotePlugin.IsRequestEnabled());
        // Requests are turned back on because plugin state outlives the test.
        OmotePlugin.SetRequestEnabled(true);
    }

    [Fact]
    public void TheInputManagerTellsSlidesAndTapsOnTheReleaseFrame()
    {
        InputManager input = SystemManagerSingleton.inputManagerComponent;
        var at = new Vector3(300, 500, 0);
        // Each case presses at (300, 500) for a frame, then releases at an offset. (0, 80) gives 0
        // and (-80, 10) gives 2; with reverse on, the opposite moves (90, 0) and (0, -60) give the
        // same 2 and 0.
        foreach (var (move, reverse, dir) in new[] { (new Vector3(0, 80, 0), false, 0), (new Vector3(-80, 10, 0), false, 2),
            (new Vector3(90, 0, 0), true, 2), (new Vector3(0, -60, 0), true, 0) })
        {
            SystemManagerSingleton.isSwipeReverse = reverse;
            Host.SetMouse(true, true, false, at);
            Scenes.Frame();
            Host.SetMouse(false, false, true, at + move);
            // The direction is reported only on the release frame, and -1 on the next one.
            Assert.Equal(dir, input.GetSlideDir());
            Assert.False(input.IsTapped());
            Scenes.Frame();
            Assert.Equal(-1, input.GetSlideDir());
        }
        SystemManagerSingleton.isSwipeReverse = false;
        Host.SetMouse(true, true, false, at);
        Scenes.Frame();
        // A (30, 30) release, smaller than any move above, is read as a tap, again only on the
        // release frame.
        Host.SetMouse(false, false, true, at + new Vector3(30, 30, 0));
        Assert.True(input.IsTapped());
        Assert.Equal(-1, input.GetSlideDir());
        Scenes.Frame();
        Assert.False(input.IsTapped());
    }

    [Fact]
    public void ATapLeavesAnEffectThatFadesAndALongPressATrail()
    {
        Load("Title");
        ParticleSystem trail = Get<ParticleSystem>("ParticleSortingLayer");
        // A touch spawns TapEffect under Camera on the Effect layer; it is about half faded at 0.1
        // s and destroyed by 0.6 s.
        Scenes.Touch(new Vector3(0, 0, 0));
        GameObject effect = Scenes.Find("TapEffect(Clone)");
        Assert.Equal("Camera", effect.transform.parent.name);
        Scenes.Run(0.1f);
        Assert.Equal("Effect", effect.GetComponent<Renderer>().sortingLayerName);
        Assert.InRange(effect.GetComponent<SpriteRenderer>().color.a, 0.3f, 0.7f);
        Scenes.Run(0.5f);
        // Compared with == null because Unity's overloaded equality treats a destroyed object as
        // null.
        Assert.True(effect == null);

        var at = new Vector3(100, 100, 0);
        Host.SetMouse(true, true, false, at);
        Scenes.Frame();
        // Twenty held frames at (100, 100) start the trail at the touch point with z 100;
        // releasing stops it, and a hold leaves no tap effect.
        for (int i = 0; i < 20; i++)
        {
            Host.SetMouse(false, true, false, at);
            Scenes.Frame();
        }
        Assert.True(trail.enableEmission);
        Assert.Equal(new Vector3(100, 100, 100), trail.transform.position);
        Host.SetMouse(false, false, true, at);
        Scenes.Frame();
        Assert.False(trail.enableEmission);
        Assert.Null(Scenes.Find("TapEffect(Clone)"));
    }
}
