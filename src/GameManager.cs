/*
 * On its first run, loads the save and counts an app open; on later runs, counts an open only when
 * World.LastDate no longer equals today's date string. Then refreshes the cleared-stage counts,
 * saves on every active scene change, and starts the background music.
 */
using Syvano.Translight;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    private void Awake()
    {
        if (World.OpenFlag == false)
        {
            SaveSys.Load();
            World.CountOpenApp();
            World.OpenFlag = true;
        }
        else
        {
            if (World.LastDate != DateTime.Today.ToString())
            {
                World.CountOpenApp();
            }
        }

        World.CountClearStage(); // クリアしたステージ数と、今回クリアしたステージ数を取得

        SceneManager.activeSceneChanged += OnActiveSceneChanged; // シーン切り替わり時に保存する
    }

    private void Start()
    {
        AudioManager.Instance.PlayBGM("bgm_abr_45kbps", 0.9f);
    }

    private void Update()
    {
    }

    private void OnDestroy()
    {
        // Unsubscribing keeps the static event from calling back into a destroyed object.
        SceneManager.activeSceneChanged -= OnActiveSceneChanged;
    }

    private void OnActiveSceneChanged(Scene prevScene, Scene nextScene)
    {
        SaveSys.Save();
    }
}
