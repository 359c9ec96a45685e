/*
 * Toggles a download panel and saves a bundled image to the device gallery. The toggle button
 * opens the download panel only when neither it nor the completion panel is showing; otherwise it
 * closes both. The download button loads the texture from Resources, saves it through
 * NativeGallery, then replaces the download panel with the completion panel.
 */
using Syvano.Common;
using UnityEngine;

public class DownloadPanel : MonoBehaviour {
    [SerializeField]
    private GameObject _downloadPanel;
    [SerializeField]
    private GameObject _downloadCompPanel;
    public void OnDownLoadPanelButton() {
        if (!_downloadPanel.activeSelf && !_downloadCompPanel.activeSelf){
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("OK", 0.0f);
            _downloadPanel.SetActive(true);
        } else {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("NG", 0.0f);
            _downloadPanel.SetActive(false);
            _downloadCompPanel.SetActive(false);
        }
    }
    public void OnDownLoadButton() {
        AudioManager audioManager = SingletonMonoBehaviour<AudioManager>.Instance;
        audioManager.PlaySE("OK", 0.0f);
        Texture2D texture = Resources.Load<Texture2D>("Images/puzzle");
        DownLoadImg(texture);
        _downloadPanel.SetActive(false);
        _downloadCompPanel.SetActive(true);
    }
    public void OnDummy() {

    }
    public static void DownLoadImg(Texture2D tex) {
        // Passes a fixed album name and file name, with no completion callback.
        NativeGallery.SaveImageToGallery(tex, "Nekonomachigaisagashi", "wallpaper.png", null);
    }
}
