// The host's part that Unity's scenes play: it builds each scene's objects with the game's components,
// wired as the scenes wire them, with placeholder sprites and clips, and runs frames on the engine
// stand-in. It holds no game logic.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using Garvevik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene builders are registered with Host by name, and the button actions in onClick stay keyed by
/// their objects, so Click can find them while the object exists.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// 0.02 s of game time per frame, that is 50 frames a second; Run turns seconds into a count of
    /// these frames.
    /// </summary>
    public const float FrameTime = 0.02f;

    /// <summary>What each button's onClick calls where its target is another object.</summary>
    static readonly Dictionary<GameObject, Action> onClick = new Dictionary<GameObject, Action>();

    /// <summary>Keeps frames at a phone's pace; the tests turn it off where no clock is read.</summary>
    public static bool paced = true;

    // ---- building helpers

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        // The parent is set before activation, so an object made with active false sits inactive
        // under its parent until game code shows it.
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Makes a new object named name that holds one new component of type T, and returns that
    /// component.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component { return Obj(name, parent).AddComponent<T>(); }

    /// <summary>
    /// Text starts empty unless given, and Show leaves empty texts out of its line.
    /// </summary>
    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Image Picture(string name, GameObject parent)
    {
        Image image = Add<Image>(name, parent);
        // The placeholder sprite carries the object's name, so Show prints that name until game
        // code puts another sprite in.
        image.sprite = new Sprite(name);
        return image;
    }

    /// <summary>
    /// Every button gets an Image, a Button and a PlaySE set to the decide sound; a click action,
    /// where given, is stored for Click to call when no method is named.
    /// </summary>
    static GameObject ButtonObj(string name, GameObject parent, Action click = null)
    {
        GameObject go = Picture(name, parent).gameObject;
        go.AddComponent<Button>();
        go.AddComponent<PlaySE>().se = SEID.se_SYSTEM_DECIDE;
        if (click != null) onClick[go] = click;
        return go;
    }

    /// <summary>A button whose onClick calls the method of its own script.</summary>
    static Component ScriptButton(Type script, GameObject parent, string method = "Click", string name = null)
    {
        // The object is named after the script type unless a name is given, so the same script can
        // back several buttons.
        GameObject go = ButtonObj(name ?? script.Name, parent);
        Component c = go.AddComponent(script);
        // The delegate is bound to this component instance by method name; the method must take no
        // arguments and return void to match Action, or CreateDelegate throws while the scene is
        // being built.
        onClick[go] = (Action)Delegate.CreateDelegate(typeof(Action), c, method);
        return c;
    }

    /// <summary>
    /// Scene changes from buttons go through the curtain manager's MoveScene, not straight to the
    /// engine's level loading.
    /// </summary>
    static void MoveScene(string scene) { SingletonMonoBehaviour<CurtainManagerSingleton>.Instance.MoveScene(scene); }

    /// <summary>
    /// Sprites("stage", 8) gives sprites named stage0 to stage7.
    /// </summary>
    static Sprite[] Sprites(string name, int count) { return Enumerable.Range(0, count).Select(i => new Sprite(name + i)).ToArray(); }

    /// <summary>
    /// Marking a component keeps its whole GameObject across scene loads.
    /// </summary>
    static void Keep(Component c) { UnityEngine.Object.DontDestroyOnLoad(c); }

    static Animator PopUpAnimator(GameObject go)
    {
        // The pop-up animator ties isHide true to the HidePopUp state and false to ShowPopUp, and
        // starts with isHide true.
        Animator anim = go.AddComponent<Animator>();
        anim.SetBoolState("isHide", true, "HidePopUp");
        anim.SetBoolState("isHide", false, "ShowPopUp");
        anim.SetBool("isHide", true);
        return anim;
    }

    // ---- the game

    /// <summary>Registers the scenes; their order gives OnLevelWasLoaded's index.</summary>
    public static void Register()
    {
        // Order sets each scene's index: first_scene is 0, Title 1 and so on to kamcord at 8;
        // first_scene and kamcord build nothing, while TutorialA and Stage share one builder that
        // differs by its flag.
        Host.AddScene("first_scene", () => { });
        Host.AddScene("Title", Title);
        Host.AddScene("StageSelect", StageSelect);
        Host.AddScene("Story", Story);
        Host.AddScene("TutorialA", () => StageGame(false));
        Host.AddScene("TutorialC", TutorialC);
        Host.AddScene("Stage", () => StageGame(true));
        Host.AddScene("Maintenance", Maintenance);
        Host.AddScene("kamcord", () => { });
    }

    /// <summary>The objects that live across scenes, made before the first scene.</summary>
    public static void BuildPersistent()
    {
        // SoundManager, SocialManager, ServerManager, StatusCheck and PushScheduler are marked
        // here to outlive scene loads; the other objects are made in the same Host.Build call
        // without that mark.
        Host.Build(() =>
        {
            // The InputManager object is handed to SystemManagerSingleton as InputManagerPrefab;
            // A_Player later reaches an InputManager through SystemManagerSingleton.inputManager.
            GameObject input = Host.Prefab("InputManager");
            input.AddComponent<InputManager>();
            Add<SystemManagerSingleton>("SystemManager").InputManagerPrefab = input;

            SoundPlayer player = Add<SoundPlayer>("SoundPlayer");
            // 13 music and 23 sound objects, each with an AudioSource whose clip is named like
            // bgm_0 or se_0.
            player.bgmClip = Clips("bgm", 13);
            player.seClip = Clips("se", 23);
            Keep(Add<SoundManager>("SoundManager"));
            Keep(Add<SocialManager>("SocialManager"));
            Keep(Add<ServerManager>("ServerManager"));
            CurtainManagerSingleton curtain = Add<CurtainManagerSingleton>("CurtainManager");
            // The curtain image is a child of the curtain manager and starts hidden.
            curtain.curtain = Picture("Curtain", curtain.gameObject).gameObject;
            curtain.curtain.SetActive(false);
            Keep(Add<StatusCheck>("StatusCheck"));
            PushScheduler push = Add<PushScheduler>("PushScheduler");
            push.gameObject.AddComponent<CyPush>();
            Keep(push);

            Camera camera = Add<Camera>("Camera");
            camera.gameObject.AddComponent<CameraManager>();
            GameObject effect = Host.Prefab("TapEffect");
            effect.AddComponent<TapEffect>();
            effect.AddComponent<SpriteRenderer>();
            TapEffectManager tapEffects = Add<TapEffectManager>("TapEffectManager");
            tapEffects.EffectObject = effect;
            // The tap effect manager and the particle trail share the camera and a threshold of
            // 0.3.
            tapEffects.thresholdTime = 0.3f;
            tapEffects.camera = camera;
            GameObject particles = Obj("ParticleSortingLayer");
            particles.AddComponent<ParticleSystem>();
            particles.AddComponent<Renderer>();
            ParticleSortingLayer trail = particles.AddComponent<ParticleSortingLayer>();
            trail.camera = camera;
            trail.thresholdTime = 0.3f;
        });
    }

    static List<GameObject> Clips(string name, int count)
    {
        var clips = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            // Object and clip share one name, such as se_4, so a playing sound shows under that
            // name.
            GameObject go = Host.Prefab(name + "_" + i);
            go.AddComponent<AudioSource>().clip = new AudioClip(name + "_" + i);
            clips.Add(go);
        }
        return clips;
    }

    static void Title()
    {
        GameObject canvas = Obj("Canvas");
        Picture("TapToStart", canvas).gameObject.AddComponent<TapToStart>();
        Obj("Version", canvas).AddComponent<ShowVersion>().version = Label("VersionText", canvas);
        Obj("UserID", canvas).AddComponent<ShowUserID>().userID = Label("UserIDText", canvas);
        MoveCloud cloud = Picture("Cloud", canvas).gameObject.AddComponent<MoveCloud>();
        cloud.rect = (RectTransform)cloud.transform;
        Image logo = Picture("Logo", canvas);
        Picture("UISlime", canvas).gameObject.AddComponent<UISlime>()._parent = logo.transform;
        canvas.AddComponent<TitleME>();
        Obj("Banner").AddComponent<ZucksAdStartShowBanner>();
        // The start button moves to StageSelect through the curtain.
        ButtonObj("StartButton", canvas, () => MoveScene("StageSelect"))
            .AddComponent<StartButton>();

        GameObject debug = Obj("DebugPanel", canvas);
        debug.AddComponent<DEBUG_Display>();
        // Each of these debug scripts gets a button that calls its Click.
        foreach (Type t in new[] { typeof(DEBUG_BackToTitle), typeof(DEBUG_DeleteUserID), typeof(DEBUG_DelteOmotenashiID), typeof(DEBUG_FlickReverse),
            typeof(DEBUG_IncrementClearCount), typeof(DEBUG_KamTest), typeof(DEBUG_Record), typeof(DEBUG_Share), typeof(DEBUG_Stop) })
        {
            ScriptButton(t, debug);
        }
        // The same debug script is put on two buttons, each bound to a different method by name.
        ScriptButton(typeof(DEBUG_TutorialAButton), debug, "TEST_NormalButtonClick", "TEST_NormalButton");
        ScriptButton(typeof(DEBUG_TutorialAButton), debug, "TEST_ReverseButtonClick", "TEST_ReverseButton");
        ((DEBUG_NORMALHARD)ScriptButton(typeof(DEBUG_NORMALHARD), debug)).text = Label("NormalHardText", debug);
        ((DEBUG_PaladinOnOff)ScriptButton(typeof(DEBUG_PaladinOnOff), debug)).text = Label("PaladinText", debug);
        Obj("Back", debug).AddComponent<Back>();
    }

    static void StageSelect()
    {
        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<StageSelectManager>();
        canvas.AddComponent<MenuBGM>();
        RectTransform map = (RectTransform)Obj("StageMap", canvas).transform;

        GameObject popUp = Obj("SelectPopUp", canvas);
        SelectPopUpManager popUpManager = popUp.AddComponent<SelectPopUpManager>();
        popUpManager.rectComponent = (RectTransform)popUp.transform;
        GameObject panel = Obj("SelectPanel", popUp);
        SelectPanelManager select = panel.AddComponent<SelectPanelManager>();
        select.rectTransform = (RectTransform)panel.transform;
        // The select panel has eight stage sprites and a pop-up animator; when HidePopUp ends,
        // OnDown is called.
        select.imageComponent = Picture("StageImage", panel);
        select.image = Sprites("stage", 8);
        select.anim = PopUpAnimator(panel);
        select.anim.SetEndEvent("HidePopUp", "OnDown");
        select._parent = popUpManager;
        select.sib = map;
        select.hardModeReleasePoint = 5000;
        for (int i = 0; i < 8; i++)
        {
            // The copy is needed because each lambda would otherwise capture the one loop variable
            // and every icon would select stage 8.
            int stage = i;
            // StageIcon1 to StageIcon8 call SelectStage with 0 to 7.
            ButtonObj("StageIcon" + (i + 1), map.gameObject, () => select.SelectStage(stage));
        }

        ExtraLockedPanel locked = Obj("ExtraLockedPanel", canvas, false).AddComponent<ExtraLockedPanel>();
        locked.text = Label("ExtraLockedText", locked.gameObject);
        ButtonObj("ExtraLockedClose", locked.gameObject, locked.CloseClick);
        // The lambda reads select.modeSwitchButton when clicked, so it can be assigned two lines
        // below.
        GameObject switchButton = ButtonObj("SwitchButton", panel, () => select.modeSwitchButton.OnClick());
        select.switchModeButton = switchButton.GetComponent<Button>();
        select.modeSwitchButton = switchButton.AddComponent<NormalExtraSwitchButton>();
        select.modeSwitchButton.extraLockedPanel = locked;
        ButtonObj("ClosePanel", panel, () => select.SetDown());

        select.selcetPopup = Obj("Popup", panel, false);
        // Ids 0 to 5 become SelectId1 to SelectId6 and id 6 becomes the endless button.
        for (int id = 0; id <= 6; id++) SelectButton(select.selcetPopup, id);
        Add<TutorialMark>("TutorialMark", select.selcetPopup).tutorialMark = Picture("TutorialMarkImage", select.selcetPopup);
        PanelIcon icon = Picture("PanelIcon", panel).gameObject.AddComponent<PanelIcon>();
        icon.iconImage = Sprites("icon", 8);
        // Icon sizes run from 100 wide for stage 0 to 170 wide for stage 7, all 100 tall.
        icon.size = Enumerable.Range(0, 8).Select(i => new Vector2(100 + 10 * i, 100)).ToArray();

        RankingPanel ranking = Obj("RankingPanel", canvas, false).AddComponent<RankingPanel>();
        ranking.rank1 = Label("Rank1", ranking.gameObject);
        ranking.rank2 = Label("Rank2", ranking.gameObject);
        ranking.rank3 = Label("Rank3", ranking.gameObject);
        ranking.globalRankText = Label("GlobalRankText", ranking.gameObject, "世界ランキング").gameObject;
        ranking.globalRank = Label("GlobalRank", ranking.gameObject);
        ButtonObj("RankingClose", ranking.gameObject, ranking.RankingPanelCloseClick);
        ButtonObj("RankingButton", panel, () => ranking.RankingPanelOnClick());

        for (int side = 0; side < 2; side++)
        {
            StageScrollButton scroll = ButtonObj(side == 0 ? "ScrollLeft" : "ScrollRight", canvas).AddComponent<StageScrollButton>();
            scroll.scrollPanel = map;
            scroll.selfRect = (RectTransform)scroll.transform;
            // The left button gets an addPos of 400 and the right one -400.
            scroll.addPos = side == 0 ? 400 : -400;
        }
        Config(canvas);
        ScriptButton(typeof(DebugButton), canvas, "OnClickDebugButton");
    }

    static void SelectButton(GameObject popup, int id)
    {
        // The endless button is made with id 0 and ENDLESS mode; the others keep their id in
        // NORMAL mode, and all lead to the Stage scene.
        bool endless = id == 6;
        SelectId button = ButtonObj(endless ? "SelectEndless" : "SelectId" + (id + 1), popup).AddComponent<SelectId>();
        button.rectComponent = (RectTransform)button.transform;
        button.buttonComponent = button.GetComponent<Button>();
        button.imageComponent = button.GetComponent<Image>();
        button.textComponent = Label(button.name + "Text", button.gameObject);
        button.id = endless ? 0 : id;
        button.stageMode = endless ? GAMEMODE.ENDLESS : GAMEMODE.NORMAL;
        button.nextScene = "Stage";
        button.sprite = Sprites("stageButton", 8);
        button.lockSprite = Sprites("lockedButton", 8);
        button.se = SEID.se_SYSTEM_DECIDE;
        // The endless button shows an EndlessMark, and each normal one a clear mark named after
        // it.
        if (endless) button.endlessComponent = Picture("EndlessMark", button.gameObject).gameObject;
        else button.clearMark = Picture(button.name + "Clear", button.gameObject).gameObject;
        // Clicking a select button calls ClickIdButton on its own SelectId.
        onClick[button.gameObject] = button.ClickIdButton;
    }

    static void Config(GameObject canvas)
    {
        GameObject panel = Obj("ConfigPanel", canvas);
        ConfigManager config = panel.AddComponent<ConfigManager>();
        // The animator is not stored, but it stays on the panel with isHide set so the config
        // panel starts hidden.
        PopUpAnimator(panel);
        // Tab 0 holds the flick setting; tab 1 holds the microphone and movie controls and starts
        // inactive.
        config.tab = new[] { Obj("SoundTab", panel), Obj("MovieTab", panel, false) };
        config.tabButton = new[] { ButtonObj("TabButton1", panel, config.TabButton1Click).GetComponent<Image>(),
            ButtonObj("TabButton2", panel, config.TabButton2Click).GetComponent<Image>() };
        config.tabImage = Sprites("tab", 2);
        config.flickButton = ButtonObj("FlickButton", config.tab[0], config.FlickButtonClick).GetComponent<Image>();
        config.flickImage = new[] { new Sprite("flickNormal"), new Sprite("flickReverse") };
        config.cover = Obj("Cover", canvas);
        ButtonObj("ConfigButton", canvas, config.SetUp);
        ButtonObj("ConfigClose", panel, config.SetDown);

        // The microphone controls are wired to MicConfig on tab 1, with on and off sprites, a
        // status label and a warning object.
        MicConfig mic = config.tab[1].AddComponent<MicConfig>();
        GameObject micButton = ButtonObj("MicButton", config.tab[1], mic.Click);
        mic.micButton = micButton.GetComponent<Button>();
        mic.micButtonImage = micButton.GetComponent<Image>();
        mic.on = new Sprite("micOn");
        mic.off = new Sprite("micOff");
        mic.micStatusText = Label("MicStatus", config.tab[1]);
        mic.micWarning = Obj("MicWarning", config.tab[1]);

        // The movie panel starts inactive and is opened by MovieButton on tab 1.
        MovieConfigPanel movie = Obj("MovieConfigPanel", canvas, false).AddComponent<MovieConfigPanel>();
        ButtonObj("MovieButton", config.tab[1], movie.MovieConfigPanelOn);
        ButtonObj("MovieOnOffButton", movie.gameObject, movie.OnOffClick).AddComponent<MovieOnOffButton>().imageList =
            new[] { new Sprite("recOff"), new Sprite("recOn") };
        ButtonObj("WatchMovieButton", movie.gameObject, movie.ShowMovieClick);
        ButtonObj("MovieClose", movie.gameObject, movie.MovieConfigPanelClose);
    }

    static void Story()
    {
        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<StoryBGM>();
        StoryManager story = Obj("StoryManager", canvas).AddComponent<StoryManager>();
        story.imageBoard = Picture("ImageBoard", canvas).gameObject;
        story.slimeBoard = Picture("SlimeBoard", canvas).gameObject;
        story.slimeBoard.SetActive(false);
        story.blackBoard = Picture("BlackBoard", canvas).gameObject;
        story.msgBox = Obj("MessageBox", canvas, false);
        story.charName = Label("CharName", story.msgBox).gameObject;
        story.msg = Label("Message", story.msgBox).gameObject;
        story.messageWait = Obj("MessageWait", story.msgBox);
        // This button shows or hides the message box by flipping its own active flag.
        story.msgonoffButton = ButtonObj("MessageOnOff", canvas, () => story.msgBox.SetActive(!story.msgBox.activeSelf));
        story.story = StoryText.Stories();
        // Taps on the full-screen area reach the story manager's object, and Touch clicks this
        // area for any short touch.
        Obj("TapArea", canvas).AddComponent<isTapped>().manager = story.gameObject;
    }

    /// <summary>The 7x7 stage (700 px a side) with its attack manager, under the background.</summary>
    static AttackManager Board(GameObject canvas)
    {
        // The board's 700 px size gives 100 px per cell, which is what Show assumes when it turns
        // positions into cells.
        GameObject stage = Picture("Stage", canvas).gameObject;
        ((RectTransform)stage.transform).sizeDelta = new Vector2(700, 700);
        AttackManager attack = stage.AddComponent<AttackManager>();
        attack.attackPanel = Host.Prefab("AttackPanel");
        attack.attackPanel.AddComponent<Image>();
        return attack;
    }

    static GameObject Prefab<T>(string name) where T : Component
    {
        GameObject prefab = Host.Prefab(name);
        // Enemy and gimmick prefabs get a sprite named after themselves, so copies show under that
        // name.
        prefab.AddComponent<Image>().sprite = new Sprite(name);
        prefab.AddComponent<T>();
        return prefab;
    }

    static A_Player_Tutorial Slime(string name, AttackManager stage)
    {
        // Slimes are children of the board, because A_Player reads its parent's size to place
        // itself.
        A_Player_Tutorial slime = Picture(name, stage.gameObject).gameObject.AddComponent<A_Player_Tutorial>();
        slime.gameObject.AddComponent<Animator>();
        return slime;
    }

    /// <summary>
    /// The flag picks TutorialA, which gets a Next button to TutorialC, or Stage, which gets an
    /// interstitial and the hidden result panels.
    /// </summary>
    static void StageGame(bool stage)
    {
        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<BattleBGM>();
        Label("EnemyCount", canvas).gameObject.AddComponent<ScoreDraw>();
        A_TutorialManager manager = Obj("TutorialManager").AddComponent<A_TutorialManager>();
        manager.bgImageComponent = Picture("Background", canvas);
        manager.bgRectComponent = (RectTransform)manager.bgImageComponent.transform;
        manager.attackManager = Board(canvas);
        manager.stageImageComponent = manager.attackManager.GetComponent<Image>();
        manager.stageRectComponent = (RectTransform)manager.attackManager.transform;
        manager.playerComponent = Slime("Slime", manager.attackManager);
        manager.playerRectComponent = (RectTransform)manager.playerComponent.transform;
        manager.playerAnimComponent = manager.playerComponent.GetComponent<Animator>();
        manager.fakePlayer = Slime("FakeSlime", manager.attackManager);
        // Nine enemy prefabs and eight gimmick prefabs, each in the order of these names.
        manager.enemy = new[] { "Knight", "Witch", "Archer", "Clown", "Paladin", "Ninja", "Bomber", "Sage", "Bomb" }.Select(Prefab<Actor>).ToArray();
        manager.stageGimick = new[] { "SlimeFloor", "QuickSand", "Ivy", "MovePanel", "Pole", "Herb", "Lava", "Orb" }.Select(Prefab<GimickBase>).ToArray();
        manager.bgImage = Sprites("background", 8);
        manager.stageImage = Sprites("stage", 8);
        // Two caption boxes, each holding a text; the first is wired to the tutorialText1 fields
        // and the second to the tutorialText2 fields.
        for (int i = 1; i <= 2; i++)
        {
            RectTransform caption = (RectTransform)Picture("Caption" + i, canvas).transform;
            Text text = Label("CaptionText" + i, caption.gameObject);
            if (i == 1)
            {
                manager.tutorialText1Rect = caption;
                manager.tutorialText1Text = text;
                manager.tutorialText1TextRect = (RectTransform)text.transform;
            }
            else
            {
                manager.tutorialText2Rect = caption;
                manager.tutorialText2Text = text;
                manager.tutorialText2TextRect = (RectTransform)text.transform;
            }
        }
        ScriptButton(typeof(DEBUG_SkipTutorial), canvas);
        if (!stage)
        {
            ButtonObj("NextButton", canvas, () => MoveScene("TutorialC"));
            return;
        }

        Obj("Interstitial").AddComponent<ZucksAdStartShowInterstitial>();
        GameObject result = Obj("Result", canvas, false);
        ShowScore show = Obj("ScorePanel", result).AddComponent<ShowScore>();
        show.score = Label("Score", show.gameObject).gameObject;
        show.rank1 = Label("Best1", show.gameObject).gameObject;
        show.rank2 = Label("Best2", show.gameObject).gameObject;
        show.rank3 = Label("Best3", show.gameObject).gameObject;
        ResultPanel endless = Obj("EndlessPanel", result).AddComponent<ResultPanel>();
        endless.score = Label("EndlessScore", endless.gameObject);
        Text[] ranks = new[] { "Rank1", "Rank2", "Rank3", "Rank1Text", "Rank2Text", "Rank3Text" }
            .Select(name => Label(name, endless.gameObject, name.EndsWith("Text") ? name.Substring(4, 1) + "位" : "")).ToArray();
        foreach (Text rank in ranks) rank.gameObject.AddComponent<Animator>();
        endless.rank1 = ranks[0];
        endless.rank2 = ranks[1];
        endless.rank3 = ranks[2];
        endless.rank1Text = ranks[3];
        endless.rank2Text = ranks[4];
        endless.rank3Text = ranks[5];
        endless.globalRank = Label("GlobalRank", endless.gameObject);
        endless.globalRankText = Label("GlobalRankText", endless.gameObject, "世界ランキング");
        // The global rank and its caption start hidden.
        endless.globalRank.gameObject.SetActive(false);
        endless.globalRankText.gameObject.SetActive(false);
    }

    static void TutorialC()
    {
        GameObject canvas = Obj("Canvas");
        TutorialManagerC manager = Obj("TutorialManager").AddComponent<TutorialManagerC>();
        manager.canvas = canvas;
        manager.bg = Picture("Background", canvas).gameObject;
        manager.attackManager = Board(canvas);
        manager.stage = manager.attackManager.gameObject;
        manager.stageRectComponent = (RectTransform)manager.stage.transform;
        manager.bgImage = new Sprite("background0");
        manager.stageImage = new Sprite("stage0");
        A_Player slime = Picture("Slime", manager.stage).gameObject.AddComponent<A_Player>();
        slime.startUvPos = new Vector2(5, 4);
        // The same slime fills both player fields.
        manager.player = manager.playerComponent = slime;
        manager.enemy = Prefab<Actor>("Knight");
        Label("EnemyCount", canvas).gameObject.AddComponent<ScoreDraw>();
        manager.arrow = Picture("Arrow", canvas).gameObject;
        manager.arrow.SetActive(false);
        manager.msgBox = Picture("MessageBox", canvas).gameObject;
        manager.msg = Label("Message", manager.msgBox);
        manager.colorMsg = Label("ColorMessage", manager.msgBox, "青: 攻撃の予告 / 赤: 攻撃").gameObject;
        manager.colorMsg.SetActive(false);
        manager.tutorialFinger = Picture("Finger", canvas).gameObject;
        manager.tutorialFingerAnimator = manager.tutorialFinger.AddComponent<Animator>();
        manager.tutorialFinger.SetActive(false);
        manager.gameFinishedPanel = Label("Finished", canvas, "ステージクリア！").gameObject;
        manager.gameFinishedPanel.SetActive(false);
        // The finish panel's button leads back to StageSelect.
        ButtonObj("StageSelectButton", manager.gameFinishedPanel, () => MoveScene("StageSelect"));
        ScriptButton(typeof(DEBUG_SkipTutorial), canvas);
        Obj("TapArea", canvas).AddComponent<isTapped>().manager = manager.gameObject;
    }

    static void Maintenance()
    {
        GameObject canvas = Obj("Canvas");
        canvas.AddComponent<Mainenance>().errText = Label("ErrorText", canvas);
    }

    // ---- running

    /// <summary>Runs frames for the given time.</summary>
    public static void Run(float seconds)
    {
        // Frame count is seconds / 0.02, rounded, but at least one: wait 1 runs 50 frames, and
        // wait 0.005 rounds to 0 and still runs one.
        for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FrameTime)); i++) Frame();
    }

    /// <summary>
    /// Game time always advances by exactly FrameTime; when paced, the thread sleeps away the rest
    /// of 20 ms, e.g. 15 ms after a 5 ms frame, and not at all after a slow one.
    /// </summary>
    public static void Frame()
    {
        var clock = Stopwatch.StartNew();
        Host.Frame(FrameTime);
        int rest = (int)(FrameTime * 1000 - clock.ElapsedMilliseconds);
        if (paced && rest > 0) Thread.Sleep(rest);
    }

    /// <summary>The scene object of that name, active or not.</summary>
    public static GameObject Find(string name) { return Host.SceneObjects().FirstOrDefault(go => go.name == name); }

    /// <summary>A touch that goes down, is held for the given time and comes up again, moved by the given distance; at the screen's centre unless told.</summary>
    public static void Touch(Vector3 move, Vector3? start = null, float hold = 0)
    {
        // Down and one frame, then frames for the hold, then up at start plus move, then one more
        // frame.
        Vector3 at = start ?? new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Host.SetMouse(true, true, false, at);
        Frame();
        if (hold > 0) Run(hold);
        Host.SetMouse(false, false, true, at + move);
        // the event system hands a tap to the full-screen tap area
        GameObject area = Find("TapArea");
        // Only the x and y of the move count; a tap has move zero and always reaches an active tap
        // area, while the 100 px swipes never do.
        if (((Vector2)move).magnitude < 50 && area != null && area.activeInHierarchy) Host.Click(area);
        Frame();
    }

    /// <summary>Clicks a button as the event system does, then, where it is interactable, METHOD on its components, or what its onClick calls.</summary>
    public static void Click(string name, string method = null, string arg = null)
    {
        GameObject go = Find(name);
        // A missing or inactive object throws, and Main prints its message.
        if (go == null || !go.activeInHierarchy) throw new ArgumentException("no active object " + name);
        Host.Click(go);
        Button button = go.GetComponent<Button>();
        // Host.Click still happens for a button that is not interactable, but nothing more is
        // called.
        if (button != null && !button.interactable) return;
        if (method == null)
        {
            if (onClick.TryGetValue(go, out Action action)) action();
        }
        else
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                // GetMethod finds public methods only; the first component that has one by that
                // name is used.
                MethodInfo m = c.GetType().GetMethod(method);
                if (m == null) continue;
                // Every parameter is converted from the same argument text, which is null when
                // none was given.
                object[] args = m.GetParameters().Select(p => Convert(arg, p.ParameterType)).ToArray();
                m.Invoke(c, args);
                return;
            }
            throw new ArgumentException(name + " has no method " + method);
        }
    }

    public static object Convert(string value, Type type)
    {
        // Enums are parsed by name; everything else goes through ChangeType with the invariant
        // culture, so "0.5" reads the same on any machine.
        if (type.IsEnum) return Enum.Parse(type, value);
        return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
    }
}
