using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the music and the sound effects at the volumes held in Config. One instance survives scene
/// loads; a later copy destroys itself.
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    private AudioSource _bgmSource;
    private AudioSource _seSource;
    private float _bgmRate = 1f;

    private void Awake()
    {
        if (this != SingletonMonoBehaviour<AudioManager>.Instance)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);

        _bgmSource = gameObject.AddComponent<AudioSource>();
        _bgmSource.loop = true;
        _seSource = gameObject.AddComponent<AudioSource>();

        // 保存された音量を反映
        Config.BgmVolume = World.LoadBgmVolume();
        Config.SeVolume = World.LoadSeVolume();
    }

    /// <summary>
    /// Loops the clip at Config.BgmVolume times rate; a clip that already plays is left be.
    /// </summary>
    public void PlayBGM(string name, float rate)
    {
        AudioClip clip = Resources.Load<AudioClip>(Consts.BGM_PATH + "/" + name);
        _bgmRate = rate;
        _bgmSource.volume = Config.BgmVolume * _bgmRate;
        if (_bgmSource.isPlaying && _bgmSource.clip == clip)
        {
            return;
        }
        _bgmSource.clip = clip;
        _bgmSource.Play();
    }

    public void StopBGM()
    {
        _bgmSource.Stop();
    }

    public void PlaySE(string name)
    {
        PlaySE(name, 0f);
    }

    public void PlaySE(string name, float delay)
    {
        StartCoroutine(PlaySEAfter(name, delay));
    }

    IEnumerator PlaySEAfter(string name, float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        _seSource.volume = Config.SeVolume;
        _seSource.PlayOneShot(Resources.Load<AudioClip>(Consts.SE_PATH + "/" + name));
    }

    public void ChangeBGMVolume(float volume)
    {
        Config.BgmVolume = Mathf.Clamp01(volume);
        World.SaveBgmVolume(Config.BgmVolume);
        _bgmSource.volume = Config.BgmVolume * _bgmRate;
    }

    public void ChangeSEVolume(float volume)
    {
        Config.SeVolume = Mathf.Clamp01(volume);
        World.SaveSeVolume(Config.SeVolume);
        _seSource.volume = Config.SeVolume;
    }
}
