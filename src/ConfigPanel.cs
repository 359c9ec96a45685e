/*
 * Drives the volume settings panel. Each button handler works out a new BGM or SE volume from its
 * int argument, passes it to AudioManager, then redraws the meter. ViewVolume treats each child of
 * a meter object as one 0.25 step and turns on that step's ON child when the volume reaches it.
 */
using UnityEngine;

public class ConfigPanel : MonoBehaviour {
    /// <summary>
    /// These are the indices of the two children inside each meter step.
    /// </summary>
    private enum Child {
        OFF = 0,
        ON = 1
    }
    private float DELTA_VOLUME = 0.25f;
    /// <summary>
    /// A button argument of -1 or 101 steps the volume down or up by DELTA_VOLUME; any other value
    /// sets the level directly.
    /// </summary>
    private int NUM_SMALLER = -1;
    private int NUM_BIGGER = 101;
    [SerializeField]
    private GameObject _bgmVolumeGobj;
    [SerializeField]
    private GameObject _seVolumeGobj;

    private void Start() {
        ViewVolume(_bgmVolumeGobj, Config.BgmVolume);
        ViewVolume(_seVolumeGobj, Config.SeVolume);
    }

    private void Update() {
    }

    public void OnCngBGMButton(int num) {
        AudioManager audioManager = SingletonMonoBehaviour<AudioManager>.Instance;
        audioManager.PlaySE("OK", 0.0f);
        float wkVolume = 0f;
        float curVolume = Config.BgmVolume;
        if (num == NUM_SMALLER) {
            wkVolume = curVolume - DELTA_VOLUME;
        } else if (num == NUM_BIGGER) {
            wkVolume = curVolume + DELTA_VOLUME;
        } else {
            // Setting the level directly: num 3 gives 0.75 and num 0 gives 0.
            wkVolume = DELTA_VOLUME * num;
        }
        audioManager.ChangeBGMVolume(wkVolume);
        // The meter reads Config.BgmVolume back instead of using wkVolume.
        ViewVolume(_bgmVolumeGobj, Config.BgmVolume);
    }
    public void OnCngSEButton(int num) {
        AudioManager audioManager = SingletonMonoBehaviour<AudioManager>.Instance;
        audioManager.PlaySE("OK", 0.0f);
        float wkVolume = 0f;
        float curVolume = Config.SeVolume;
        if (num == NUM_SMALLER) {
            wkVolume = curVolume - DELTA_VOLUME;
        } else if (num == NUM_BIGGER) {
            wkVolume = curVolume + DELTA_VOLUME;
        } else {
            wkVolume = DELTA_VOLUME * num;
        }
        audioManager.ChangeSEVolume(wkVolume);
        // Like the BGM path, the meter redraws from the value read back from Config.
        ViewVolume(_seVolumeGobj, Config.SeVolume);
    }

    public void ViewVolume(GameObject gameObject, float volume) {
        for (int i = 0; i < gameObject.transform.childCount; i++) {
            // Step i is lit when (i+1)*0.25 is at most the volume. With four steps, volume 0.5
            // lights steps 0 and 1 and leaves steps 2 and 3 off.
            if (DELTA_VOLUME * (i + 1) <= volume) {
                gameObject.transform.GetChild(i).transform.GetChild((int)Child.OFF).gameObject.SetActive(false);
                gameObject.transform.GetChild(i).transform.GetChild((int)Child.ON).gameObject.SetActive(true);
            } else {
                gameObject.transform.GetChild(i).transform.GetChild((int)Child.OFF).gameObject.SetActive(true);
                gameObject.transform.GetChild(i).transform.GetChild((int)Child.ON).gameObject.SetActive(false);
            }
        }
    }

    public void OnDummy(){}
}
