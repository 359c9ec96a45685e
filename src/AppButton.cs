/*
 * Plays the OK sound effect, then passes a fixed address to World.Link.
 */
using UnityEngine;

public class AppButton : MonoBehaviour {

    public void OnAppButton() {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("OK", 0.0f);
        World.Link("https://apps.example/");
    }
}
