/*
 * Drives the screen shown after a stage ends; whether the clear object is active decides between
 * the clear and game-over cases. Start shows the stage number, picks a random cat picture on a
 * clear and hides the next button on the last stage. Each button plays a sound and may show an
 * interstitial. It then reloads the current scene, goes to the menu through the load scene, or
 * opens a share link or chooser built from one message. Stage progress and the ad counter live in
 * static World state shared with other scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Text;
using SWorker;

public class EndGame : MonoBehaviour
{

	[SerializeField]
	GameObject _nextButtonGobj;

	[SerializeField]
	GameObject _clearGobj;

	[SerializeField]
	GameObject _catImageGobj;

	[SerializeField]
	Text _stageIdText;



	// Use this for initialization
	void Start ()
	{
		// テキスト適用
		_stageIdText.GetComponent<Text>().text = World.CngDigitStr(World.StageId, 2);


		// ゲームクリアだったらランダムで猫が現れる
		if (_clearGobj.activeSelf == true) {

			// ランダムで出す
			int ran = Random.Range (1, Consts.CLEAR_IMAGE_COUNT + 1);

			// 画像読み込み
			Sprite sp = Resources.Load<Sprite> (Consts.CLEAR_IMAGE_RESOURCE + World.CngDigitStr (ran, 2));

			// 読み込めなかったらーー
			if (sp == null) {
				Debug.LogError ("ファイルがありません");
				World.SceneName = Consts.MENU_SCENE_NAME;
				// Without the picture the screen is abandoned and the load scene is told to go to
				// the menu, so the next-button setup below never runs.
				SceneManager.LoadSceneAsync (Consts.LOAD_SCENE_NAME);
				return;
			}

			// 表示する
			_catImageGobj.GetComponent<Image> ().sprite = sp;
		}

		// 最終ステージだったらやらない
		if (World.StageId < World.StageMax) {
			// Once StageId equals StageMax the button is hidden, matching the guard in
			// OnNextButton.
			_nextButtonGobj.SetActive(true);
		} else {
			_nextButtonGobj.SetActive(false);
		}
	}

	// ------------------------
	// Update is called once per frame
	void Update ()
	{
		
	}

	// ------------------------
	public void OnBackButton ()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(Consts.SE_NG , 0.0f);
		World.ToStageSelectFlag = true;
		OnInterstitial ();
		World.SceneName = Consts.MENU_SCENE_NAME;
		SceneManager.LoadSceneAsync (Consts.LOAD_SCENE_NAME);
	}

	// ------------------------
	public void OnRetryButton ()
	{       
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(Consts.SE_OK , 0.0f);
		//　ゲームオーバーか広告みてるのか
		if(_clearGobj.activeSelf == false)
		{
			// On game over an interstitial is requested on every retry, whatever the clear
			// counter; OnInterstitial below then does nothing because it requires the clear
			// object.
			SingletonMonoBehaviour<AdMobInterstitial>.Instance.ShowInterstitial();
		}

		OnInterstitial ();
		int currentSceneIndex = SceneManager.GetActiveScene ().buildIndex;
		SceneManager.LoadScene(currentSceneIndex);
	}

	// ------------------------
	public void OnNextButton ()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(Consts.SE_OK , 0.0f);
		OnInterstitial ();

		if (World.StageId < World.StageMax) {
			World.StageId += 1;
			int currentSceneIndex = SceneManager.GetActiveScene ().buildIndex;
			// Reloading the active scene with the raised StageId starts the next stage; when
			// StageId is already at StageMax the press only plays the sound and shows any due ad.
			SceneManager.LoadScene (currentSceneIndex);
		}


	}

	// ------------------------
	public void OnTwitterButton ()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(Consts.SE_OK , 0.0f);

		string link 
			= "http://twitter.com/intent/tweet?text=" 
			+ WWW.EscapeURL(Consts.SNS_TITLE + "\n"
				+ Consts.SNS_CLEAR_TEXT1 + World.CngDigitStr (World.StageId, 2) 
				+ Consts.SNS_CLEAR_TEXT2 + "\n" + Consts.SNS_DL_TEXT
				+ World.AppAddress
			);

		// This link escapes with EscapeURL's default encoding, while the LINE link below passes
		// UTF8 explicitly; both escape the whole message so the line breaks survive in the query
		// string.
		World.Link (link);
	}

	// ------------------------
	public void OnLineButton ()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(Consts.SE_OK , 0.0f);
		string link = "http://line.naver.jp/R/msg/text/?"
			+ WWW.EscapeURL(Consts.SNS_TITLE + "\n"
				+ Consts.SNS_CLEAR_TEXT1 + World.CngDigitStr (World.StageId, 2) 
				+ Consts.SNS_CLEAR_TEXT2 + "\n" + Consts.SNS_DL_TEXT
				+ World.AppAddress, Encoding.UTF8);

		World.Link (link);
	}

	// ------------------------
	public void OnShareButton ()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(Consts.SE_OK , 0.0f);
		SWorker.SocialWorker.CreateChooser (
			Consts.SNS_TITLE + "\n"
			+ Consts.SNS_CLEAR_TEXT1 + World.CngDigitStr (World.StageId, 2) 
			+ Consts.SNS_CLEAR_TEXT2 + "\n" + Consts.SNS_DL_TEXT
			+ World.AppAddress,
			string.Empty,
			null
		);
	}

	// ------------------------
	public void OnInterstitial ()
	{
		// ゲームオーバーの場合は表示されない
		if (_clearGobj.activeSelf == true ) {

			// クリアしたステージ数が一定数に達したら表示
			if (World.ClearStageThisTimeCnt >= Consts.INTERSTITIAL_COUNT) {

				if (AdMobInterstitial.HasLoaded == true) {
					// The counter is cleared only when an ad reports loaded, so with
					// ClearStageThisTimeCnt at 2 and no ad ready it stays 2 and the next button
					// press tries again.
					World.ClearStageThisTimeCnt = 0;
				}
				SingletonMonoBehaviour<AdMobInterstitial>.Instance.ShowInterstitial ();
			}
		}
	}
}
