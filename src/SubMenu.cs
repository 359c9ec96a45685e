/*
 * Handles the submenu buttons. They toggle the cover, manual and config panels, open the puzzle,
 * open external pages through World.Link and share the app through SWorker.SocialWorker. Toggle
 * buttons play "OK" when opening and "NG" when closing, chosen from the panel's state before the
 * toggle.
 */
using UnityEngine;

public class SubMenu : MonoBehaviour
{
    [SerializeField] GameObject _coverPanelGobj; // いろいろを一覧できるパネル
    [SerializeField] GameObject _configPanelGobj; // 設定パネル
    [SerializeField] GameObject _manualPanelGobj; // 取扱説明パネル
    [SerializeField] GameObject _puzzleGobj;

    void Start()
    {
        // Activating the puzzle object lets Puzzle.Start run its setup, which then hides it again,
        // so ShowPuzzlePiece later finds its data and prefab loaded.
        _puzzleGobj.SetActive(true);
    }

    void Update()
    {
        
    }

    public void OnCoverButton()
    {
        if (!_coverPanelGobj.activeSelf)
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("OK");
        else
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("NG");

        // The sound above was picked from this panel's state before this toggle.
        _coverPanelGobj.SetActive(!_coverPanelGobj.activeSelf);
    }

    public void OnPuzzleButton()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("OK");

        _coverPanelGobj.SetActive(false);

        _puzzleGobj.SetActive(true);
        var puzzle = _puzzleGobj.GetComponent<Puzzle>();
        puzzle.ShowPuzzlePiece();
    }

    public void OnShopButton()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("OK");

        World.Link("http://puzzle-shop.example/puzzle/01-3");
    }

    public void OnAppButton()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("OK");

        World.Link("https://apps.developer.example/");
    }

    public void OnManualButton()
    {
        if (!_manualPanelGobj.activeSelf)
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("OK");
        else
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("NG");

        // The cover flips together with the manual panel, so opening the manual from an open cover
        // hides the cover, and closing the manual shows the cover again.
        _coverPanelGobj.SetActive(!_coverPanelGobj.activeSelf);
        _manualPanelGobj.SetActive(!_manualPanelGobj.activeSelf);
    }

    public void OnConfigButton()
    {
        if (!_configPanelGobj.activeSelf)
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("OK");
        else
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("NG");

        _coverPanelGobj.SetActive(!_coverPanelGobj.activeSelf);
        // Same paired toggle as the manual: the cover and config panels flip together.
        _configPanelGobj.SetActive(!_configPanelGobj.activeSelf);
    }

    public void OnCustomerButton()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("OK");
        World.Link("https://apps.developer.example/nekomachigai/");
    }

    public void OnShareButton()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("OK");
        // The shared text is the app title message followed by World.AppAddress.
        SWorker.SocialWorker.CreateChooser("アプリ「猫のまちがいさがし」\nDL→" + World.AppAddress, string.Empty, null);
    }

    public void OnDummy()
    {

    }
}
