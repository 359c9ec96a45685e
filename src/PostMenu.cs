/*
 * Offers a puzzle piece through a rewarded ad. SetPost picks the highest stage id above
 * World.StageMax, up to Consts.PUZZLE_MAX, that LoadStageId reports false for. The post buttons
 * appear only when World.PostCnt reaches Consts.ACTIVE_POST_DEFAULT_COUNT and such a piece exists.
 * When the ad flags show a completed reward while the ad panel is open, Update records the piece,
 * resets PostCnt, saves and switches to the puzzle-get panel.
 */
using System.Collections;
using System.Collections.Generic;
using Syvano.Translight;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PostMenu : MonoBehaviour
{
    // 各ボタンのGameObject
    [SerializeField]
    private GameObject _puzzleGobj;
    [SerializeField]
    private GameObject _postButtonGobj;
    [SerializeField]
    private GameObject _postButton2Gobj;
    [SerializeField]
    private GameObject _puzzleGetPanelGobj;
    [SerializeField]
    private GameObject _adPanelGobj;
    [SerializeField]
    private GameObject _okButtonGobj;

    /// <summary>
    /// Stage id of the piece to award; it equals World.StageMax when no piece is left, which the
    /// checks treat as none.
    /// </summary>
    private int _pieceId;
    private List<GameObject> _postButtonList = new List<GameObject>();

    private void Start()
    {
        if (_postButtonGobj != null)
        {
            _postButtonList.Add(_postButtonGobj);
        }
        if (_postButton2Gobj != null)
        {
            _postButtonList.Add(_postButton2Gobj);
        }
        SetPost();
        if (World.PostCnt >= Consts.ACTIVE_POST_DEFAULT_COUNT && _pieceId > World.StageMax)
        {
            PostSetActive(true);
        }
        else
        {
            PostSetActive(false);
        }
        // Marks the video as ready on entry; Update clears this on a reward and HasLoadedTrue
        // restores it.
        AdMobRewardVideo.HasLoaded = true;
    }
    private void Update()
    {
        // Consumed only while the ad panel is open; the three flags are reset first so the reward
        // is applied once.
        if (AdMobRewardVideo.IsRewarded && AdMobRewardVideo.IsClosed && _adPanelGobj.activeSelf)
        {
            AdMobRewardVideo.HasLoaded = false;
            AdMobRewardVideo.IsRewarded = false;
            AdMobRewardVideo.IsClosed = false;

            // パズル獲得処理
            if (_pieceId > World.StageMax)
            {
                World.ClearedStageId(_pieceId);
                World.PostCnt = 0;

                SaveSys.Save();

                // Recomputed so _pieceId moves on to the next unawarded piece.
                SetPost();
            }

            // ボタン処理 パネル切り替え
            _adPanelGobj.SetActive(false);
            _puzzleGetPanelGobj.SetActive(true);
            // Post buttons are hidden after any reward, whether or not a piece was awarded.
            PostSetActive(false);

            StartCoroutine(HasLoadedTrue(Consts.WAIT_TIME));

        }
    }

    public void OnPostButton()
    {
        AudioManager.Instance.PlaySE("OK");

        _adPanelGobj.SetActive(true);
    }

    public void OnCloseButton()
    {
        AudioManager.Instance.PlaySE("NG");

        ClosePost();
    }

    public void OnAdButton()
    {
        AudioManager.Instance.PlaySE("OK");

        AdMobRewardVideo.Instance.ShowRewardBasedVideo();
    }

    public void SetPost()
    {
        // パズルピースのステージ取得
        _pieceId = World.StageMax;

        // For example, with StageMax 30 and PUZZLE_MAX 33, stage 33 reported true and stage 32
        // false give _pieceId 32.
        for (int i = Consts.PUZZLE_MAX; i > World.StageMax; i--)
        {
            if (World.LoadStageId(i) == false)
            {
                _pieceId = i;
                break;
            }
        }
    }

    public void PostSetActive(bool isActive)
    {
        for (int i = 0; i < _postButtonList.Count; i++)
        {
            _postButtonList[i].SetActive(isActive);
        }
    }

    public void OnDummy()
    {
        // 使うな
    }

    public void ClosePost()
    {
        // Hides every direct child of this object, including all panels and buttons under it.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    IEnumerator HasLoadedTrue(float time)
    {
        yield return new WaitForSeconds(time);
        AdMobRewardVideo.HasLoaded = true;
    }
}
