/*
 * Runs one spot-the-difference stage. Start loads the stage's two images and its CSV of difference
 * rectangles from Resources through World.StageDatas, fits both image regions to their panels and
 * builds a hidden hint grid over each. OnChecked turns a click into source-image pixels, tests it
 * against every DifPoint, and starts matching Correct or Miss animations on both panels. When all
 * points are found it starts Clear; when misses reach Consts.LIFE_MAX it starts GameOver.
 * _correctCnt and _missCnt are shared by every handler and block further input once either end is
 * reached. Update consumes the AdMobRewardVideo flags to grant a hint or reveal every answer after
 * a rewarded ad.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Syvano.Translight;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game : MonoBehaviour
{
    /// <summary>
    /// One rectangle per CSV row, in source-image pixels, which are the units OnChecked converts
    /// clicks to; Ischecked marks the ones already found.
    /// </summary>
    private DifPoint[] _difpts; // 座標
    /// <summary>
    /// Set once in Start to the number of rectangles; when _correctCnt reaches it, the stage is
    /// over.
    /// </summary>
    private int _difMax; // 間違い個数
    /// <summary>
    /// Recounted from the Ischecked flags after every new find rather than incremented, so it
    /// matches the number of checked points.
    /// </summary>
    private int _correctCnt; // クリック個数
    /// <summary>
    /// Incremented only by clicks inside the region that hit no rectangle; at Consts.LIFE_MAX,
    /// input stops and GameOver runs.
    /// </summary>
    private int _missCnt; // ミス個数
    /// <summary>
    /// Source image height from the stage data; region height divided by this gives the display
    /// scale used by every coordinate conversion.
    /// </summary>
    private int _baseHeight; // 元画像サイズ, 座標計算用
    /// <summary>
    /// Start adds the difference panel's grid at index 0 and the correct panel's grid at index 1.
    /// ViewHint searches index 0 and hides the same cell index in every grid, so all grids must
    /// share one layout.
    /// </summary>
    private List<HintNode[]> _hintNodeList = new List<HintNode[]>(); // ヒントNode, 正解, 間違い画像と全体を表示する3種類を格納

    /// <summary>
    /// Child index of the image region under each panel; REGION is 0, so the region must be the
    /// panel's first child.
    /// </summary>
    private enum Child
    {
        REGION,
    }

    /// <summary>
    /// Child indices under the region: JUDGE (0) holds the spawned correct and miss markers, and
    /// HINT (1) holds the hint grid cells.
    /// </summary>
    private enum RegionChild
    {
        JUDGE,
        HINT,
    }

    [SerializeField]
    private GameObject _correctPanelGobj; // 正解時に表示する画像（元画像）

    [SerializeField]
    private GameObject _difPanelGobj; // ゲーム画面に表示する画像

    [SerializeField]
    private GameObject _correctNodePrefab; // 正解時に表示するNode

    [SerializeField]
    private GameObject _missNodePrefab; // ミス時に表示するNode

    [SerializeField]
    private GameObject _clearGobj; // ステージクリア時に表示するNode

    [SerializeField]
    private GameObject _gameOverGobj; // ゲームオーバー時に表示するNode

    [SerializeField]
    private GameObject _lifeGobj; // 命を管理するNode

    [SerializeField]
    private GameObject _hintPanelGobj; // ヒント広告画面
    [SerializeField]
    private GameObject _answerPanelGobj; // 答え広告画面

    [SerializeField]
    private GameObject _puzzleGobj; // パズル広告画面
    [SerializeField]
    private GameObject _puzzleGetGobj; // パズル獲得画面

    [SerializeField]
    private Text _stageIdText; // ↓ TEXT関係
    [SerializeField]
    private Text _correctCntText;
    [SerializeField]
    private Text _difMaxText;
    [SerializeField]
    private GameObject _hintButton;
    [SerializeField]
    private GameObject _answerButton;

    private void Start()
    {

        // Only NullReferenceException is caught and logged; other exceptions, such as
        // FormatException from int.Parse, leave this method.
        try
        {
            // 初期化
            _correctPanelGobj.GetComponent<Image>().sprite = null;
            // Both sprites are cleared first so that, if loading fails below, neither panel keeps
            // the sprite assigned in the scene.
            _difPanelGobj.GetComponent<Image>().sprite = null;

            // ファイル読込
            Sprite correctPanelSprite = Resources.Load<Sprite>("Images/Question/" + World.StageDatas[World.StageId - 1][(int)Consts.FileChild.CORRECT_IMAGE]);
            Sprite difPanelSprite = Resources.Load<Sprite>("Images/Question/" + World.StageDatas[World.StageId - 1][(int)Consts.FileChild.DIF_IMAGE]);
            // StageId is 1-based, so row StageId - 1 of World.StageDatas supplies this stage's
            // image names, rectangle CSV and source size through the Consts.FileChild columns.
            List<string[]> difPointList = Syvano.Common.CsvReader.ReadResource("Csv/Question/" + World.StageDatas[World.StageId - 1][(int)Consts.FileChild.DIF_POINT]);

            // Any missing resource aborts the stage: Scenes/Menu is stored in World.SceneName and
            // the Load scene is opened instead.
            if (difPointList == null || correctPanelSprite == null || difPanelSprite == null)
            {
                Debug.LogError("ファイルがありません");
                World.SceneName = "Scenes/Menu";
                SceneManager.LoadSceneAsync("Scenes/Load");
                return;
            }

            // 正解パネル設定
            _correctPanelGobj.GetComponent<Image>().sprite = correctPanelSprite;
            // 計算パネル設定
            _difPanelGobj.GetComponent<Image>().sprite = difPanelSprite;

            _baseHeight = int.Parse(World.StageDatas[World.StageId - 1][(int)Consts.FileChild.HEIGHT]);
            _difpts = new DifPoint[difPointList.Count];
            // Each row gives X, a second value, W and H; Y becomes baseHeight - H - second value.
            // For example, baseHeight 1000 and row 100,200,50,40 give X 100, Y 760 and size 50 x
            // 40.
            for (int i = 0; i < difPointList.Count; i++)
            {
                // 差分点設定
                _difpts[i] = new DifPoint(int.Parse(difPointList[i][0]), _baseHeight - int.Parse(difPointList[i][3]) - int.Parse(difPointList[i][1]), int.Parse(difPointList[i][2]), int.Parse(difPointList[i][3]));
            }

            // パネルのサイズを設定
            _difMax = _difpts.Length;
            _stageIdText.GetComponent<Text>().text = World.CngDigitStr(World.StageId, 2);
            _correctCntText.GetComponent<Text>().text = _correctCnt.ToString();
            _difMaxText.GetComponent<Text>().text = _difMax.ToString();

            // Sizing must come before AddHintPanel, which reads each region's sizeDelta to lay out
            // its grid.
            SetPanelSize(difPanelSprite, _difPanelGobj);
            SetPanelSize(correctPanelSprite, _correctPanelGobj);

            _hintNodeList.Add(AddHintPanel(_difPanelGobj));
            _hintNodeList.Add(AddHintPanel(_correctPanelGobj));
            // All Consts.LIFE_MAX lives are drawn as marked here, since _missCnt is still 0.
            ViewLives();
        }
        catch (System.NullReferenceException ex)
        {
            Debug.Log("game" + ex);
        }
    }

    private void Update()
    {
        try
        {
            // Both flags must be set, meaning the reward was earned and the video closed. The
            // reward is consumed only while the hint or answer panel is open; otherwise the flags
            // stay set.
            if (AdMobRewardVideo.IsRewarded && AdMobRewardVideo.IsClosed)
            {
                if (_hintPanelGobj.activeSelf || _answerPanelGobj.activeSelf)
                {
                    // The flags are reset before the reward is granted, so it is applied once;
                    // HasLoaded stays false until HasLoadedTrue restores it after
                    // Consts.WAIT_TIME.
                    AdMobRewardVideo.HasLoaded = false;
                    AdMobRewardVideo.IsRewarded = false;
                    AdMobRewardVideo.IsClosed = false;

                    // If both panels are open, the hint panel takes precedence and only the hint
                    // is granted.
                    if (_hintPanelGobj.activeSelf)
                    {
                        _hintPanelGobj.SetActive(false);
                        ViewHint();
                    }
                    else if (_answerPanelGobj.activeSelf)
                    {
                        _answerPanelGobj.SetActive(false);
                        CorrectAll();
                    }

                    StartCoroutine(HasLoadedTrue(Consts.WAIT_TIME));
                }

            }
        }
        catch (System.NullReferenceException ex)
        {
            Debug.Log("game" + ex);
        }
    }

    // ヒント広告ボタン OnClick時のモーダル処理
    public void OnHelpButton()
    {
        try
        {
            // Shown hints are hidden before the video starts; the reward itself is handled later
            // in Update, once the ad flags are set.
            AudioManager.Instance.PlaySE("OK", 0f);
            HideHint(); // 表示されているヒントを非表示にする
            AdMobRewardVideo.Instance.ShowRewardBasedVideo();
        }
        catch (System.NullReferenceException ex)
        {
            Debug.Log("game" + ex);
        }
    }

    /// <summary>
    /// Fits the panel's REGION child to the stage's source aspect ratio inside the panel rect, so
    /// that click and marker conversions can treat the region as the visible image.
    /// </summary>
    public void SetPanelSize(Sprite sprite, GameObject panelGobj)
    {
        try
        {
            float baseWidth = int.Parse(World.StageDatas[World.StageId - 1][(int)Consts.FileChild.WIDTH]);
            float baseHeight = int.Parse(World.StageDatas[World.StageId - 1][(int)Consts.FileChild.HEIGHT]);
            RectTransform rt = panelGobj.GetComponent<RectTransform>();
            float panelWidth = rt.rect.width;
            float panelHeight = rt.rect.height;


            // width / heightをスプライトと表示領域が一致するように変換

            // 画像の比を計算
            float ratio = baseWidth / baseHeight;
            float panelRatio = panelWidth / panelHeight;
            float imageWidth, imageHeight;
            // For example, a 1000 x 1500 source (ratio 0.67) in a 600 x 600 panel (ratio 1) takes
            // this branch and gives a 400 x 600 region; a source whose ratio is at least the
            // panel's fills the width instead.
            if (ratio < panelRatio)
            {
                imageWidth = baseWidth * panelHeight / baseHeight; // 大きいパネル基準で縦横比を表示領域に一致させる
                imageHeight = panelHeight;
            }
            else
            {
                imageWidth = panelWidth;
                imageHeight = baseHeight * (panelWidth / baseWidth);
            }

            // pivotを考慮
            var pivotX = rt.pivot.x;
            var pivotY = rt.pivot.y;

            GameObject regionPanelGobj = panelGobj.transform.GetChild((int)Child.REGION).gameObject;
            // With both anchors at the centre, sizeDelta equals the region's actual size, which
            // OnChecked, Correct, Miss and AddHintPanel read as the displayed image size.
            regionPanelGobj.GetComponent<RectTransform>().anchorMax = new Vector2(0.5f, 0.5f);
            regionPanelGobj.GetComponent<RectTransform>().anchorMin = new Vector2(0.5f, 0.5f);

            regionPanelGobj.GetComponent<RectTransform>().sizeDelta = new Vector2(imageWidth, imageHeight);

            // 表示がズレる場合, アスペクト比を固定する, pivotを考慮」する必要がある

            Vector2 pos = regionPanelGobj.GetComponent<RectTransform>().position;
            // The shift is the spare space times (0.5 - pivot) / 2. A centred pivot gives no
            // shift, while pivot x 0 with 200 units of spare width moves the region 50 to the
            // left.
            pos = new Vector2(pos.x - (panelWidth - imageWidth) * (0.5f - pivotX) / 2, pos.y - (panelHeight - imageHeight) * (0.5f - pivotY) / 2);
            regionPanelGobj.GetComponent<RectTransform>().position = pos;
        }
        catch (System.NullReferenceException ex)
        {
            Debug.Log("game" + ex);
        }
    }

    /// <summary>
    /// Converts the mouse position over the given region to source-image pixels, then records one
    /// new find, ignores a hit on an already found rectangle, or counts a miss.
    /// </summary>
    public void OnChecked(GameObject regionPanelGobj)
    {
        try
        {
            // Once all points are found or all lives are gone, clicks are ignored.
            if (_correctCnt == _difMax || _missCnt >= Consts.LIFE_MAX)
            {
                return;
            }

            // クリック判定
            float regionWidth = regionPanelGobj.GetComponent<RectTransform>().sizeDelta.x;    // 表示画面横幅
            float regionHeight = regionPanelGobj.GetComponent<RectTransform>().sizeDelta.y;    // 表示画面縦幅

            // The scale is taken from height alone, which works because SetPanelSize keeps the
            // source aspect ratio; for example, a region 500 high over baseHeight 1000 gives 0.5.
            float panelRateX = regionHeight / _baseHeight;   // 表示画像縮尺（元画像サイズ基準で縦サイズを１としたときの表示縮尺の倍率, 差分点取得時使用）

            // マウス取得
            Vector2 mousePos = Input.mousePosition;
            Vector2 localPos = regionPanelGobj.transform.InverseTransformPoint(mousePos); // pivotに依存しない座標

            // Adding half the region size shifts the local origin so that, with a centred pivot,
            // in-bounds clicks fall in 0..regionWidth and 0..regionHeight, which the next check
            // tests.
            float sourceX = localPos.x + 0.5f * regionWidth; // クリック座標x, 中心を0.5とした値から左上を基準とする座標に調整
            float sourceY = localPos.y + 0.5f * regionHeight; // クリック座標y, 中心を0.5とした値から左上を基準とする座標に調整

            // Clicks outside the displayed image do nothing at all, not even count as a miss.
            if (sourceX >= 0 && sourceX < regionWidth && sourceY >= 0 && sourceY < regionHeight)
            {
                // ヒントを非表示
                HideHint();

                // Counts every rectangle hit, checked or not, so clicking an already found spot is
                // not a miss.
                int findCount = 0;

                for (int i = 0; i < _difpts.Length; i++)
                {
                    // Dividing by the scale gives source pixels; for example, click (120, 380) at
                    // scale 0.5 tests (240, 760).
                    if (_difpts[i].IsPointIn(sourceX / panelRateX, sourceY / panelRateX))
                    {
                        findCount++;

                        if (_difpts[i].Ischecked == false)
                        {
                            _difpts[i].Ischecked = true;

                            _correctCnt = 0;
                            for (var j = 0; j < _difpts.Length; j++)
                            {
                                if (_difpts[j].Ischecked)
                                {
                                    _correctCnt++;
                                }
                            }

                            // 正解画像にも同様の処理
                            StartCoroutine(Correct(_difPanelGobj, _difpts[i]));
                            // The same rectangle is marked on both panels; each Correct call
                            // converts it with its own panel's scale.
                            StartCoroutine(Correct(_correctPanelGobj, _difpts[i]));

                            // Clear's argument from LoadStageId is read before ClearedStageId
                            // records this stage, so Clear gets the value from before this clear;
                            // when that value is false, Clear also shows the puzzle-get panel.
                            if (_correctCnt == _difMax)
                            {
                                // クリアしたステージの記録処理他
                                StartCoroutine(Clear(World.LoadStageId(World.StageId)));
                                World.ClearedStageId(World.StageId);
                                World.ClearStageThisTimeCnt++;
                                SaveSys.Save();
                            }

                            // Only the first newly found rectangle counts per click; an
                            // overlapping unchecked one needs another click.
                            return;
                        }
                    }
                }
                if (findCount == 0) // 外した時
                {
                    // Counted before the Miss coroutines run, so the ViewLives call inside them
                    // already shows the lost life.
                    _missCnt++;

                    StartCoroutine(Miss(_difPanelGobj, sourceX, sourceY));
                    StartCoroutine(Miss(_correctPanelGobj, sourceX, sourceY));

                    // GameOver is started by name; it waits one second, then shows the game-over
                    // panel.
                    if (_missCnt >= Consts.LIFE_MAX)
                    {
                        StartCoroutine("GameOver");
                    }
                }
                return;
            }
        }
        catch (System.NullReferenceException ex)
        {
            Debug.Log("game" + ex);
        }
    }

    /// <summary>
    /// Spawns a marker for one rectangle under the panel's JUDGE child, fades it in while shrinking
    /// it from scale 2 to 1 over about 20 frames, and leaves it in place; the found-count text is
    /// updated only after the animation ends.
    /// </summary>
    public IEnumerator Correct(GameObject panelGobj, DifPoint pts)
    {
        GameObject regionPanelGobj = panelGobj.transform.GetChild((int)Child.REGION).gameObject;
        float regionWidth = regionPanelGobj.GetComponent<RectTransform>().sizeDelta.x;
        float regionHeight = regionPanelGobj.GetComponent<RectTransform>().sizeDelta.y;

        float panelRateX = regionHeight / _baseHeight; // 表示画像縮尺（元画像サイズ基準で縦サイズを１としたときの表示縮尺の倍率）

        // SEを再生
        AudioManager.Instance.PlaySE("correct");

        // 判定Nodeの生成
        GameObject judgePanelGobj = regionPanelGobj.transform.GetChild((int)RegionChild.JUDGE).gameObject;
        float w = pts.W * panelRateX * Consts.CORRECT_SCALE;
        float h = pts.H * panelRateX * Consts.CORRECT_SCALE;
        // The marker centre is relative to the region centre: scaled left edge minus half the
        // region width plus half the scaled width. For example, scale 0.5, region width 400, X 100
        // and W 50 give 50 - 200 + 12.5 = -137.5.
        float x = pts.X * panelRateX - 0.5f * regionWidth + pts.W * panelRateX / 2;
        float y = pts.Y * panelRateX - 0.5f * regionHeight + pts.H * panelRateX / 2;

        // Spawned at this object's position, then its localPosition is overwritten below.
        GameObject judgeNodeGobj = Instantiate(_correctNodePrefab,
                                               transform.position,
                                               Quaternion.identity,
                                               judgePanelGobj.transform);
        // 色の管理
        Image judgeGobjImage = judgeNodeGobj.GetComponent<Image>();
        Color judgeGobjColor = judgeGobjImage.color;
        judgeGobjColor.a = 0f;
        judgeGobjImage.color = judgeGobjColor;

        // 座標の設定
        RectTransform judgeGobjRect = judgeNodeGobj.GetComponent<RectTransform>();
        judgeGobjRect.localPosition = new Vector2(x, y);
        judgeGobjRect.sizeDelta = new Vector2(w, h);
        judgeGobjRect.localScale = new Vector3(2f, 2f, 2f); // 拡大

        // 時間制御
        for (var f = 0f; f < 1.0f; f += 0.05f)
        {
            judgeGobjColor.a = f;
            judgeGobjImage.color = judgeGobjColor;
            float powF = (float)System.Math.Pow(f, 2);
            judgeGobjRect.localScale = new Vector3(2f - powF, 2f - powF, 2f - powF); // フェードインと共に縮小
            yield return null;
        }
        judgeGobjColor.a = 1f;
        judgeGobjImage.color = judgeGobjColor;
        judgeGobjRect.localScale = new Vector3(1f, 1f, 1f);

        // キャストして大文字Textを取得してから、そのcomponentのtext変数に値をセットする
        _correctCntText.GetComponent<Text>().text = _correctCnt.ToString();
    }

    /// <summary>
    /// Waits 2 s, then shows the clear panel; the puzzle-get panel follows 0.75 s later only when
    /// cleared is false.
    /// </summary>
    public IEnumerator Clear(bool cleared)
    {
        yield return new WaitForSeconds(2f);
        AudioManager.Instance.PlaySE("correct");
        _clearGobj.SetActive(true);

        // 表示処理
        if (!cleared)
        {
            yield return new WaitForSeconds(0.75f);
            _puzzleGetGobj.SetActive(true);
        }
    }

    /// <summary>
    /// Shows a miss marker at the click position on one panel. It fades in while shrinking,
    /// refreshes the lives display, fades out over about 11 frames, then destroys the marker.
    /// </summary>
    public IEnumerator Miss(GameObject panelGobj, float clickX, float clickY)
    {
        GameObject regionPanelGobj = panelGobj.transform.GetChild((int)Child.REGION).gameObject;

        float regionWidth = regionPanelGobj.GetComponent<RectTransform>().sizeDelta.x;
        float regionHeight = regionPanelGobj.GetComponent<RectTransform>().sizeDelta.y;

        float panelRateX = regionHeight / _baseHeight; // 表示画像縮尺（元画像サイズ基準で縦サイズを１としたときの表示縮尺の倍率）

        // SEを再生
        AudioManager.Instance.PlaySE("miss");

        // 判定Nodeの生成
        GameObject judgePanelGobj = regionPanelGobj.transform.GetChild((int)RegionChild.JUDGE).gameObject;
        // The marker size comes from the prefab's own size times Consts.MISS_SCALE and the display
        // scale, not from any rectangle.
        float w = (_missNodePrefab.GetComponent<RectTransform>().sizeDelta.x) * Consts.MISS_SCALE * panelRateX;
        float h = (_missNodePrefab.GetComponent<RectTransform>().sizeDelta.y) * Consts.MISS_SCALE * panelRateX;
        // clickX and clickY are measured from the region's corner, so subtracting half the region
        // size returns them to centre-relative local coordinates.
        float x = clickX - 0.5f * regionWidth;
        float y = clickY - 0.5f * regionHeight;

        GameObject judgeNodeGobj = Instantiate(_missNodePrefab,
                                               transform.position,
                                               Quaternion.identity,
                                               judgePanelGobj.transform);
        // 色の管理
        Image judgeGobjImage = judgeNodeGobj.GetComponent<Image>();
        Color judgeGobjColor = judgeGobjImage.color;
        judgeGobjColor.a = 0f;
        judgeGobjImage.color = judgeGobjColor;

        // 座標の設定
        RectTransform judgeGobjRect = judgeNodeGobj.GetComponent<RectTransform>();
        judgeGobjRect.localPosition = new Vector2(x, y);
        judgeGobjRect.sizeDelta = new Vector2(w, h);
        judgeGobjRect.localScale = new Vector3(2f, 2f, 2f); // 拡大

        // 時間制御（不透明化, 縮小）
        for (var f = 0f; f <= 1.0f; f += 0.05f)
        {
            judgeGobjColor.a = f;
            judgeGobjImage.color = judgeGobjColor;
            float powF = (float)System.Math.Pow(f, 2);
            judgeGobjRect.localScale = new Vector3(2f - powF, 2f - powF, 2f - powF); // フェードインと共に縮小
            yield return null;
        }

        // Both Miss coroutines started by one click reach this call; each rebuilds the lives row
        // using the already incremented _missCnt.
        ViewLives(); // 命の残り個数を減らす

        // 時間制御（透明化）
        for (var f = 0f; f <= 1.0f; f += 0.1f)
        {
            judgeGobjColor.a = 1 - f;
            judgeGobjImage.color = judgeGobjColor;
            yield return null;
        }

        Destroy(judgeNodeGobj);
    }

    public IEnumerator GameOver()
    {
        yield return new WaitForSeconds(1f); // SE再生終了後
        AudioManager.Instance.PlaySE("miss");
        _gameOverGobj.SetActive(true);
    }

    // 命の残量を表示
    public void ViewLives()
    {
        try
        {
            // Clears the old row. Destroy takes effect at the end of the frame, so the new nodes
            // sit alongside the old ones until then.
            for (int i = _lifeGobj.transform.childCount - 1; i > -1; i--)
            {
                Destroy(_lifeGobj.transform.GetChild(i).gameObject);
            }

            GameObject lifeNodeUnitPrefab = Resources.Load<GameObject>("Prefabs/LifeNode");
            // Lives are numbered from 1, and the first LIFE_MAX - _missCnt are marked; for
            // example, LIFE_MAX 3 with one miss marks nodes 1 and 2 and leaves node 3 unmarked.
            for (int i = 1; i <= Consts.LIFE_MAX; i++)
            {
                GameObject lifeNodeUnitObj = Instantiate(lifeNodeUnitPrefab,
                                                         _lifeGobj.transform);

                LifeNode lifeNodeUnit = lifeNodeUnitObj.GetComponent<LifeNode>();
                lifeNodeUnit.Volume = i;
                lifeNodeUnit.Check = (i <= Consts.LIFE_MAX - _missCnt);
            }
        }
        catch (System.NullReferenceException ex)
        {
            Debug.Log("game" + ex);
        }
    }

    // ヒントNodeを生成
    public HintNode[] AddHintPanel(GameObject panelGobj)
    {
        // Cells are stored row-major (index = row * HINT_COLUMN_COUNT + column); if an exception
        // is caught, the array is returned with its unfilled entries null.
        HintNode[] hint = new HintNode[Consts.HINT_ROWS_COUNT * Consts.HINT_COLUMN_COUNT];
        try
        {
            GameObject regionPanelGobj = panelGobj.transform.GetChild((int)Child.REGION).gameObject;
            float panelWidth = regionPanelGobj.GetComponent<RectTransform>().sizeDelta.x;
            float panelHeight = regionPanelGobj.GetComponent<RectTransform>().sizeDelta.y;

            float panelRateX = panelHeight / (_baseHeight); // 表示画像縮尺（元画像サイズ基準で縦サイズを１としたときの表示縮尺の倍率）

            GameObject hintPanelGobj = regionPanelGobj.transform.GetChild((int)RegionChild.HINT).gameObject;

            // Removes any previous grid before building the new one.
            for (int i = hintPanelGobj.transform.childCount - 1; i > -1; i--)
            {
                Destroy(hintPanelGobj.transform.GetChild(i).gameObject);
            }

            for (int i = 0; i < Consts.HINT_ROWS_COUNT; i++)
            {
                for (int j = 0; j < Consts.HINT_COLUMN_COUNT; j++)
                {
                    int cnt = i * Consts.HINT_COLUMN_COUNT + j;

                    GameObject hintNodePrefab = Resources.Load<GameObject>("Prefabs/HintNode");
                    GameObject hintNodeObj = Instantiate(hintNodePrefab,
                                                 hintPanelGobj.transform);
                    RectTransform hintNodeRect = hintNodeObj.GetComponent<RectTransform>();
                    float hintNodeWidth = panelWidth / Consts.HINT_COLUMN_COUNT;
                    float hintNodeHeight = panelHeight / Consts.HINT_ROWS_COUNT;

                    // サイズ設定
                    hintNodeRect.sizeDelta = new Vector2(hintNodeWidth, hintNodeHeight);

                    // HintNode設定
                    hint[cnt] = hintNodeObj.GetComponent<HintNode>();
                    hint[cnt].HintGobj = hintNodeObj;

                    // 座標設定
                    float sourceX = (j + 0.5f) * hintNodeWidth - panelWidth * 0.5f;
                    // Cell centre relative to the region centre, with row 0 at the top because y
                    // is negated.
                    float sourceY = -1f * (i + 0.5f) * hintNodeHeight + panelHeight * 0.5f;

                    hintNodeRect.localPosition = new Vector2(sourceX, sourceY);

                    // Passes the cell's left and bottom edges in source pixels, truncated to int;
                    // the offsets reduce to column * cellWidth and regionHeight - (row + 1) *
                    // cellHeight. For example, a 400 x 600 region with 3 rows, 2 columns and scale
                    // 0.5 gives row 0, column 1 the rectangle (400, 800, 400, 400).
                    hint[cnt].HintPoint((int)((sourceX + 0.5f * (panelWidth - hintNodeWidth)) / panelRateX), (int)((sourceY + 0.5f * (panelHeight - hintNodeHeight)) / panelRateX),
                     (int)(hintNodeWidth / panelRateX), (int)(hintNodeHeight / panelRateX));
                }
            }

            // Every cell starts hidden; ViewHint shows them.
            for (var i = 0; i < hint.Length; i++)
            {
                hint[i].HintGobj.SetActive(false);
            }
        }
        catch (System.NullReferenceException ex)
        {
            Debug.Log("game" + ex);
        }
        return hint;
    }

    // ヒント広告ボタン OnClick時のモーダル処理
    public void OnOpenHelpButton(string key)
    {
        try
        {
            // No ad offer is made once the stage is over.
            if (_correctCnt == _difMax || _missCnt >= Consts.LIFE_MAX)
            {
                return;
            }

            GameObject objPanel = null;
            // Only the keys hint and answer select a panel.
            switch (key)
            {
                case "hint":
                    objPanel = _hintPanelGobj;
                    break;

                case "answer":
                    objPanel = _answerPanelGobj;
                    break;
            }

            AudioManager.Instance.PlaySE("OK", 0);
            objPanel.SetActive(true);
        }
        catch (System.NullReferenceException ex)
        {
            Debug.Log("game" + ex);
        }
    }

    // ヒント広告ボタン OnClick時のモーダル処理
    public void OnCloseHelpButton()
    {
        try
        {
            AudioManager.Instance.PlaySE("NG", 0);

            _hintPanelGobj.SetActive(false);
            _answerPanelGobj.SetActive(false);
        }
        catch (System.NullReferenceException ex)
        {
            Debug.Log("game" + ex);
        }
    }

    // 差分での表示
    public void ViewHint()
    {
        try
        {
            // Every panel is first covered with all its cells, then one cell is uncovered below.
            for (int i = 0; i < _hintNodeList.Count; i++)
            {
                for (int j = 0; j < _hintNodeList[i].Length; j++)
                {
                    _hintNodeList[i][j].HintGobj.SetActive(true);
                }
            }

            // Each value minus 1 is used as a _difpts index, so the loop relies on GetNumbers
            // returning at least _difpts.Length values between 1 and _difpts.Length.
            int[] hintArray = GetUniqRandomNumbers.GetNumbers(1, _difpts.Length, _difpts.Length).ToArray();

            for (int i = 0; i < _difpts.Length; i++)
            {
                DifPoint pts = _difpts[hintArray[i] - 1];
                // Only the first unchecked point in that order is used; if every point is found,
                // all cells stay shown.
                if (pts.Ischecked == false)
                {
                    for (int j = 0; j < _hintNodeList[0].Length; j++)
                    {
                        // The cell is found on the difference panel's grid using the point's
                        // centre in source pixels; the same index j is then hidden on every other
                        // grid.
                        if (_hintNodeList[0][j].IsPointIn(pts.X + (pts.W / 2), pts.Y + (pts.H / 2)))
                        {
                            _hintNodeList[0][j].HintGobj.SetActive(false);
                            for (int k = 1; k < _hintNodeList.Count; k++)
                            {
                                _hintNodeList[k][j].HintGobj.SetActive(false);
                            }
                            break;
                        }
                    }
                    break;
                }
            }
        }
        catch (System.NullReferenceException ex)
        {
            Debug.Log("game" + ex);
        }
    }

    // ヒントを非表示
    public void HideHint()
    {
        try
        {
            for (int i = 0; i < _hintNodeList.Count; i++)
            {
                for (int j = 0; j < _hintNodeList[i].Length; j++)
                {
                    _hintNodeList[i][j].HintGobj.SetActive(false);
                }
            }
        }
        catch (System.NullReferenceException ex)
        {
            Debug.Log("game" + ex);
        }
    }

    // 答え広告表示時
    public void CorrectAll()
    {
        try
        {
            // Marks each unfound point and animates it on both panels; _correctCnt ends equal to
            // _difMax, which makes OnChecked and OnOpenHelpButton ignore later input.
            for (int i = 0; i < _difpts.Length; i++)
            {
                if (_difpts[i].Ischecked == false)
                {
                    _difpts[i].Ischecked = true;

                    _correctCnt = 0;
                    for (var j = 0; j < _difpts.Length; j++)
                    {
                        if (_difpts[j].Ischecked)
                        {
                            _correctCnt++;
                        }
                    }

                    StartCoroutine(Correct(_correctPanelGobj, _difpts[i]));
                    StartCoroutine(Correct(_difPanelGobj, _difpts[i]));
                }
            }
            // As in OnChecked, Clear receives the LoadStageId value from before ClearedStageId
            // records the stage.
            StartCoroutine(Clear(World.LoadStageId(World.StageId)));
            World.ClearedStageId(World.StageId);
            SaveSys.Save();
        }
        catch (System.NullReferenceException ex)
        {
            Debug.Log("game" + ex);
        }
    }

    // ステージ選択画面に戻る処理
    public void OnBackButton()
    {
        try
        {
            AudioManager.Instance.PlaySE("NG", 0);
            // SceneName is set to Scenes/Menu before the Load scene opens, the same sequence Start
            // uses when files are missing.
            World.ToStageSelectFlag = true;
            World.SceneName = "Scenes/Menu";
            SceneManager.LoadSceneAsync("Scenes/Load");
        }
        catch (System.NullReferenceException ex)
        {
            Debug.Log("game" + ex);
        }
    }

    // Dummy関数 ここから
    public void OnDummy()
    {
        // 使うな
    }

    // HasLoadedTrue
    IEnumerator HasLoadedTrue(float time)
    {
        // After the given delay in seconds, restores AdMobRewardVideo.HasLoaded, which Update
        // cleared when the reward was consumed.
        yield return new WaitForSeconds(time);
        try
        {
            AdMobRewardVideo.HasLoaded = true;
        }
        catch (System.NullReferenceException ex)
        {
            Debug.Log("game" + ex);
        }
    }
}
