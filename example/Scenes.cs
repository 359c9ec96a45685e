// The example's scenes and prefabs, built in code in place of the editor's: each serialized field
// set and each button bound to its handler and argument, as the editor would. Screen space is
// 1080 by 1920 with its origin at the bottom left.
using System.Reflection;
using BradeDex.Spotdiff;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Every scene and prefab path is a key that Engine maps to a builder; Boot calls this before
    /// Engine.Start, so each path here has a builder by the time the first scene loads.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene("Scenes/Load", Load);
        Engine.AddScene("Scenes/Menu", Menu);
        Engine.AddScene("Scenes/Ingame", Ingame);
        Engine.AddPrefab("Prefabs/LifeNode", LifeNodePrefab);
        Engine.AddPrefab("Prefabs/HintNode", HintNodePrefab);
        Engine.AddPrefab("Prefabs/CategoryListNode", CategoryListNodePrefab);
        Engine.AddPrefab("Prefabs/StageListNode", StageListNodePrefab);
        Engine.AddPrefab("Prefabs/PuzzlePieceNode", PuzzlePieceNodePrefab);
        Engine.AddPrefab("Prefabs/CorrectNode", () => Picture("CorrectNode", null, 0, 0, 0, 0));
        Engine.AddPrefab("Prefabs/MissNode", () => Picture("MissNode", null, 0, 0, 120, 120));
    }

    /// <summary>
    /// The load scene holds only LoadManager, which waits Consts.MIN_LOAD_TIME and then loads the
    /// scene named in World.SceneName.
    /// </summary>
    private static void Load()
    {
        new GameObject("LoadManager").AddComponent<LoadManager>();
    }

    private static void Menu()
    {
        new GameObject("GameManager").AddComponent<GameManager>();
        // Each menu load builds a new AudioManager; its Awake destroys any copy that is not the
        // Instance, so one survives across loads.
        new GameObject("AudioManager").AddComponent<AudioManager>();
        new GameObject("AdMobInterstitial").AddComponent<AdMobInterstitial>();
        new GameObject("AdMobRewardVideo").AddComponent<AdMobRewardVideo>();
        new GameObject("FirebaseManager").AddComponent<FirebaseManager>();
        new GameObject("TenjinManager").AddComponent<TenjinManager>();
        // The canvas has no parent, so its local position is its screen position: the middle of
        // the 1080 by 1920 screen.
        GameObject canvas = Node("Canvas", null, 540, 960, 1080, 1920);

        GameObject title = Node("Title", canvas);
        // The two list panels start inactive. Program's click and show skip any inactive object
        // and its whole subtree, so their buttons can't be clicked until a handler activates them.
        GameObject categories = Node("CategorySelect", canvas, false);
        GameObject stages = Node("StageSelect", canvas, false);
        // Wire returns the component it was given, so the Title script can be bound to the Start
        // button straight away.
        Title titleScript = Wire(title.AddComponent<Title>(), new { _categorySelectGobj = categories, _stageSelectGobj = stages });
        Button("Start", title, titleScript, "OnStartButton");

        // CategorySelect's children in the order of its Child and ScrollViewChild enums.
        CategorySelect categorySelect = categories.AddComponent<CategorySelect>();
        Node("Background", categories);
        GameObject scrollView = Node("ScrollView", categories);
        GameObject viewport = Node("Viewport", scrollView);
        Node("Scrollbar", scrollView);
        Node("Placeholder", Node("Content", viewport));
        // The Cleared label and the Back button are made after Background and ScrollView, so they
        // take the later child indices and leave the enum-ordered ones as they are.
        Wire(categorySelect, new { _titleGobj = title, _stageSelectGobj = stages, _stageCntText = Label("Cleared", categories) });
        Button("Back", categories, categorySelect, "OnBackButton");

        StageSelect stageSelect = stages.AddComponent<StageSelect>();
        Wire(stageSelect, new { _categorySelectGobj = categories, _stageCntText = Label("Cleared", stages), _contentGobj = Node("Content", stages) });
        Button("Back", stages, stageSelect, "OnBackButton");

        // One puzzle object is shared by SubMenu, PostMenu and PuzzkeGet. It starts inactive in
        // the menu and is made before SubMenu, so it comes before SubMenu among the canvas's
        // children.
        GameObject puzzle = Puzzle(canvas, false);

        GameObject sub = Node("SubMenu", canvas);
        SubMenu subMenu = sub.AddComponent<SubMenu>();
        GameObject cover = Node("CoverPanel", sub, false);
        GameObject manual = Node("ManualPanel", sub, false);
        GameObject config = Node("ConfigPanel", sub, false);
        Wire(subMenu, new { _coverPanelGobj = cover, _configPanelGobj = config, _manualPanelGobj = manual, _puzzleGobj = puzzle });
        Button("Menu", sub, subMenu, "OnCoverButton");
        foreach (string name in new[] { "Puzzle", "Manual", "Config", "Shop", "App", "Customer", "Share" })
        {
            // The buttons bind OnPuzzleButton through OnShareButton. A name with no matching
            // method on SubMenu goes to Bind unchecked here.
            Button(name, cover, subMenu, "On" + name + "Button");
        }
        // The close buttons reuse the handlers of the cover's Manual and Config buttons.
        Button("CloseManual", manual, subMenu, "OnManualButton");
        Button("CloseConfig", config, subMenu, "OnConfigButton");
        ConfigPanel configPanel = config.AddComponent<ConfigPanel>();
        // Anonymous-object members are evaluated left to right, so the Bgm steps and their Down
        // and Up buttons are made under the config panel before the Se ones.
        Wire(configPanel, new { _bgmVolumeGobj = Volume("Bgm", config, configPanel, "OnCngBGMButton"), _seVolumeGobj = Volume("Se", config, configPanel, "OnCngSEButton") });

        GameObject post = Node("PostMenu", canvas);
        PostMenu postMenu = post.AddComponent<PostMenu>();
        GameObject adPanel = Node("AdPanel", post, false);
        GameObject gotPanel = Node("PuzzleGetPanel", post, false);
        // Post and Post2 share one handler. Watch is made inside the ad panel before CloseAd, so
        // it is the panel's first child.
        Wire(postMenu, new
        {
            _puzzleGobj = puzzle,
            _postButtonGobj = Button("Post", post, postMenu, "OnPostButton"),
            _postButton2Gobj = Button("Post2", post, postMenu, "OnPostButton"),
            _puzzleGetPanelGobj = gotPanel,
            _adPanelGobj = adPanel,
            _okButtonGobj = Button("Watch", adPanel, postMenu, "OnAdButton"),
        });
        Button("CloseAd", adPanel, postMenu, "OnCloseButton");
        PuzzleGet(gotPanel, puzzle);

        GameObject app = Node("AppLink", canvas);
        // The button and its handler, AppButton, sit on the same object, so the click goes to that
        // object's own script.
        app.AddComponent<Button>().Bind(app.AddComponent<AppButton>(), "OnAppButton");

        GameObject debug = Node("Debug", canvas);
        DebugTest debugTest = debug.AddComponent<DebugTest>();
        foreach (string name in new[] { "DeleteAll", "ClearStage", "RandomClearStage", "AdClearStage" })
        {
            // The debug handlers have no Button suffix: OnDeleteAll, OnClearStage, and so on.
            Button(name, debug, debugTest, "On" + name);
        }
    }

    private static void Ingame()
    {
        // No AudioManager is built here; the one a menu load marked with DontDestroyOnLoad is the
        // one that plays.
        new GameObject("GameManager").AddComponent<GameManager>();
        GameObject canvas = Node("Canvas", null, 540, 960, 1080, 1920);
        GameObject stage = Node("Game", canvas);
        Game game = stage.AddComponent<Game>();
        GameObject hintPanel = Node("HintPanel", stage, false);
        GameObject answerPanel = Node("AnswerPanel", stage, false);
        GameObject clear = Node("ClearPanel", stage, false);
        GameObject over = Node("GameOverPanel", stage, false);
        GameObject gotPanel = Node("PuzzleGetPanel", stage, false);
        // In the game scene the puzzle starts active, unlike in the menu.
        GameObject puzzle = Puzzle(stage, true);
        Wire(game, new
        {
            _correctPanelGobj = PicturePanel("Correct", stage, -350, game),
            _difPanelGobj = PicturePanel("Dif", stage, 450, game),
            _correctNodePrefab = Resources.Load<GameObject>("Prefabs/CorrectNode"),
            _missNodePrefab = Resources.Load<GameObject>("Prefabs/MissNode"),
            _clearGobj = clear,
            _gameOverGobj = over,
            _lifeGobj = Node("Lives", stage),
            _hintPanelGobj = hintPanel,
            _answerPanelGobj = answerPanel,
            _puzzleGobj = puzzle,
            _puzzleGetGobj = gotPanel,
            _stageIdText = Label("StageId", stage),
            _correctCntText = Label("Found", stage),
            _difMaxText = Label("Differences", stage),
            _hintButton = Button("Hint", stage, game, "OnOpenHelpButton", "hint"),
            _answerButton = Button("Answer", stage, game, "OnOpenHelpButton", "answer"),
        });
        Button("Back", stage, game, "OnBackButton");
        Button("WatchHint", hintPanel, game, "OnHelpButton");
        Button("CloseHint", hintPanel, game, "OnCloseHelpButton");
        Button("WatchAnswer", answerPanel, game, "OnHelpButton");
        Button("CloseAnswer", answerPanel, game, "OnCloseHelpButton");
        // Both result panels get the clear panel as _clearGobj. Only the clear panel's EndGame is
        // given itself, so only it also gets the Twitter, Line and Share buttons.
        Result(clear, clear);
        Result(over, clear);
        PuzzleGet(gotPanel, puzzle);
    }

    // A picture of 1000 by 700 whose region child holds the judge and hint layers, in the order of
    // Game's RegionChild; a tap on the region calls Game.OnChecked with it.
    private static GameObject PicturePanel(string name, GameObject parent, float y, Game game)
    {
        GameObject panel = Picture(name + "Panel", parent, 0, y, 1000, 700);
        GameObject region = Node(name + "Region", panel);
        // The tap passes the region object itself to OnChecked, so one handler serves both
        // pictures.
        region.AddComponent<Button>().Bind(game, "OnChecked", region);
        Node("Judge", region);
        Node("Hint", region);
        return panel;
    }

    // A result panel; an active clear panel means a clear, and only the clear panel shares one.
    private static void Result(GameObject panel, GameObject clear)
    {
        EndGame endGame = panel.AddComponent<EndGame>();
        // Next, ClearPicture (400 by 400) and StageId are made in that order and come first among
        // the panel's children.
        Wire(endGame, new
        {
            _nextButtonGobj = Button("Next", panel, endGame, "OnNextButton"),
            _clearGobj = clear,
            _catImageGobj = Picture("ClearPicture", panel, 0, 0, 400, 400),
            _stageIdText = Label("StageId", panel),
        });
        // This picks between the two button sets: the clear panel gets Retry, Twitter, Line and
        // Share, and the game-over panel gets Retry only. Both get ToList afterwards.
        foreach (string name in panel == clear ? new[] { "Retry", "Twitter", "Line", "Share" } : new[] { "Retry" })
        {
            Button(name, panel, endGame, "On" + name + "Button");
        }
        Button("ToList", panel, endGame, "OnBackButton");
    }

    private static GameObject Puzzle(GameObject parent, bool active)
    {
        GameObject puzzle = Node("Puzzle", parent, active);
        GameObject downloadPanel = Node("DownloadPanel", puzzle, false);
        GameObject donePanel = Node("DownloadCompPanel", puzzle, false);
        Puzzle puzzleScript = Wire(puzzle.AddComponent<Puzzle>(), new
        {
            _puzzlePanelGobj = Node("PuzzlePanel", puzzle, 0, 0, 1000, 600),
            _puzzleCntText = Label("PuzzleCount", puzzle),
            _puzzleMaxText = Label("PuzzleMax", puzzle),
            _downloadPanelGobj = downloadPanel,
        });
        // The Puzzle and DownloadPanel scripts share one object. The puzzle's own
        // _downloadPanelGobj and DownloadPanel's _downloadPanel point to the same child.
        DownloadPanel download = Wire(puzzle.AddComponent<DownloadPanel>(), new { _downloadPanel = downloadPanel, _downloadCompPanel = donePanel });
        Button("Download", downloadPanel, download, "OnDownLoadButton");
        // Both close buttons call one handler, whichever panel is showing.
        Button("CloseDownload", downloadPanel, download, "OnDownLoadPanelButton");
        Button("CloseDownloadComp", donePanel, download, "OnDownLoadPanelButton");
        Button("ClosePuzzle", puzzle, puzzleScript, "OnBackButton");
        return puzzle;
    }

    private static void PuzzleGet(GameObject panel, GameObject puzzle)
    {
        PuzzkeGet puzzleGet = Wire(panel.AddComponent<PuzzkeGet>(), new { _puzzleGobj = puzzle });
        Button("OpenPuzzle", panel, puzzleGet, "OnPuzzleButton");
        Button("ClosePuzzleGet", panel, puzzleGet, "OnCloseButton");
    }

    // Four steps, each a level button with OFF and ON children, then the down and up buttons.
    private static GameObject Volume(string name, GameObject parent, ConfigPanel panel, string method)
    {
        GameObject steps = Node(name + "Volume", parent);
        // Steps are named by level, so Bgm3, for example, calls the handler with 3.
        for (int level = 1; level <= 4; level++)
        {
            GameObject step = Button(name + level, steps, panel, method, level);
            Node("OFF", step);
            Node("ON", step);
        }
        // Down and Up pass -1 and 101 to the same handler as the steps. They are children of the
        // config panel, not of steps, so the returned object holds only the four level buttons.
        Button(name + "Down", parent, panel, method, -1);
        Button(name + "Up", parent, panel, method, 101);
        return steps;
    }

    private static GameObject LifeNodePrefab()
    {
        GameObject node = Node("LifeNode", null);
        node.AddComponent<LifeNode>();
        // Lost must be child 0 and Left child 1, matching LifeNode's OFF and ON. LifeNode.Start
        // shows Left when Check is true and Lost otherwise.
        Picture("Lost", node, 0, 0, 0, 0);
        Picture("Left", node, 0, 0, 0, 0);
        return node;
    }

    private static GameObject HintNodePrefab()
    {
        GameObject node = Picture("HintNode", null, 0, 0, 0, 0);
        node.AddComponent<HintNode>();
        return node;
    }

    private static GameObject CategoryListNodePrefab()
    {
        GameObject node = Node("CategoryListNode", null);
        // The click handler lives on the node itself, so a tap anywhere on the list entry calls
        // OnClick.
        CategoryListNode script = Wire(node.AddComponent<CategoryListNode>(), new { _stageText = Label("Label", node), _clearGobj = Node("ClearBadge", node) });
        node.AddComponent<Button>().Bind(script, "OnClick");
        return node;
    }

    private static GameObject StageListNodePrefab()
    {
        GameObject node = Node("StageListNode", null);
        StageListNode script = node.AddComponent<StageListNode>();
        GameObject thumbnail = Node("Thumbnail", node);
        Picture("Picture", thumbnail, 0, 0, 0, 0);
        GameObject icon = Node("Icon", node);
        Node("Normal", icon);
        Node("Hard", icon);
        Text label = Label("Label", node);
        // _volumeGobj and _volumeText both refer to the one Label object: one as its object, one
        // as its Text.
        Wire(script, new { _volumeGobj = label.gameObject, _thumbnailGobj = thumbnail, _clearGobj = Node("ClearBadge", node), _volumeText = label, _iconImageGobj = icon });
        node.AddComponent<Button>().Bind(script, "OnClick");
        return node;
    }

    private static GameObject PuzzlePieceNodePrefab()
    {
        GameObject node = Node("PuzzlePieceNode", null);
        node.AddComponent<PuzzlePieceNode>();
        Picture("Picture", node, 0, 0, 0, 0);
        return node;
    }

    /// <summary>
    /// SetParent comes before SetActive, so an object made inactive is already in its place in the
    /// tree.
    /// </summary>
    private static GameObject Node(string name, GameObject parent, bool active = true)
    {
        GameObject node = new GameObject(name);
        if (parent != null) node.transform.SetParent(parent.transform);
        node.SetActive(active);
        return node;
    }

    // An object at x, y from its parent's pivot, w by h in size.
    private static GameObject Node(string name, GameObject parent, float x, float y, float w, float h)
    {
        GameObject node = Node(name, parent);
        node.transform.localPosition = new Vector3(x, y, 0);
        node.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
        return node;
    }

    private static GameObject Picture(string name, GameObject parent, float x, float y, float w, float h)
    {
        GameObject node = Node(name, parent, x, y, w, h);
        node.AddComponent<Image>();
        return node;
    }

    private static Text Label(string name, GameObject parent)
    {
        return Node(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// The argument goes to Bind with the handler and is null when omitted; the volume buttons and
    /// the Hint and Answer buttons pass one.
    /// </summary>
    private static GameObject Button(string name, GameObject parent, MonoBehaviour target, string method, object argument = null)
    {
        GameObject node = Node(name, parent);
        node.AddComponent<Button>().Bind(target, method, argument);
        return node;
    }

    // Sets the serialized fields named in values, as the editor does.
    private static T Wire<T>(T component, object values) where T : Component
    {
        foreach (PropertyInfo value in values.GetType().GetProperties())
        {
            // Each anonymous property must name a non-public instance field that GetField finds on
            // the component's runtime type. Otherwise GetField returns null and SetValue throws,
            // as it also does when the value's type doesn't fit the field. For example, new {
            // _titleGobj = title } sets CategorySelect's _titleGobj to the Title object.
            component.GetType().GetField(value.Name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value.GetValue(values));
        }
        return component;
    }
}
