/*
 * Central table of compile-time constants read as Consts.NAME by the other scripts: display text,
 * preference key parts, scene and Resources paths, audio clip names and default volumes,
 * play-field sizes, per-platform ad ids, display probabilities and share-message text. The class
 * holds no instance state, so it only serves as a shared namespace for these values.
 */
using UnityEngine;

public class Consts : MonoBehaviour 
{
    // ---- const ----

    // 列挙型で変数を確定
    public enum FileChild
    {
        /// <summary>
        /// Members take the default values 0 through 5 in the order written, so reordering them
        /// changes the number each name stands for.
        /// </summary>
        CORRECT_IMAGE,
        DIF_IMAGE,
        DIF_POINT,
        DIFFICULTY,
        WIDTH,
        HEIGHT,
    }

	// ============================
	// テキスト
	// ============================
	public const string QUESTION_TEXT = "Q";
	public const string PER_TEXT = "/";
	public const string WAVE_TEXT = "～";
	public const string VOLUME_TEXT = "vol.";

	// プレイヤープレフ
	public const string PRE_STAGE_NAME = "stage-";
	public const string PRE_PUZZLE_NAME = "puzzle-";
	public const string BGM_VOLUME_NAME = "bgmVolume";
	public const string SE_VOLUME_NAME = "seVolume";

	// シーン名
	public const string MENU_SCENE_NAME = "Scenes/Menu";
	public const string GAME_SCENE_NAME = "Scenes/Ingame";
	/// <summary>
	/// EndGame stores a destination such as MENU_SCENE_NAME in World.SceneName and then loads this
	/// scene, which makes it the step in between.
	/// </summary>
	public const string LOAD_SCENE_NAME = "Scenes/Load";



    // ============================
    // ロードシーン関係
    // ============================
    public const float MIN_LOAD_TIME = 1f;
	
	public const string STAGE_RESOURCE = "Csv/stage";
	public const string Q_IMG_RESOURCE ="Images/Question/";
	public const string DIF_RESOURCE = "Csv/Question/";

	public const string PUZZLE_IMAGE_RESOURCE = "Images/puzzle";
	public const string PUZZLE_CSV_RESOURCE = "Csv/puzzle";
	/// <summary>
	/// Same path as PUZZLE_IMAGE_RESOURCE.
	/// </summary>
	public const string DOWNLOAD_IMAGE_RESOURCE = "Images/puzzle";

	/// <summary>
	/// EndGame appends a number from 1 to CLEAR_IMAGE_COUNT, passed through World.CngDigitStr with
	/// 2, and loads the result as a Sprite; a missing file sends the player back to the menu.
	/// </summary>
	public const string CLEAR_IMAGE_RESOURCE = "Images/Clear/clear";



    // ============================
    // オーディオ関係
    // ============================
    public const string SE_DEFAULT = "OK";

	public const string BGM_PATH = "Audio/BGM";
	public const string SE_PATH = "Audio/SE";
	/// <summary>
	/// The reward-video close handler passes this same name as a literal instead of reading this
	/// constant.
	/// </summary>
	public const string BGM_ABR = "bgm_abr_45kbps";
    public const string SE_CORRECT = "correct";
    public const string SE_MISS = "miss";
    /// <summary>
    /// SE_CLEAR reuses the correct clip and SE_GAMEOVER the miss clip, so they sound the same as a
    /// single hit and miss.
    /// </summary>
    public const string SE_CLEAR = "correct";
    public const string SE_GAMEOVER = "miss";
	public const string SE_OK = "OK";
	public const string SE_NG = "NG";
	public const string SE_FANFARE = "fanfare";
	
	public const float BGM_DEFALUT_VOLUME = 0.75f;
	public const float SE_DEFALUT_VOLUME = 0.75f;
	// ============================
	// エンドシーン
	// ============================
	public const bool SET_ACTIVE_POST = false;
	public const int ACTIVE_POST_DEFAULT_COUNT = 3;

	// ============================
	// 確率関係
	// ============================
	public const float AD_DEFAULT_PER = 60f;
	/// <summary>
	/// Together with AD_DEFAULT_PER the three shares are 60, 20 and 20, adding up to 100.
	/// </summary>
	public const float OSUSUME_DEFAULT_PER = 20f;
	public const float SHOP_DEFAULT_PER = 20f;

