/*
 * Holds the game's shared state in static fields: the stage table read from a CSV resource,
 * cleared-stage and checked-puzzle flags, launch counters and scene navigation values. Init runs
 * before the first scene loads, reads the stage rows and groups them into pages in StageList.
 * Progress lives in two string-keyed dictionaries whose keys come from GetStageIdKey and
 * GetPuzzleIdKey, so writes and lookups must build keys the same way. Save writes the persistent
 * fields into a SaveSys.WorldSaveData object and Load reads them back, while volume settings go to
 * PlayerPrefs.
 */
using Syvano.Translight;
using System;
using System.Collections.Generic;
using UnityEngine;

public static class World
{
    private static int _stageId = 1;
    private static int _stageMax = 0;
    private static string _lastDate;

    public static string LastDate
    {
        get { return _lastDate; }
        set { _lastDate = value; }
    }

    public static int StageId
    {
        get { return _stageId; }
        set { _stageId = value; }
    }

    private static int _clearStageCnt = 0;
    private static int _clearStageThisTimeCnt = 0;
    private static int _isCompleted = 0;

    private static string _sceneName = "Scenes/Menu";

    public static bool ToStageSelectFlag
    {
        get { return _toStageSelectFlag; }
        set { _toStageSelectFlag = value; }
    }
    private static bool _toStageSelectFlag = false;

    public static string SceneName
    {
        get { return _sceneName; }
        set { _sceneName = value; }
    }

    public static int StageMax
    {
        get { return _stageMax; }
        set { _stageMax = value; }
    }

    private static List<string[]> _stageDatas = new List<string[]>();
    /// <summary>
    /// Each entry is {first stage id, number of stages in the group}, built in Init.
    /// </summary>
    private static List<int[]> _stageList = new List<int[]>();

    public static List<string[]> StageDatas
    {
        get { return _stageDatas; }
        set { _stageDatas = value; }
    }

    public static int ClearStageCnt
    {
        get { return _clearStageCnt; }
        set { _clearStageCnt = value; }
    }

    public static int ClearStageThisTimeCnt
    {
        get { return _clearStageThisTimeCnt; }
        set { _clearStageThisTimeCnt = value; }
    }

    private static string _appId = "unexpected_platform";
    public static string AppId
    {
        get { return _appId; }
        set { _appId = value; }
    }

    public static List<int[]> StageList
    {
        get { return _stageList; }
        set { _stageList = value; }
    }

    private static string _appAddress = "https://apps.example/";

    public static string AppAddress
    {
        get { return _appAddress; }
        set { _appAddress = value; }
    }

    private static int _openAppCnt = 0;

    public static int OpenAppCnt
    {
        get { return _openAppCnt; }
        set { _openAppCnt = value; }
    }

    private static int _postCnt = 2;

    public static int PostCnt
    {
        get { return _postCnt; }
        set { _postCnt = value; }
    }

    /// <summary>
    /// Progress flags keyed like "stage-007" or "puzzle-007". A value of 1 means done, and a
    /// missing key reads as not done.
    /// </summary>
    private static Dictionary<string, int> _stageData = new Dictionary<string, int>();
    private static Dictionary<string, int> _puzzleData = new Dictionary<string, int>();


    private static bool _openFlag = false;

    public static bool OpenFlag
    {
        get { return _openFlag; }
        set { _openFlag = value; }
    }

    /// <summary>
    /// Unity calls this once before the first scene loads, so the stage table and StageList are
    /// filled before any scene code reads them.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void Init()
    {
        _appId = "YOUR_ADMOB_APP_ID";
        _appAddress = "https://play.google.com/store/apps/details?id=com.example.puzzleapp";

        GoogleMobileAds.Api.MobileAds.Initialize(_appId);
        _stageDatas = Syvano.Common.CsvReader.ReadResource("Csv/stage");
        _stageMax = _stageDatas.Count;

        int siteCnt = 0;
        // Splits the stages into groups of Consts.STAGE_COUNT, with a shorter last group. With 25
        // stages and a group size of 10, the loop adds {1,10}, {11,10} and {21,5}. With no stages,
        // StageList stays empty.
        while (siteCnt < _stageMax)
        {
            int cnt = 0;

            if (siteCnt + Consts.STAGE_COUNT >= _stageMax)
            {
                cnt = _stageMax - siteCnt;
            }
            else
            {
                cnt = Consts.STAGE_COUNT;
            }

            _stageList.Add(new int[] { (siteCnt + 1), cnt });
            siteCnt += cnt;
        }
    }

    /// <summary>
    /// Rescans ids 1 to StageMax. Flags stored for ids outside that range are not counted.
    /// </summary>
    public static void CountClearStage()
    {
        int cnt = 0;
        for (int i = 1; i <= _stageMax; i++)
        {
            if (LoadStageId(i))
            {
                cnt++;
            }
        }

        _clearStageCnt = cnt;
    }

