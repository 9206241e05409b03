// The scenes "Loading", "Game" and "Empty", built in code where Unity loads them from scene files:
// the objects the scripts need, with their inspector fields. There is no art: a sprite is its name, a
// font a UIFont with its reading direction, an audio clip its name. Every widget is on the UI layer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AnimationOrTween;
using Drarevio.Game.LionRush;
using Drarevio.Game.LionRush.Message;
using Drarevio.Library.Data;
using Drarevio.Library.Localization;
using UnityEngine;
using static Drarevio.Game.LionRush.GameState;
using static Drarevio.Game.LionRush.GameTransitionEvent;

namespace GameStart
{
    /// <summary>
    /// Each scene is a tree of new GameObjects, made by the private building blocks at the end of
    /// the class. A builder runs when Engine loads its scene name, so Register has to run before
    /// the first load. Commands.Start calls Register and then loads "Loading".
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Node gives every object this layer unless a layer is passed. The game-world objects
        /// (root, states, runner, audio, cutscenes) pass layer 0 instead.
        /// </summary>
        private const int UILayer = 11;

        /// <summary>
        /// Maps each scene name to its builder. "Empty" builds nothing, so loading it leaves a
        /// scene without objects.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene("Loading", BuildLoading);
            Engine.RegisterScene("Game", BuildGame);
            Engine.RegisterScene("Empty", () => { });
        }

        /// <summary>
        /// The loading scene has two states. Init holds the data loader and the language options,
        /// and on InitComplete it moves to Loading, which drives the tip text and the progress bar.
        /// </summary>
        private static void BuildLoading()
        {
            Node("MainController", null).AddComponent<MainController>();
            var root = Root();
            // State makes a child of the root named "Init", with one transition child named
            // "InitComplete>Loading".
            var init = State<GameStateInit>(root, Init, (InitComplete, Loading));
            root.GetComponent<GameRoot>().InitialState = init;
            var data = init.gameObject.AddComponent<GameDataLoaderAssistant>();
            data.ConfigurationJsonData = (TextAsset)Resources.Load("configuration");
            // Directory.GetFiles gives no set order, so the paths are sorted first and the list
            // comes out the same on every run. Each file is then loaded by its name without
            // extension under "Database/"; for example, Database/quests.json loads as
            // "Database/quests".
            data.JsonDataList = Directory.GetFiles(Path.Combine(Resources.Folder, "Database")).OrderBy(each => each)
                .Select(each => (TextAsset)Resources.Load("Database/" + Path.GetFileNameWithoutExtension(each))).ToList();
            var languages = init.gameObject.AddComponent<LanguageOptions>();
            languages.DefaultLanguage = LanguageType.English;
            // Font marks each font DontDestroyOnLoad, so both fonts built here outlive the Loading
            // scene and are still there in Game.
            languages.DefaultFont = Font("FontLatin", UIFont.ReadDirection.LTR);
            // The English link reuses the default font's object rather than building a second
            // English font, so both names point to one UIFont.
            languages.LanguagePrefabLinks = new List<LanguageObjectLink>
            {
                new LanguageObjectLink { Language = LanguageType.English, Object = languages.DefaultFont.gameObject },
                new LanguageObjectLink { Language = LanguageType.Hebrew, Object = Font("FontHebrew", UIFont.ReadDirection.RTL).gameObject },
            };

            var loading = State<GameStateLoading>(root, Loading);
            // This scene gets its own UIRoot. Commands finds panels through UIRoot.list, so this
            // Loading panel is what the screen command shows before Game loads.
            var panel = Panel("Loading", UIRootNode());
            loading.gameObject.AddComponent<LoadingMessagesController>().MessageLocalizable = Text("Tip", panel);
            var bar = loading.gameObject.AddComponent<LoadingSceneBar>();
            // The fill starts at width zero with 400 as its full size. Describe prints a width
            // other than 100, so the screen command first shows "Bar <loading_bar> 0px".
            bar.BarFill = Sprite("Bar", panel, "loading_bar");
            bar.BarFill.width = 0;
            bar.SizeFull = 400;
        }

        /// <summary>
        /// Builds the game state machine first, then the runner, audio and cutscenes, then the UI.
        /// The guest path follows the transitions: Init, AuthenticationModeSelection (PlayAsGuest),
        /// CharacterSelectionIntro (EndCharacterSelectionIntro), CharacterSelection
        /// (StartGameplayIntro), IntroGamePlay (StartGame), InGamePlay (EndGame), ReviveOption
        /// (EndGame), ScoreSummary.
        /// </summary>
        private static void BuildGame()
        {
            var root = Root();
            var gameRoot = root.GetComponent<GameRoot>();
            gameRoot.InitialState = State<GameStateInit>(root, Init, (InitComplete, AuthenticationModeSelection));
            State<GameStateAuthenticationModeSelection>(root, AuthenticationModeSelection, (AttemptLogin, AuthenticationLogin), (PlayAsGuest, CharacterSelectionIntro));
            State<GameStateAuthenticationRegister>(root, AuthenticationRegister);
            State<GameStateAuthenticationLogin>(root, AuthenticationLogin, (LoginSuccess, CharacterSelectionIntro), (LoginFailure, AuthenticationModeSelection));
            State<GameStateCharacterSelectionIntro>(root, CharacterSelectionIntro, (EndCharacterSelectionIntro, CharacterSelection));
            // Each View event from the character selection opens one menu state, and each of those
            // menus lists Previous as its way back here.
            var selection = State<GameStateCharacterSelection>(root, CharacterSelection, (StartGameplayIntro, IntroGamePlay),
                (ViewOptions, MainMenuOptions), (ViewProgress, MainMenuProgress), (ViewDailyspin, MainMenuDailyspin));
            State<GameStatePlayIntro>(root, IntroGamePlay, (StartGame, InGamePlay));
            State<GameStatePlay>(root, InGamePlay, (PauseGame, Pause), (EndGame, ReviveOption));
            State<GameStateGamePause>(root, Pause, (ContinueGame, InGamePlay), (Quit, GameState.GameOver));
            State<GameStateGameReviveOption>(root, ReviveOption, (Revive, Restart), (EndGame, ScoreSummary));
            // A revive and a retry both pass through Restart, which sends either event straight on
            // to InGamePlay.
            State<GameStateRestart>(root, Restart, (Revive, InGamePlay), (Retry, InGamePlay));
            var summary = State<GameStateScoreSummary>(root, ScoreSummary, (Retry, Restart), (AttemptLogin, AuthenticationLogin),
                (ViewOptions, MainMenuOptions), (ViewProgress, MainMenuProgress), (ViewDailyspin, MainMenuDailyspin), (GoHome, GameState.GameOver));
            // The sign-in suggestion sits on two state objects, the score summary and the daily
            // spin.
            summary.gameObject.AddComponent<SignInSuggestionAssistant>();
            var options = State<GameStateGameOptions>(root, MainMenuOptions, (Previous, CharacterSelection), (GoHome, GameState.GameOver), (AttemptLogin, AuthenticationLogin));
            options.gameObject.tag = "GameStateOptions";
            State<GameStateGameProgress>(root, MainMenuProgress, (Previous, CharacterSelection), (GoHome, GameState.GameOver));
            State<GameStateGameDailySpin>(root, MainMenuDailyspin, (Previous, CharacterSelection), (GoHome, GameState.GameOver), (AttemptLogin, AuthenticationLogin))
                .gameObject.AddComponent<SignInSuggestionAssistant>();
            State<GameStateGameOver>(root, GameState.GameOver, (Quit, CharacterSelectionIntro));

            BuildRunner();
            BuildAudio();
            gameRoot.Cutscenes = BuildCutscenes();

            // The game scene builds a fresh UIRoot whose camera carries UICamera. The tap command
            // reaches widgets through UICamera.Tap.
            var ui = UIRootNode();
            ui.AddComponent<FrontEndAssistant>();
            var camera = Node("UICamera", ui);
            camera.AddComponent<Camera>();
            camera.AddComponent<UICamera>();
            camera.AddComponent<UICameraMask>();

            // Grouped returns the panel that scales in, so the logo sprite goes inside the part
            // that the LogoDisplay message shows and hides.
            var logo = Grouped(ui, GameMessageKey.LogoDisplay, "Logo");
            Sprite("LogoImage", logo, "logo");

            var mode = Presented(ui, GameMessageKey.AuthenticationMode);
            // The two buttons raise PlayAsGuest and AttemptLogin, which are the two events the
            // AuthenticationModeSelection state lists as its transitions.
            Button("Guest", mode.gameObject, () => mode.OnActionRequested(PlayAsGuest));
            Button("SignIn", mode.gameObject, () => mode.OnActionRequested(AttemptLogin));

            var characters = Presented(ui, GameMessageKey.CharacterSelection);
            // The scroll buttons get no click handler here. They are only handed to the selection
            // state as fields.
            selection.ScrollLeft = Button("ScrollLeft", characters.gameObject, null);
            selection.ScrollRight = Button("ScrollRight", characters.gameObject, null);
            Button("Play", characters.gameObject, () => characters.OnActionRequested(StartGameplayIntro));
            MenuButtons(characters);

            BuildHUD(ui);
            // Continue and Quit raise the two events the Pause state lists, going back to
            // InGamePlay or on to GameOver.
            var pause = Presented(ui, GameMessageKey.PauseGame);
            Button("Continue", pause.gameObject, () => pause.OnActionRequested(ContinueGame));
            Button("Quit", pause.gameObject, () => pause.OnActionRequested(Quit));

            var reviveDialog = Grouped(ui, GameMessageKey.ReviveOption, "ReviveDialog");
            var revive = reviveDialog.AddComponent<ReviveDialog>();
            // GetComponent finds the TweenScale that Grouped added to this panel, because
            // TweenScale is a UITweener.
            revive.Animator = reviveDialog.GetComponent<UITweener>();
            revive.TimerBar = Slider("TimerBar", reviveDialog);
            revive.ReviveTokenCount = Label("ReviveTokens", reviveDialog);
            // These buttons call the dialog's own methods directly instead of raising a state
            // event through a presentation delegate.
            Button("Revive", reviveDialog, revive.Revive);
            Button("NoThanks", reviveDialog, revive.GameOver);

            summary.ScoreBoard = BuildSummary(ui);
            var playMenu = Presented(ui, GameMessageKey.PlayMenu);
            // The Play button gets a Localizable label child so the assistant can change its text.
            // It raises Retry, which ScoreSummary sends to Restart.
            playMenu.gameObject.AddComponent<PlayMenuAssistant>().PlayButtonLabel =
                Text("Label", Button("Play", playMenu.gameObject, () => playMenu.OnActionRequested(Retry)).gameObject);
            Button("Home", playMenu.gameObject, () => playMenu.OnActionRequested(GoHome));
            MenuButtons(playMenu);

            BuildOptions(ui);
            BuildProgress(ui);
            BuildDailySpin(ui);
            BuildPopups(ui);
        }

        /// <summary>
        /// All three buttons raise View events. The character selection and score summary states
        /// both list these events, and this helper is used for those two panels.
        /// </summary>
        private static void MenuButtons(UIPresentationDelegate panel)
        {
            Button("Options", panel.gameObject, () => panel.OnActionRequested(ViewOptions));
            Button("Progress", panel.gameObject, () => panel.OnActionRequested(ViewProgress));
            Button("Spin", panel.gameObject, () => panel.OnActionRequested(ViewDailyspin));
        }

        /// <summary>A menu goes back where it was opened from: the character selection, or home from the score summary.</summary>
        private static void BackButton(UIPresentationDelegate panel)
        {
            // The previous state is read at click time, not at build time. For example, options
            // opened from the character selection leaves PreviousStateID equal to
            // CharacterSelection.Name(), so Back raises Previous; opened from the score summary,
            // Back raises GoHome, which leads to GameOver.
            Button("Back", panel.gameObject, () => panel.OnActionRequested(
                GameRoot.GameFSM.PreviousStateID == CharacterSelection.Name() ? Previous : GoHome));
        }

        /// <summary>
        /// The runner objects are game-world objects, so each is made on layer 0 at the scene root.
        /// </summary>
        private static void BuildRunner()
        {
            var manager = Node("GameManager", null, 0);
            manager.AddComponent<GameManager>();
            manager.AddComponent<InfiniteObjectHistory>();
            manager.AddComponent<DataManager>();
            manager.AddComponent<InputController>();
            var generator = Node("InfiniteObjectGenerator", null, 0).AddComponent<InfiniteObjectGenerator>();
            var platform = Node("Platform", generator.gameObject, 0);
            // The template platform is switched off, so its components do not run as a platform in
            // play.
            platform.SetActive(false);
            platform.AddComponent<PlatformAssistant>().PlatformAssistantType = PlatformType.PlatformLong;
            // The template is whatever PlatformObject component the object holds once
            // PlatformAssistant has been added. If there is none, GetComponent gives null.
            generator.PlatformTemplate = platform.GetComponent<PlatformObject>();
            Node("Player", null, 0).AddComponent<PlayerController>();
            var camera = Node("MainCamera", null, 0);
            camera.AddComponent<Camera>();
            camera.AddComponent<CameraController>();
        }

        /// <summary>
        /// Holds one clip list for each sound enum. The three player factories are children of the
        /// Audio object and share the pool through the manager.
        /// </summary>
        private static void BuildAudio()
        {
            var audio = Node("Audio", null, 0);
            var pool = audio.AddComponent<AudioClipPool>();
            pool.BGMList = Clips<BGMType>();
            pool.SFXAmbient = Clips<SFXAmbientType>();
            pool.SFXCommon = Clips<SFXCommon>();
            pool.SFXFall = Clips<SFXFall>();
            pool.SFXPowerUp = Clips<SFXPowerUp>();
            pool.SFXPowerDown = Clips<SFXPowerDown>();
            pool.SFXShoot = Clips<SFXShoot>();
            pool.SFXFrontEnd = Clips<SFXFrontEnd>();
            var manager = audio.AddComponent<AudioPlayerManager>();
            manager.AudioPool = pool;
            manager.BGMPlayerFactory = Node("BGM", audio, 0).AddComponent<BGMPlayerFactory>();
            manager.SFXPlayerFactory = Node("SFX", audio, 0).AddComponent<SFXPlayerFactory>();
            manager.SFXAmbientPlayerFactory = Node("Ambient", audio, 0).AddComponent<AmbientPlayerFactory>();
        }

        private static List<AudioClip> Clips<T>()
        {
            // Enum.GetNames lists the members in order of their values. An enum with members A and
            // B gives two clips named "A" and "B", and a clip has no data beyond its name.
            return Enum.GetNames(typeof(T)).Select(each => new AudioClip(each)).ToList();
        }

        /// <summary>The PlayMaker cutscenes in CutsceneType order, with the states and events the code sends and reads.</summary>
        private static List<PlayMakerFSM> BuildCutscenes()
        {
            const string index = "ActiveCharacterIndex";
            // Intro starts inactive. Commands.Screen lists only cutscenes whose object is active
            // in the hierarchy, so Intro does not show there until something switches it on.
            var intro = Cutscene("Intro", false);
            intro.AddInt(index, 0);
            intro.AddState("idle");
            // Entering "intro" raises EndCharacterSelectionIntro through the FSM transition
            // action. After one second of Time.deltaTime the Wait action sends introEnded, which
            // moves to "Set Max".
            intro.AddState("intro", new Wait { time = 1f, finishEvent = "introEnded" }, new ActionFSMTransition { TransitionEvent = EndCharacterSelectionIntro });
            // The two Set states write the chosen character into ActiveCharacterIndex: 0 in "Set
            // Max" and 1 in "Set Leena".
            intro.AddState("Set Max", new SetIntValue { intVariable = index, intValue = 0 });
            intro.AddState("Set Leena", new SetIntValue { intVariable = index, intValue = 1 });
            // The run state starts the in-game music and raises StartGame, and half a second later
            // Wait sends "ran", which leads to "running".
            intro.AddState("run", new ActionCharacterSelection(), new ActionPlayBGM { BGM = BGMType.InGame },
                new Wait { time = 0.5f, finishEvent = "ran" }, new ActionFSMTransition { TransitionEvent = StartGame });
            intro.AddState("running");
            // A global transition: "reset" returns to idle from any state, so the intro can be
            // played again.
            intro.AddGlobalTransition("reset", "idle");
            intro.AddTransition("idle", "start", "intro");
            intro.AddTransition("intro", "introEnded", "Set Max");
            // With only two characters, previousCharacter and nextCharacter each just swap between
            // the two Set states, and "start" from either one leads to "run".
            intro.AddTransition("Set Max", "previousCharacter", "Set Leena");
            intro.AddTransition("Set Leena", "nextCharacter", "Set Max");
            intro.AddTransition("Set Max", "start", "run");
            intro.AddTransition("Set Leena", "start", "run");
            intro.AddTransition("run", "ran", "running");

            var theme = Cutscene("ThemeTransition", true);
            theme.AddState("idle");
            // Jumping runs the jump and section actions together, and after one second "landed"
            // returns the FSM to idle for the next theme change.
            theme.AddState("jump", new ActionJumpTrigger(), new ActionSectionTransition(), new Wait { time = 1f, finishEvent = "landed" });
            theme.AddTransition("idle", "jump", "jump");
            theme.AddTransition("jump", "landed", "idle");

            var fade = Cutscene("FadeCamera", true);
            fade.AddState("clear");
            fade.AddState("black");
            // The event names are GameStateGameOver's own constants, so the fade answers exactly
            // the strings defined in that class.
            fade.AddTransition("clear", GameStateGameOver.FadeCameraEventFadeIn, "black");
            fade.AddTransition("black", GameStateGameOver.FadeCameraEventFadeOut, "clear");

            var death = Cutscene("GameOver", false);
            death.AddState("idle");
            // "dying" runs the game-over action and raises EndGame, which the play state turns
            // into ReviveOption. "finished" then moves it to done.
            death.AddState("dying", new ActionGameOver(), new ActionFSMTransition { TransitionEvent = EndGame });
            death.AddState("done");
            death.AddTransition("idle", "die", "dying");
            death.AddTransition("dying", "finished", "done");

            var fog = Cutscene("Fog", true);
            fog.AddState("idle");
            return new List<PlayMakerFSM> { intro, theme, fade, death, fog };
        }

        private static PlayMakerFSM Cutscene(string name, bool active)
        {
            var cutscene = Node(name, null, 0);
            // Sets whether the cutscene object starts active. Intro and GameOver start off; the
            // others start on.
            cutscene.SetActive(active);
            return cutscene.AddComponent<PlayMakerFSM>();
        }

        private static void BuildHUD(GameObject ui)
        {
            // The HUD is one panel holding the top bar, the power-up icon, the speech bubble and
            // the tutorial. Each animated part gets a TweenScale that starts at zero scale.
            var hud = Panel("HUD", ui);
            var controller = hud.AddComponent<HUDController>();
            controller.UIAnimator = hud.AddComponent<UIPlayAnimation>();
            controller.HUDTop = Node("HUDTop", hud);
            var left = Node("TopLeft", controller.HUDTop);
            controller.TopLeftAnimator = Tween(left);
            controller.StepCount = Label("Steps", left);
            controller.OrbCount = Label("Orbs", left);
            controller.MultiplierObject = Node("Multiplier", left);
            controller.MultiplierCount = Label("MultiplierCount", controller.MultiplierObject);
            controller.ReviveTokenObject = Node("ReviveToken", left);
            controller.ReviveTokenCount = Label("ReviveTokenCount", controller.ReviveTokenObject);
            var right = Node("TopRight", controller.HUDTop);
            controller.TopRightMenuAnimator = Tween(right);
            Button("PauseButton", right, () => controller.TriggerAction(PauseGame));

            // The icon starts without a sprite name. The atlas added to the HUD lists one sprite
            // for each PowerUpNPCType except None, named by the type's descriptor primary key.
            controller.IconActivePowerUpNPC = Sprite("PowerUp", hud, null);
            Tween(controller.IconActivePowerUpNPC.gameObject);
            var atlas = hud.AddComponent<UIAtlas>();
            atlas.spriteList = Enum.GetValues(typeof(PowerUpNPCType)).Cast<PowerUpNPCType>().Where(each => each != PowerUpNPCType.None)
                .Select(each => new UISpriteData { name = each.GetDescriptor().PrimaryKey }).ToList();
            controller.IconActivePowerUpNPC.atlas = atlas;
            controller.PowerUpMeter = Slider("PowerUpMeter", controller.IconActivePowerUpNPC.gameObject);
            controller.SpeechBubble = Sprite("SpeechBubble", hud, "speech_bubble");
            Tween(controller.SpeechBubble.gameObject);
            controller.Speech = Text("Speech", controller.SpeechBubble.gameObject);

            // The tutorial starts off. By the TutorialType descriptors, a hint gives a text key
            // and, for all but GoodLuck, an icon sprite; the Animation on the finger is the one
            // for playing clips.
            controller.TutorialPanel = Node("Tutorial", hud);
            controller.TutorialPanel.SetActive(false);
            controller.TutorialIcon = Sprite("TutorialIcon", controller.TutorialPanel, null);
            Tween(controller.TutorialIcon.gameObject);
            controller.TutorialText = Text("TutorialText", controller.TutorialPanel);
            controller.TutorialFinger = Sprite("TutorialFinger", controller.TutorialPanel, "tutorial_finger");
            controller.TutorialFingerAnimator = controller.TutorialFinger.gameObject.AddComponent<Animation>();

            // The quest indicator is placed on the UI root, outside the HUD panel. Its badge has
            // its own UIPanel, so Shown can find a panel for the badge's widgets.
            var quest = Node("QuestAchievementIndicator", ui).AddComponent<QuestHUDIndicator>();
            var badge = Node("QuestBadge", quest.gameObject);
            badge.SetActive(false);
            badge.AddComponent<UIPanel>();
            Tween(badge);
            quest.Animator = quest.gameObject.AddComponent<UIPlayTween>();
            quest.Animator.tweenTarget = badge;
            // The badge is switched back off after its tween plays in reverse.
            quest.Animator.disableWhenFinished = DisableCondition.DisableAfterReverse;
            quest.BadgeIcon = Sprite("Badge", badge, null);
            quest.Message = Text("Message", badge);
        }

        private static DisplaySummary BuildSummary(GameObject ui)
        {
            var panel = Presented(ui, GameMessageKey.ScoreSummary).gameObject;
            var board = panel.AddComponent<DisplaySummary>();
            board.CharacterImage = Sprite("Character", panel, null);
            board.StepCounter = Label("Steps", panel);
            board.OrbCounter = Label("Orbs", panel);
            board.Score = Label("Score", panel);
            board.Coin = Label("Coins", panel);
            board.PortalCoin = Label("PortalCoins", panel);
            board.NewRecordIndicator = Node("NewRecordIndicator", panel).AddComponent<UIPlayTween>();
            board.NewRecordIndicator.tweenTarget = Sprite("NewRecord", board.NewRecordIndicator.gameObject, "new_record").gameObject;
            // The new-record sprite starts off and at zero scale, and only the tween on the
            // indicator brings it in.
            board.NewRecordIndicator.tweenTarget.SetActive(false);
            Tween(board.NewRecordIndicator.tweenTarget);
            var quests = Node("Quests", panel);
            board.QuestSummary = quests.AddComponent<QuestScoreSummary>();
            board.QuestSummary.Animator = Tween(quests);
            board.QuestSummary.GridDisplayer = quests.AddComponent<UIGrid>();
            // The objective list starts empty. The template row is switched off, so it is never
            // drawn as a row itself.
            board.QuestSummary.ObjectiveList = new List<QuestObjectiveView>();
            board.QuestSummary.ObjectiveViewTemplate = QuestRow(quests);
            board.QuestSummary.ObjectiveViewTemplate.gameObject.SetActive(false);
            return board;
        }

        /// <summary>
        /// A presented panel wraps a grouped list keyed to the same Options message. Each option is
        /// a button named after its parameter key.
        /// </summary>
        private static void BuildOptions(GameObject ui)
        {
            var panel = Presented(ui, GameMessageKey.Options);
            // The options are switched on each time the screen opens, so the display draws the saved options then (OnEnable).
            var content = Grouped(panel.gameObject, GameMessageKey.Options, "OptionList");
            var display = content.AddComponent<OptionToggleDisplay>();
            display.OptionIcons = new List<UISprite>();
            foreach (var option in new[] { GameMessageParameterKey.OptionsMusic, GameMessageParameterKey.OptionsSFX, GameMessageParameterKey.OptionsToggleTutorial,
                GameMessageParameterKey.OptionsGraphics, GameMessageParameterKey.OptionsLanguage, GameMessageParameterKey.OptionsLogin })
            {
                // Strips "Options" and then "Toggle" from the key's name. For example,
                // OptionsToggleTutorial gives "Tutorial" and OptionsSFX gives "SFX", so the
                // command is "tap Tutorial".
                var button = Button(option.ToString().Replace("Options", string.Empty).Replace("Toggle", string.Empty), content, null);
                var view = button.gameObject.AddComponent<OptionView>();
                view.MessageID = GameMessageKey.Options;
                view.MessageContent = option;
                EventDelegate.Add(button.onClick, view.OnOptionChanged);
                // The language button shows its language name in a label and gets no icon sprite.
                // So OptionIcons holds five sprites in the order Music, SFX, Tutorial, Graphics,
                // Login, and the index of Login is 4, not 5.
                if (option == GameMessageParameterKey.OptionsLanguage)
                {
                    Text("LanguageName", button.gameObject).gameObject.AddComponent<LanguageOptionLabel>();
                    continue;
                }
                display.OptionIcons.Add(button.gameObject.AddComponent<UISprite>());
            }
            display.LoginTitle = Text("LoginTitle", content);
            display.LoginDescription = Text("LoginDescription", content);
            BackButton(panel);
        }

        private static void BuildProgress(GameObject ui)
        {
            // Two tabbed views share one panel. The quest view lists objectives cloned from a
            // template, and the stats view holds the record labels.
            var panel = Presented(ui, GameMessageKey.Progress);
            var display = panel.gameObject.AddComponent<ProgressDisplay>();
            display.SubscribeMessageKey = GameMessageKey.Progress;
            // Both tabs join toggle group 1, and NGUI keeps only one toggle of a group on. The
            // quest tab starts on.
            var questTab = Toggle("QuestsTab", panel.gameObject, true);
            var statsTab = Toggle("StatsTab", panel.gameObject, false);

            display.QuestViewObject = Node("Quests", panel.gameObject);
            var quests = display.QuestProgressView = display.QuestViewObject.AddComponent<QuestListView>();
            quests.ToggleButton = questTab;
            // The multiplier and meter texts get fixed localization keys. The other Localizable
            // labels here are built without a key.
            quests.MultiplierDescription = Text("Multiplier", display.QuestViewObject, "progress_multiplier");
            quests.QuestProgress = Text("Completed", display.QuestViewObject, "progress_meter");
            quests.QuestProgressBar = Slider("CompletedBar", display.QuestViewObject);
            var list = Node("QuestList", display.QuestViewObject);
            list.AddComponent<QuestObjectiveViewAssistant>().ScrollView = list.AddComponent<UIScrollView>();
            quests.GridDisplayer = list.AddComponent<UIGrid>();
            quests.ObjectiveList = new List<QuestObjectiveView>();
            // The rows are clones of the template and take scale one; the template itself is not drawn.
            quests.ObjectiveViewTemplate = QuestRow(list);
            quests.ObjectiveViewTemplate.transform.localScale = Vector3.zero;

            display.StatsViewObject = Node("Stats", panel.gameObject);
            var stats = display.StatsProgressView = display.StatsViewObject.AddComponent<StatsView>();
            stats.ToggleButton = statsTab;
            stats.Highscore = Label("HighScore", display.StatsViewObject);
            stats.TotalSteps = Label("TotalSteps", display.StatsViewObject);
            stats.TotalOrbs = Label("TotalOrbs", display.StatsViewObject);
            stats.TotalCoin = Label("TotalCoins", display.StatsViewObject);
            stats.MostSteps = Label("MostSteps", display.StatsViewObject);
            stats.MostOrbs = Label("MostOrbs", display.StatsViewObject);
            stats.MostCoin = Label("MostCoins", display.StatsViewObject);
            // The tabs show one view at a time.
            EventDelegate.Add(questTab.onChange, () => display.QuestViewObject.SetActive(questTab.value));
            EventDelegate.Add(statsTab.onChange, () => display.StatsViewObject.SetActive(statsTab.value));
            // onChange fires only when a tab changes, so the stats view is switched off here to
            // match its tab starting off.
            display.StatsViewObject.SetActive(false);
            BackButton(panel);
        }

        private static void BuildDailySpin(GameObject ui)
        {
            // The wheel holds three prize slots. The timer follows the panel's tween, and a
            // confirm box is handed to the wheel.
            var panel = Presented(ui, GameMessageKey.DailySpin);
            var wheel = Node("Wheel", panel.gameObject).AddComponent<DailySpinWheel>();
            // Each slot carries its bonus type and amount, and the amount is also formatted into
            // the slot's sprite name.
            Slot(wheel.gameObject, "CoinSlot", SpinBonusType.FreeCoin, 50);
            Slot(wheel.gameObject, "MultiplierSlot", SpinBonusType.StepMultiplier, 2);
            Slot(wheel.gameObject, "TokenSlot", SpinBonusType.ReviveToken, 1);
            Button("SpinWheel", panel.gameObject, wheel.Spin);

            var timer = Node("Timer", panel.gameObject).AddComponent<DailySpinTimer>();
            timer.TimerBar = Slider("TimerBar", timer.gameObject);
            timer.TimerText = Text("TimerText", timer.gameObject);
            // The countdown to the next spin period shows once the panel is in, and stops as it leaves.
            EventDelegate.Add(panel.Animator.onFinished, () =>
            {
                if (panel.Animator.direction == Direction.Forward) timer.ShowTimer();
                else timer.StopTimer();
            });

            var confirm = Node("BonusConfirm", panel.gameObject).AddComponent<DailySpinBonusConfirm>();
            confirm.Animator = Tween(confirm.gameObject);
            confirm.BonusIcon = Sprite("BonusIcon", confirm.gameObject, null);
            confirm.BonusAmount = Label("BonusAmount", confirm.gameObject);
            confirm.Description = Text("Description", confirm.gameObject);
            Button("Confirm", confirm.gameObject, confirm.Confirm);
            wheel.BonusConfirm = confirm;

            BackButton(panel);
            // The backdrop is a presented panel of its own, with no content, keyed to UIBackDrop.
            Presented(ui, GameMessageKey.UIBackDrop);
        }

        private static void Slot(GameObject wheel, string name, SpinBonusType bonus, int amount)
        {
            // The sprite name is the bonus's primary key formatted with the amount. A key such as
            // "coin_{0}" with 50 would give "coin_50"; a key with no placeholder comes back
            // unchanged.
            var slot = Sprite(name, wheel, string.Format(bonus.GetDescriptor().PrimaryKey, amount)).gameObject;
            var prize = slot.AddComponent<DailySpinBonusSlot>();
            prize.Bonus = bonus;
            prize.Amount = amount;
            var highlight = slot.AddComponent<DailySpinHighlightSlot>();
            highlight.Scaler = slot.AddComponent<TweenScale>();
            // The scale tween starts disabled, so the slot does not pulse until the highlight
            // enables it.
            highlight.Scaler.enabled = false;
            highlight.HighlightBG = Tween(Sprite("Highlight", slot, "slot_highlight").gameObject);
        }

        private static void BuildPopups(GameObject ui)
        {
            // The popup window is a panel with a message and two option buttons. Each button gets
            // a sprite to draw.
            var popup = Node("Popup", ui).AddComponent<NGUIPopupWindowController>();
            popup.Window = Panel("PopupWindow", popup.gameObject);
            popup.Message = Text("Message", popup.Window);
            popup.OptionButtons = new List<UIButton>
            {
                Button("PopupOption0", popup.Window, null),
                Button("PopupOption1", popup.Window, null),
            };
            popup.OptionButtons.ForEach(each => each.gameObject.AddComponent<UISprite>());

            var dropDown = Panel("DropDown", ui).AddComponent<DropDownMessageController>();
            var message = Node("DropDownMessage", dropDown.gameObject);
            // Only the message child scales in and out; the DropDown panel itself stays at full
            // scale.
            dropDown.Animator = Tween(message);
            dropDown.Message = Text("Message", message);
        }

        #region Building blocks

        private static GameObject Node(string name, GameObject parent, int layer = UILayer)
        {
            var node = new GameObject(name) { layer = layer };
            // With no parent, the object is made at the scene root.
            if (parent != null) node.transform.parent = parent.transform;
            return node;
        }

        private static GameObject Root()
        {
            // The game root is a world object on layer 0.
            var root = Node("GameRoot", null, 0);
            root.AddComponent<GameRoot>().BuildVersion = "1.0";
            return root;
        }

        private static T State<T>(GameObject root, GameState id, params (GameTransitionEvent Event, GameState Next)[] transitions) where T : GameStateBehaviourBase
        {
            // Each state is a child of the root named after its id. Each transition is a child of
            // the state named "Event>Next"; for example, (PauseGame, Pause) gives
            // "PauseGame>Pause".
            var state = Node(id.ToString(), root, 0).AddComponent<T>();
            state.GameStateID = id;
            foreach (var each in transitions)
            {
                var transition = Node(each.Event + ">" + each.Next, state.gameObject, 0).AddComponent<FiniteStateTransitionObject>();
                transition.TransitionEventID = each.Event;
                transition.NextStateID = each.Next;
            }
            return state;
        }

        private static GameObject UIRootNode()
        {
            // UIRoot registers itself in UIRoot.list, which the tap and screen commands search,
            // and its UIPlayTween is the same component type the grouped panels use.
            var ui = Node("UIRoot", null);
            ui.AddComponent<UIRoot>();
            ui.AddComponent<UIPlayTween>();
            return ui;
        }

        private static GameObject Panel(string name, GameObject parent)
        {
            var panel = Node(name, parent);
            panel.AddComponent<UIPanel>();
            return panel;
        }

        /// <summary>A panel shown and hidden by its UIPresentationDelegate: it scales in and out, and is off once out.</summary>
        private static UIPresentationDelegate Presented(GameObject parent, GameMessageKey key)
        {
            var panel = Panel(key.ToString(), parent);
            // The panel starts disabled. Shown needs an enabled panel, so nothing on it can be
            // tapped or drawn until its presentation switches it on.
            panel.GetComponent<UIPanel>().enabled = false;
            var presentation = panel.AddComponent<UIPresentationDelegate>();
            presentation.SubscribeMessageKey = key;
            presentation.NotTweenPlayGroup = true;
            presentation.Animator = Tween(panel);
            // When the scale tween finishes, the delegate's OnTweenFinished runs. This tween is
            // the one that Tween put on the panel in the line above.
            EventDelegate.Add(presentation.Animator.onFinished, presentation.OnTweenFinished);
            return presentation;
        }

        /// <summary>A panel shown by a UITweenPlayGroup: its target is switched on to scale in, and off once scaled out.</summary>
        private static GameObject Grouped(GameObject parent, GameMessageKey key, string targetName)
        {
            // The group object listens for the message key, and its UIPlayTween drives the target
            // panel. The caller gets the target and builds its content inside it.
            var group = Node(key.ToString(), parent);
            group.AddComponent<UITweenPlayGroup>().SubscribeMessageKey = key;
            var target = Panel(targetName, group);
            target.SetActive(false);
            Tween(target);
            var play = group.AddComponent<UIPlayTween>();
            play.tweenTarget = target;
            // If the target is off when play starts, it is switched on first, and it is switched
            // off again once the tween has played in reverse.
            play.ifDisabledOnPlay = EnableCondition.EnableThenPlay;
            play.disableWhenFinished = DisableCondition.DisableAfterReverse;
            return target;
        }

        /// <summary>A scale tween from nothing to full size, stopped, with the object at its start.</summary>
        private static TweenScale Tween(GameObject target)
        {
            var tween = target.AddComponent<TweenScale>();
            tween.from = Vector3.zero;
            // Only "from" and the duration are set; "to" keeps the TweenScale default.
            tween.duration = 0.25f;
            tween.enabled = false;
            // The object starts at zero scale, so Draw and Shown treat it as not drawn until its
            // tween scales it.
            target.transform.localScale = Vector3.zero;
            return tween;
        }

        private static UIButton Button(string name, GameObject parent, EventDelegate.Callback onClick)
        {
            var button = Node(name, parent).AddComponent<UIButton>();
            // A null handler leaves the button unwired, for callers that add their own handler,
            // such as the option views or the selection's scroll buttons.
            if (onClick != null) EventDelegate.Add(button.onClick, onClick);
            return button;
        }

        private static UIToggle Toggle(string name, GameObject parent, bool value)
        {
            var toggle = Node(name, parent).AddComponent<UIToggle>();
            // Every toggle made here joins group 1, so any two toggles from this helper turn each
            // other off.
            toggle.group = 1;
            toggle.value = value;
            return toggle;
        }

        private static UILabel Label(string name, GameObject parent)
        {
            return Node(name, parent).AddComponent<UILabel>();
        }

        private static Localizable Text(string name, GameObject parent, string key = null)
        {
            var label = Label(name, parent);
            // A null key leaves the text to be set from code rather than from a localization key.
            var text = label.gameObject.AddComponent<Localizable>();
            text.Key = key;
            return text;
        }

        private static UISprite Sprite(string name, GameObject parent, string spriteName)
        {
            var sprite = Node(name, parent).AddComponent<UISprite>();
            sprite.spriteName = spriteName;
            return sprite;
        }

        private static UISlider Slider(string name, GameObject parent)
        {
            return Node(name, parent).AddComponent<UISlider>();
        }

        private static UIFont Font(string name, UIFont.ReadDirection direction)
        {
            var font = Node(name, null).AddComponent<UIFont>();
            font.FontDirection = direction;
            // Fonts are made at the scene root and survive scene loads, which lets the Loading
            // scene's language links stay valid in Game.
            UnityEngine.Object.DontDestroyOnLoad(font);
            return font;
        }

        private static QuestObjectiveView QuestRow(GameObject parent)
        {
            // Builds one quest row. The mask and reward icon get fixed sprite names, while the
            // badge is left without one.
            var row = Node("QuestRow", parent).AddComponent<QuestObjectiveView>();
            row.TransparentMask = Sprite("Mask", row.gameObject, "quest_mask");
            row.ObjectiveIconBadge = Sprite("Badge", row.gameObject, null);
            row.ObjectiveIconReward = Sprite("RewardIcon", row.gameObject, "100coin_icon");
            row.ObjectiveTitle = Text("Title", row.gameObject);
            row.ObjectiveDescription = Text("Description", row.gameObject);
            row.ObjectiveRewardLabel = Text("RewardLabel", row.gameObject, "quest_reward");
            row.ObjectiveRewardValue = Label("Reward", row.gameObject);
            row.ObjectiveProgress = Label("Progress", row.gameObject);
            row.ObjectiveProgressBar = Slider("ProgressBar", row.gameObject);
            return row;
        }

        #endregion
    }
}