	// ============================
    // プレイ関係
    // ============================
	public const int STAGE_COUNT = 6;
	public const int PUZZLE_MAX = 120;

	/// <summary>
	/// 15 columns by 8 rows gives 120 cells, equal to PUZZLE_MAX.
	/// </summary>
	public const int COLUMNS_COUNT = 15;  // 列
	public const int ROWS_COUNT = 8;     // 行

	public const int LIFE_MAX = 3;
	public const int MIN_DIAMETER = 120;       // 画像(王冠)の最小値
	public const float CORRECT_SCALE = 1.0f;     // 正解時の拡大率
	public const float MISS_SCALE = 1.0f;     // 不正解時の拡大率

	public const int HINT_COLUMN_COUNT = 2; 	// 列
	public const int HINT_ROWS_COUNT = 2;    	// 行

	/// <summary>
	/// EndGame draws with Random.Range(1, CLEAR_IMAGE_COUNT + 1), whose integer upper bound is
	/// exclusive, so both 1 and 20 can come up.
	/// </summary>
	public const int CLEAR_IMAGE_COUNT = 20;



	// ============================
	// 広告
	// ============================

	public const string ANDROID_APP_ID = "YOUR_ANDROID_APP_ID";
	/// <summary>
	/// Each platform has an app, interstitial and reward id; the OTHER_ entries below use one
	/// marker string for all three.
	/// </summary>
	public const string ANDROID_INTERSTITIAL_ID = "YOUR_ANDROID_INTERSTITIAL_ID";
	public const string ANDROID_REWARD_ID = "YOUR_ANDROID_REWARD_ID";

	public const string IPHONE_APP_ID = "YOUR_IPHONE_APP_ID";
	public const string IPHONE_INTERSTITIAL_ID = "YOUR_IPHONE_INTERSTITIAL_ID";
	public const string IPHONE_REWARD_ID = "YOUR_IPHONE_REWARD_ID";

	public const string OTHER_APP_ID = "unexpected_platform";
	public const string OTHER_INTERSTITIAL_ID = "unexpected_platform";
	public const string OTHER_REWARD_ID = "unexpected_platform";

	public const float WAIT_TIME = 0.0f;

	/// <summary>
	/// EndGame shows an interstitial once World.ClearStageThisTimeCnt reaches this value, that is
	/// after two cleared stages.
	/// </summary>
	public const int INTERSTITIAL_COUNT = 2;

	// ============================
	// WebView
	// ============================
    public const string OSUSUME_ADDRESS = "https://apps.studio.example/";
    public const string SHOP_ADDRESS    = "http://shop.example/puzzle/01-3";
    public const string CUSTOMER_ADDRESS = "https://apps.studio.example/nekomachigai/";



	// ============================
	// SnsWorker
	// ============================
	public const string SHOP_WEBVIEW_ADDRESS = "https://apps.studio.example/api/nekomachigai.php";
	/// <summary>
	/// EndGame's share buttons join the title, SNS_CLEAR_TEXT1, the stage number, SNS_CLEAR_TEXT2,
	/// SNS_DL_TEXT and World.AppAddress into one message with two line breaks.
	/// </summary>
	public const string SNS_TITLE = "アプリ「猫のまちがいさがし」";
	public const string SNS_CLEAR_TEXT1 = "ステージ";
	public const string SNS_CLEAR_TEXT2 = "クリア！";
	public const string SNS_DL_TEXT = "DL→";

    /// <summary>
    /// Store addresses form the same per-platform set as the ad ids, with an OTHER_ entry as the
    /// third member.
    /// </summary>
    public const string ANDROID_APP_ADDRESS = "https://play.google.com/store/apps/details?id=com.example.nekomachigai";
    public const string IPHONE_APP_ADDRESS = "https://itunes.apple.com/ja/app/%E7%8C%AB%E3%81%AE%E3%81%BE%E3%81%A1%E3%81%8C%E3%81%84%E3%81%95%E3%81%8C%E3%81%97/id1433853537?l=ja&ls=1&mt=8";					
    public const string OTHER_APP_ADDRESS = "https://apps.studio.example/";
	
}