    /// <summary>
    /// Zero-pads value to digit places. For digit 3, compare becomes 1000 and the format is "000",
    /// so 7 gives "007" and -5 gives "-005". 1234 or more bypasses the format and is returned as
    /// is.
    /// </summary>
    public static string CngDigitStr(int value, int digit)
    {
        int compare = 1;

        string str = string.Empty;

        for (int i = 0; i < digit; i++)
        {
            compare *= 10;
            str += "0";
        }

        if (value <= -compare || value >= compare)
        {
            return value.ToString();
        }

        return string.Format("{0:" + str + "}", value);
    }

    public static void Link(string url)
    {
        Application.OpenURL(url);
    }

    #region ..曲/効果音量の保存
    public static void SaveBgmVolume(float volume)
    {
        PlayerPrefs.SetFloat("bgmVolume", volume);
    }

    public static void SaveSeVolume(float volume)
    {
        PlayerPrefs.SetFloat("seVolume", volume);
    }

    public static float LoadBgmVolume()
    {
        // Falls back to the Config default when no volume has been saved.
        return PlayerPrefs.GetFloat("bgmVolume", Config.BgmVolume);
    }

    public static float LoadSeVolume()
    {
        return PlayerPrefs.GetFloat("seVolume", Config.SeVolume);
    }
    #endregion

    public static void CountOpenApp()
    {
        _openAppCnt++;
        _postCnt++;
        // DateTime.ToString uses the current culture, so the stored text format depends on the
        // device settings.
        _lastDate = DateTime.Today.ToString();
    }

    public static void ClearedStageId(int id)
    {
        // The stage is marked first, so the recount that follows includes it.
        SaveDic(_stageData, GetStageIdKey(id), 1);

        World.CountClearStage();
    }

    public static void CheckedPuzzleId(int id)
    {
        SaveDic(_puzzleData, GetPuzzleIdKey(id), 1);
    }

    public static void CheckedComp()
    {
        _isCompleted = 1;
    }

    public static bool LoadStageId(int id)
    {
        // Any stored value other than 1 reads as not cleared.
        int result = LoadDic(_stageData, GetStageIdKey(id), 0);

        return result == 1;
    }

    public static bool LoadPuzzleId(int id)
    {
        int result = LoadDic(_puzzleData, GetPuzzleIdKey(id), 0);

        return result == 1;
    }

    public static bool LoadComp()
    {
        return _isCompleted == 1;
    }

    public static string GetStageIdKey(int value)
    {
        return "stage-" + World.CngDigitStr(value, 3);
    }

    public static string GetPuzzleIdKey(int value)
    {
        return "puzzle-" + World.CngDigitStr(value, 3);
    }

    public static void OnDeleteAll()
    {
        SaveSys.Delete();
    }

    #region ..既存ControlScriptから流用メソッド
    /// <summary>
    /// 辞書登録用メソッド
    /// </summary>
    public static void SaveDic<TKey, TValue>(Dictionary<TKey, TValue> dic, TKey key, TValue value)
    {
        dic[key] = value;
    }

    /// <summary>
    /// 辞書読み込み用メソッド
    /// </summary>
    public static TValue LoadDic<TKey, TValue>(Dictionary<TKey, TValue> dic, TKey key, TValue defaultValue)
    {
        // Returns defaultValue instead of throwing when the key is absent.
        return dic.ContainsKey(key) ? dic[key] : defaultValue;
    }
    #endregion

    public static void Save(SaveSys.WorldSaveData SaveData)
    {
        SaveData.count = _openAppCnt;
        SaveData.stageData = _stageData;
        SaveData.puzzleData = _puzzleData;
        SaveData.isCompleted = _isCompleted;
        SaveData.lastDate = _lastDate;
        SaveData.postCnt = _postCnt;
    }

    public static void Load(SaveSys.WorldSaveData SaveData)
    {
        // If SaveData is null, the first read throws and no field changes. A failure later in the
        // block leaves the fields assigned before it updated.
        try
        {
            _openAppCnt = SaveData.count;
            _stageData = SaveData.stageData;
            _puzzleData = SaveData.puzzleData;
            _isCompleted = SaveData.isCompleted;
            _lastDate = SaveData.lastDate;
            _postCnt = SaveData.postCnt;
        } catch(Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    //デバッグ用
    public static void OnClearStage()
    {
        World.OnDeleteAll();

        // Marks ids 2 up to Consts.PUZZLE_MAX as cleared, recounting after each one.
        for (int i = 2; i <= Consts.PUZZLE_MAX; i++)
        {
            World.ClearedStageId(i);
        }
    }

    public static void OnRandomClearStage()
    {
        // Range with int arguments excludes the upper bound, so cnt is 1 to 20. The ids drawn may
        // repeat, so fewer distinct stages can end up cleared.
        int cnt = UnityEngine.Random.Range(1, 21);

        for (int i = 1; i <= cnt; i++)
        {
            World.ClearedStageId(UnityEngine.Random.Range(1, Consts.PUZZLE_MAX + 1));
        }
    }

    public static void OnAdClearStage()
    {
        // These ids are above StageMax, so CountClearStage does not include them in ClearStageCnt.
        for (int i = World.StageMax + 1; i <= 119; i++)
        {
            World.ClearedStageId(i);
        }
    }

}    
