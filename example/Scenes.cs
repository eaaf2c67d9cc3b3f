// The host's part: builds each scene in code, with every field that the scripts read set.
// Sprites, clips, sounds and the nine puzzle assets are blank placeholders made here.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Host
{
    /// <summary>
    /// Describe leaves out an image colour equal to this, so only tinted images print one.
    /// </summary>
    public static readonly Color White = new Color(1, 1, 1, 1);

    // Spot counts of each puzzle's stages; the odd puzzles have a third stage.
    public static int[] AnswerCounts(int puzzle) =>
        puzzle % 2 == 1 ? new[] { 4 + puzzle % 3, 6 + puzzle % 3, 5 } : new[] { 4 + puzzle % 3, 6 + puzzle % 3 };

    /// <summary>
    /// Makes nine puzzles, k from 0 to 8. Each stage of puzzle k gets the name "Puzzle k+1", the id
    /// "STD1-0" plus k+1, index k and a lossTime of 3, 5, then 7. Example: k=1 is odd, so
    /// AnswerCounts gives 5, 7, 5 and three stages, while k=0 gives 4, 6 and two stages. The array
    /// is built once and shared by every load of the lobby and the games.
    /// </summary>
    public static readonly StageScripableObject[] Puzzles = Enumerable.Range(0, 9).Select(k => new StageScripableObject
    {
        stages = AnswerCounts(k).Select((count, i) => new Stage { name = "Puzzle " + (k + 1), id = "STD1-0" + (k + 1), index = k, lossTime = 3 + 2 * i }).ToArray()
    }).ToArray();

    /// <summary>
    /// Names are matched by prefix: "STD1-03" gives Substring(6) = "3" and puzzle index 2, while
    /// "CM_Stage4" gives stage 4 with no shift. Any other name throws ArgumentException.
    /// </summary>
    static void Build(string scene)
    {
        if (scene == "Intro") BuildIntro();
        else if (scene == "STD_MainStage") BuildSTDLobby();
        else if (scene == "CM_MainStage") BuildCMLobby();
        else if (scene.StartsWith("STD1-0")) BuildSTDGame(int.Parse(scene.Substring(6)) - 1);
        else if (scene.StartsWith("CM_Stage")) BuildCMGame(int.Parse(scene.Substring(8)));
        else throw new ArgumentException("no scene " + scene);
    }

    /// <summary>
    /// The language buttons look up LocalizationManager.Instance when they are clicked, not when
    /// they are built, so the localization object made after them is in place by then.
    /// </summary>
    static void BuildIntro()
    {
        GameObject intro = Obj("intro");
        STDIntroManager manager = intro.AddComponent<STDIntroManager>();
        intro.AddComponent<SceneNavigator>();
        // Method groups are bound to this manager instance when the button is built.
        Btn("Spot the difference", intro, manager.GoToSTD);
        Btn("Matching cards", intro, manager.GoToCM);
        Btn("Korean", intro, () => LocalizationManager.Instance.LoadLocale("ko"));
        Btn("English", intro, () => LocalizationManager.Instance.LoadLocale("en"));
        Btn("Quit", intro, manager.QuitApplication);
        Obj("localization").AddComponent<LocalizationManager>();
        Obj("audio").AddComponent<AudioManager>();
    }

    /// <summary>
    /// Makes one lobby button per puzzle, named by its first stage's id, so "click STD1-01" loads
    /// the scene that Build maps back to Puzzles[0].
    /// </summary>
    static void BuildSTDLobby()
    {
        GameObject lobby = Obj("spot the difference lobby");
        STDRobbyManager robby = lobby.AddComponent<STDRobbyManager>();
        SceneNavigator navigator = lobby.AddComponent<SceneNavigator>();
        robby.m_Background = Img(Obj("background", lobby), "background");
        robby.stageObjects = Puzzles;
        robby.stageList = Puzzles.Select(p =>
        {
            string id = p.stages[0].id;
            // id is a fresh local for each puzzle, so each lambda loads its own scene.
            GameObject button = Btn(id, lobby, () => SceneManager.LoadScene(id)).gameObject;
            Img(Obj("thumbnail", Obj("frame", button)), "thumbnail " + id);
            return button;
        }).ToArray();
        // Both panels start inactive, so Show leaves them out and Click can't reach their buttons
        // until a script activates them.
        robby.movePanel = Obj("move panel", lobby, false);
        Btn("Matching cards", robby.movePanel, () => navigator.GoToScene(SceneNavigator.SceneName.CM_MainStage));
        robby.clearPanel = Obj("clear panel", lobby, false);
        Btn("Don't show again", robby.clearPanel, robby.NotDisplayClearPanel);
    }

    /// <summary>
    /// Five buttons, "Stage 1" to "Stage 5", load CM_Stage1 to CM_Stage5, and Build passes the
    /// number on as the stage.
    /// </summary>
    static void BuildCMLobby()
    {
        GameObject lobby = Obj("matching cards lobby");
        CMMainStage main = lobby.AddComponent<CMMainStage>();
        SceneNavigator navigator = lobby.AddComponent<SceneNavigator>();
        main.stageList = Enumerable.Range(1, 5).Select(n => Btn("Stage " + n, lobby, () => SceneManager.LoadScene("CM_Stage" + n)).gameObject).ToArray();
        main.movePanel = Obj("move panel", lobby, false);
        Btn("Spot the difference", main.movePanel, () => navigator.GoToScene(SceneNavigator.SceneName.STD_MainStage));
        main.clearPanel = Obj("clear panel", lobby, false);
        Btn("Don't show again", main.clearPanel, main.NotDisplayClearPanel);
    }

    /// <summary>
    /// Wires STDManager to every part it drives. Puzzles[puzzle] and the stage objects below both
    /// come from AnswerCounts(puzzle), so the stage objects line up one to one with
    /// stageGameData.stages.
    /// </summary>
    static void BuildSTDGame(int puzzle)
    {
        GameObject game = Obj("spot the difference");
        STDManager manager = game.AddComponent<STDManager>();
        SceneNavigator navigator = game.AddComponent<SceneNavigator>();
        Anim(game, ("STD Start Guide", 1));
        Obj("canvas", game).AddComponent<Canvas>();
        manager.stageGameData = Puzzles[puzzle];
        manager.stageTitle = Obj("title", game).AddComponent<TextMeshProUGUI>();

        STDTimer timer = Bar<STDTimer>(game);
        manager._STDTimer = timer;
        // The lose timer sits on the timer bar's own object and is handed that timer directly.
        manager._STDLoseTimer = timer.gameObject.AddComponent<STDLoseTimer>();
        manager._STDLoseTimer.STDTimer = timer;

        GameObject countDown = Obj("countdown", game);
        manager._STDCountDown = countDown.AddComponent<STDCountDown>();
        Anim(countDown, ("ready", 1));
        Obj("ready", countDown).AddComponent<Text>();

        GameObject gameOver = Obj("game over", game, false);
        manager._STDGameOver = gameOver.AddComponent<STDGameOver>();
        Anim(gameOver, ("Game Clear Popup", 1), ("Game Clear Idle", 2), ("Game Over", 1));
        Obj("message", gameOver).AddComponent<Text>();

        // The replay button is made without a listener because OnClickReplay lives on a
        // ButtonAnimManager, which can only be added once the button exists.
        Button replay = Btn("Replay", game, null);
        ButtonAnimManager replayAnim = replay.gameObject.AddComponent<ButtonAnimManager>();
        replayAnim.btn_Replay = replay;
        replay.onClick.AddListener(replayAnim.OnClickReplay);
        Anim(replay.gameObject, ("ReplayOn", 0.5f), ("ReplayOff", 0.5f));
        // The button is hidden only after its clips are added; the manager reaches it through
        // replayButton.
        replay.gameObject.SetActive(false);
        manager.replayButton = replay.gameObject;

        Btn("Pause", game, manager.GamePause);
        // The field named pauseButton holds the pause panel, which starts hidden and carries the
        // Resume button.
        manager.pauseButton = Obj("pause panel", game, false);
        Anim(manager.pauseButton, ("paused", 2));
        manager.pauseButton.AddComponent<ContinueAnimation>();
        Btn("Resume", manager.pauseButton, manager.GamePausePlay);
        Btn("Back", game, manager.GoBack);

        // The field named resultButton holds the hidden score board, whose OK button calls
        // OnBackClear.
        manager.resultButton = Obj("score board", game, false);
        ResultScore score = manager.resultButton.AddComponent<ResultScore>();
        score.clearTime = Obj("clear time", manager.resultButton).AddComponent<TextMeshProUGUI>();
        score.remainTime = Obj("time left", manager.resultButton).AddComponent<TextMeshProUGUI>();
        score.numOfChallenges = Obj("tries", manager.resultButton).AddComponent<TextMeshProUGUI>();
        score.score = Obj("score", manager.resultButton).AddComponent<TextMeshProUGUI>();
        Btn("OK", manager.resultButton, manager.OnBackClear);

        // The marker template lives under an inactive root, so it is never shown, clicked or
        // started itself; it is handed to the display as _FindImageFactory.
        GameObject marker = Obj("marker", Obj("assets", null, false));
        Img(marker, "dot");
        Anim(marker, ("found", 0.3f));
        GameObject markers = Obj("markers", game);
        STDDisplayTheMark display = markers.AddComponent<STDDisplayTheMark>();
        display._totalAnswerCountText = Obj("answers left", game).AddComponent<TextMeshProUGUI>();
        // 8 is the largest spot count AnswerCounts can give: 6 + puzzle % 3 reaches 8 when puzzle
        // % 3 is 2.
        display.maxFoundImageCount = 8;
        display._FindImageFactory = marker;
        display._FoundImage = new Sprite { name = "dot found" };

        GameObject stages = Obj("stages", game);
        manager._STDStageManager = stages.AddComponent<STDStageManager>();
        manager._STDStageManager._STDDisplayTheMark = display;
        manager._STDStageManager.stageObjects = AnswerCounts(puzzle).Select((count, i) =>
        {
            GameObject stage = Obj("stage " + (i + 1), stages);
            // Clicking the picture itself, rather than a spot, calls DecreaseTime on the lose
            // timer.
            Button picture = Btn("picture", stage, manager._STDLoseTimer.DecreaseTime);
            Img(picture.gameObject, "picture " + (i + 1));
            // Spots are children of the picture, where STDStageManager counts them through their
            // STDPointCheck components.
            for (int j = 0; j < count; j++)
            {
                Button spotButton = Btn("spot " + (j + 1), picture.gameObject, null);
                Img(spotButton.gameObject, "circle");
                STDPointCheck spot = spotButton.gameObject.AddComponent<STDPointCheck>();
                // spot is captured once per loop pass, and the guard sets IsTouched only on the
                // first click, so clicking a found spot again changes nothing.
                spotButton.onClick.AddListener(() => { if (!spot.IsTouched) spot.IsTouched = true; });
            }
            return stage;
        }).ToArray();
    }

    /// <summary>
    /// Stage n has n + 2 faces and twice as many cards: stage 1 has 3 faces and 6 cards, and stage
    /// 5 has 7 faces and 14 cards.
    /// </summary>
    static void BuildCMGame(int stage)
    {
        GameObject player = Obj("audio player");
        player.AddComponent<AudioSource>();
        CMAudioPlayer audio = player.AddComponent<CMAudioPlayer>();
        audio._flipSound = new AudioClip { name = "flip" };
        audio._answerSound = new AudioClip { name = "answer" };
        audio._wrongSound = new AudioClip { name = "wrong" };
        audio._clearSound = new AudioClip { name = "clear" };
        audio._startSound = new AudioClip { name = "start" };

        GameObject game = Obj("matching cards " + stage);
        SceneNavigator navigator = game.AddComponent<SceneNavigator>();
        GameObject cards = Obj("cards", game);
        GameController controller = cards.AddComponent<GameController>();
        controller.stage = stage;
        controller.audioPlayer = audio;
        controller.timer = Bar<CMTimer>(game);
        // The number of seconds passed to timer.DecreaseTime after each wrong pair.
        controller.wrongTime = 3;
        controller.backImage = new Sprite { name = "back" };
        controller.puzzles = Enumerable.Range(1, stage + 2).Select(n => new Sprite { name = "face " + n }).ToArray();
        controller.btns = Enumerable.Range(0, controller.puzzles.Length * 2).Select(i =>
        {
            // i is the lambda's own parameter, so each card passes its own index; btns is built in
            // the same order, so card i's button is btns[i].
            Button card = Btn("card " + (i + 1), cards, () => controller.OnClickCard(i));
            Img(card.gameObject, "back");
            // Each card gets a half-second "hint" clip.
            Anim(card.gameObject, ("hint", 0.5f));
            return card;
        }).ToArray();

        HintUI hint = Obj("hint", game).AddComponent<HintUI>();
        hint.gameController = controller;
        hint.HintCount = 2;
        Btn("Hint", hint.gameObject, hint.ShowHint);
        Btn("Back", game, () => navigator.GoToScene(SceneNavigator.SceneName.CM_MainStage));
    }

    /// <summary>
    /// Shared by both games: T is any CMTimer, such as STDTimer, and every timer gets a 60-second
    /// limit, the same alert settings and a 400 by 20 bar.
    /// </summary>
    static T Bar<T>(GameObject parent) where T : CMTimer, new()
    {
        GameObject bar = Obj("timer bar", parent);
        ((RectTransform)bar.transform).sizeDelta = new Vector2(400, 20);
        T timer = bar.AddComponent<T>();
        timer._timerImage = Img(bar, "bar");
        timer.timeLimit = 60;
        timer._alertFirstTimeRate = 0.5f;
        timer._alertSecondTimeRate = 0.25f;
        timer._alertFirstColor = new Color(1, 0.8f, 0, 1);
        timer._alertSecondColor = new Color(1, 0, 0, 1);
        timer._alertSpeed = 50;
        timer._shakeFirstFactor = 2;
        timer._shakeSecondFactor = 4;
        return timer;
    }

    /// <summary>
    /// A null parent makes a root object. An inactive state goes through SetActive, which holds
    /// back script refreshes while a scene is loading.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    static Button Btn(string name, GameObject parent, UnityAction onClick)
    {
        Button button = Obj(name, parent).AddComponent<Button>();
        // With a null onClick the button gets no listener, leaving the caller to add one.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static Image Img(GameObject go, string sprite)
    {
        Image image = go.AddComponent<Image>();
        // Each image gets its own placeholder sprite, and that sprite's name is what Show prints.
        image.sprite = new Sprite { name = sprite };
        return image;
    }

    static void Anim(GameObject go, params (string name, float length)[] clips)
    {
        Animation animation = go.AddComponent<Animation>();
        // Each clip is stored under its own name, so the first clip listed is the one a bare
        // Play() starts.
        foreach (var clip in clips) animation.AddClip(new AnimationClip { name = clip.name, length = clip.length }, clip.name);
    }
}
