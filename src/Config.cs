/*
 * Holds the BGM and sound-effect volumes as static values shared by every scene. Both start from
 * defaults defined in Consts.
 */
using UnityEngine;
using Syvano.Common;

public static class Config {

    private static float _bgmVolume = Consts.BGM_DEFALUT_VOLUME;
    public static float BgmVolume { get { return _bgmVolume; } set { _bgmVolume = value; } }
    private static float _seVolume = Consts.SE_DEFALUT_VOLUME;
    public static float SeVolume { get { return _seVolume; } set { _seVolume = value; } }
}
