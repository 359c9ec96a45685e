/*
 * Shows a picture puzzle whose pieces are revealed as stages are cleared. Start reads the CSV
 * whose first row maps each piece to a stage number, fits the panel to the picture's aspect ratio
 * and resizes the in-memory piece prefab to one grid cell holding the whole picture. It then hides
 * the object; it must have run before ShowPuzzlePiece, which needs that data and prefab.
 * ShowPuzzlePiece rebuilds every piece and counts the cleared ones. When all are cleared it plays
 * a first-time fanfare or directly shows the download panel.
 */
using Syvano.Common;
using Syvano.Translight;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Puzzle : MonoBehaviour
{
    const string _puzzleCsvPath = "Csv/puzzle";
    const string _puzzleImagePath = "Images/puzzle";
    const string _puzzlePiecePrefabPath = "Prefabs/PuzzlePieceNode";
    List<string[]> _puzzleDatas = new List<string[]>();
    GameObject _puzzlePieceNodePrefab;
    [SerializeField] GameObject _puzzlePanelGobj;
    [SerializeField] Text _puzzleCntText;
    [SerializeField] Text _puzzleMaxText;
    [SerializeField] GameObject _downloadPanelGobj;

    float _puzzleWidth;
    float _puzzleHeight;
    float _puzzlePivotX;
    float _puzzlePivotY;
    float _pieceWidth;
    float _pieceHeight;
    float _piecePivotX;
    float _piecePivotY;
    Sprite _puzzleSprite;

    void Start()
    {
        try
        {
            // パズルデータの取得と判定。
            _puzzleDatas = CsvReader.ReadResource(_puzzleCsvPath);
            // Without data the scene falls back to the Load scene, with Menu stored as the next
            // scene name.
            if (null == _puzzleDatas)
            {
                Debug.LogError(_puzzleCsvPath + "のファイルがありません");
                World.SceneName = "Scenes/Menu";
                SceneManager.LoadSceneAsync("Scenes/Load");
                return;
            }

            // スプライトの取得と判定。
            _puzzleSprite = Resources.Load<Sprite>(_puzzleImagePath);
            if (null == _puzzleSprite)
            {
                Debug.LogError(_puzzleImagePath + "のファイルがありません");
                World.SceneName = "Scenes/Menu";
                SceneManager.LoadSceneAsync("Scenes/Load");
                return;
            }

            // スプライトのサイズとアスペクト比を取得
            int spriteWidth = _puzzleSprite.texture.width;
            int spriteHeight = _puzzleSprite.texture.height;

            // パズルのサイズとアスペクト比を取得
            RectTransform rectPuzzlePanel = _puzzlePanelGobj.GetComponent<RectTransform>();
            float puzzleWidth = rectPuzzlePanel.rect.width;
            float puzzleHeight = rectPuzzlePanel.rect.height;
            // Fits the picture inside the panel: a picture wider than the panel keeps the panel
            // width and shrinks the height. For a panel of 800x800 and a sprite of 1600x1200, 1.33
            // > 1, so the size becomes 800x600.
            if (((float)spriteWidth / (float)spriteHeight) > (puzzleWidth / puzzleHeight))
            {
                rectPuzzlePanel.sizeDelta = new Vector2(puzzleWidth, spriteHeight / (float)spriteWidth * puzzleWidth);
            }
            else
            {
                rectPuzzlePanel.sizeDelta = new Vector2(spriteWidth / (float)spriteHeight * puzzleHeight, puzzleHeight);
            }

            _puzzleMaxText.GetComponent<Text>().text = Consts.PUZZLE_MAX.ToString();

            // パズルパネルのサイズ取得
            _puzzleWidth = rectPuzzlePanel.sizeDelta.x;
            _puzzleHeight = rectPuzzlePanel.sizeDelta.y;
            _puzzlePivotX = rectPuzzlePanel.pivot.x;
            _puzzlePivotY = rectPuzzlePanel.pivot.y;

            // パズルピースプレハブ取得
            _puzzlePieceNodePrefab = Resources.Load<GameObject>(_puzzlePiecePrefabPath);

            // パズルピースプレハブのサイズ取得
            RectTransform rectPuzzlePieceNodePrefab = _puzzlePieceNodePrefab.GetComponent<RectTransform>();
            // One grid cell; for example, an 800-wide panel with 4 columns gives 200.
            _pieceWidth = _puzzleWidth / Consts.COLUMNS_COUNT;
            _pieceHeight = _puzzleHeight / Consts.ROWS_COUNT;
            _piecePivotX = rectPuzzlePieceNodePrefab.pivot.x;
            _piecePivotY = rectPuzzlePieceNodePrefab.pivot.y;
            rectPuzzlePieceNodePrefab.sizeDelta = new Vector2(_pieceWidth, _pieceHeight);

            // 子が持つ問題画像の大きさ変更とスプライトの設定
            Transform cPuzzlePieceNode = _puzzlePieceNodePrefab.transform.GetChild(0);
            // The child spans the whole puzzle; each PuzzlePieceNode offsets it by minus its own
            // position so the picture lines up across all pieces.
            cPuzzlePieceNode.GetComponent<RectTransform>().sizeDelta = new Vector2(_puzzleWidth, _puzzleHeight);
            cPuzzlePieceNode.GetComponent<Image>().sprite = _puzzleSprite;

            // Hides the puzzle after setup; SubMenu activates it in its own Start so this setup
            // runs before any button shows the puzzle.
            gameObject.SetActive(false);
        }
        catch (System.NullReferenceException e)
        {
            Debug.Log("puzzle" + e);
        }
    }

    public void ShowPuzzlePiece()
    {
        try
        {
            int puzzleCnt = 0;// パズルをクリアした数
            // Old pieces are destroyed before new ones are built, so repeated calls do not stack
            // pieces.
            for (int i = _puzzlePanelGobj.transform.childCount - 1; i > -1; i--)
            {
                Destroy(_puzzlePanelGobj.transform.GetChild(i).gameObject);
            }
            for (int h = 1; h <= Consts.ROWS_COUNT; h++)
            {
                for (int w = 1; w <= Consts.COLUMNS_COUNT; w++)
                {
                    // 1-based piece number in row-major order; with 4 columns, row 2 column 3 is
                    // piece 7, read from column pieceNo - 1 of the first CSV row.
                    int pieceNo = (h - 1) * Consts.COLUMNS_COUNT + w;
                    GameObject child = Instantiate(_puzzlePieceNodePrefab, new Vector3(0, 0, 0), Quaternion.identity, _puzzlePanelGobj.transform);
                    PuzzlePieceNode puzzlePieceNode = child.GetComponent<PuzzlePieceNode>();

                    // パズルをクリアしたかどうか判定
                    if (World.LoadStageId(int.Parse(_puzzleDatas[0][pieceNo - 1])))
                    {
                        puzzlePieceNode.Clear = true;
                        puzzleCnt++;
                    }
                    puzzlePieceNode.Volume = int.Parse(_puzzleDatas[0][pieceNo - 1]);
                    // Offsets are measured from the panel pivot. With an 800x600 panel, 200x150
                    // pieces and all pivots 0.5, column 1 gives 0.5 * 200 - 400 = -300 and row 1
                    // gives -(1 - 0.5) * 150 + 300 = 225: the center of the top-left cell.
                    puzzlePieceNode.PosX = (w - 1 + 1f * _piecePivotX) * _pieceWidth - _puzzleWidth * _puzzlePivotX;
                    puzzlePieceNode.PosY = -1 * (h - 1f * _piecePivotY) * _pieceHeight + _puzzleHeight * (1 - _puzzlePivotY);
                }
            }

            // パズルの得点数表示
            _puzzleCntText.GetComponent<Text>().text = puzzleCnt.ToString();

            // パズルを完成させた時の処理
            if (puzzleCnt == Consts.PUZZLE_MAX)
            {
                if (!World.LoadComp())
                {
                    // 完成していなかったらコルーチン呼び出し
                    StartCoroutine("HasCompPuzzle");
                    // HasCompPuzzle is started by name, so renaming that method breaks this call.
                    World.CheckedComp();
                }
                else
                {
                    // 既に完成していたら演出なしでダウンロードパネルを出す
                    StartCoroutine(ShowDownloadPanel(0.5f));
                }
            }
            // Runs after CheckedComp here; the pieces' own CheckedPuzzleId calls happen later, in
            // their Start.
            SaveSys.Save();
        }
        catch (System.NullReferenceException e)
        {
            Debug.Log("puzzle" + e);
        }
    }

    void Update()
    {
        
    }

    public void OnBackButton()
    {
        try
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("NG");
            // Deactivating the object also stops its running coroutines, so leaving during the
            // delay skips the download panel.
            gameObject.SetActive(false);
        }
        catch (System.NullReferenceException e)
        {
            Debug.Log("puzzle" + e);
        }
    }

    /// <summary>
    /// パズルを初めて完成した時の演出
    /// </summary>
    /// <returns></returns>
    IEnumerator HasCompPuzzle()
    {
        // The yield sits outside the try block because C# does not allow yield return inside a try
        // with a catch clause; it delays the fanfare by one frame.
        yield return null;

        try
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("fanfare");

            // The download panel appears four seconds after the fanfare starts.
            StartCoroutine(ShowDownloadPanel(4f));
        }
        catch (System.NullReferenceException e)
        {
            Debug.Log("puzzle" + e);
        }
    }

    IEnumerator ShowDownloadPanel(float time)
    {
        yield return new WaitForSeconds(time);

        try
        {
            _downloadPanelGobj.SetActive(true);
        }
        catch (System.NullReferenceException e)
        {
            Debug.Log("puzzle" + e);
        }
    }
}
