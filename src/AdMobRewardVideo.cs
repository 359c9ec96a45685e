/*
 * Keeps one persistent rewarded-video object across scenes and exposes the outcome through static
 * flags. Start connects the plugin's shared ad object to this component's handlers and requests
 * the first load. A close starts the next load at once, while a failed load waits for a network
 * before retrying. ShowRewardBasedVideo is the entry point for callers. IsRewarded and IsClosed
 * are set true here and are cleared only through their setters by other code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class AdMobRewardVideo : SingletonMonoBehaviour<AdMobRewardVideo>
{


	//　動画表示
	RewardBasedVideoAd _video;

	// -- memo
	// rewardad.AdClosedの中でリクエスト入れると
	// 次が呼ばれて表示再開するのがスムーズ

	static bool _hasLoaded = false;

	public static bool HasLoaded {
		get{ return _hasLoaded; }
		set{_hasLoaded = value;}
	}

	// ------------------------
	static bool _isRewarded;

	public static bool IsRewarded {
		get { return _isRewarded; }
		set { _isRewarded = value; }
	}

	// ------------------------
	static bool _isClosed;

	public static bool IsClosed {
		get { return _isClosed; }
		set { _isClosed = value; }
	}




	// Use this for initialization
	void Start ()
	{
		// A second copy, such as one placed in a scene loaded later, destroys itself, so handlers
		// are added only by the first instance and each event reaches it once.
		if (this != SingletonMonoBehaviour<AdMobRewardVideo>.Instance) {
			Destroy (gameObject);
		} else {
			DontDestroyOnLoad (gameObject);
			AddRewardBasedVideo ();
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	// ------------------------
	public void AddRewardBasedVideo ()
	{
		// インスタンス化
		RewardBasedVideoAd rewardbasedvideo = RewardBasedVideoAd.Instance;

		// デリゲート　イベントを通知を受けて、自動的に呼び出されるメソッド
		rewardbasedvideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
		rewardbasedvideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
		rewardbasedvideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
		rewardbasedvideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
		rewardbasedvideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
		rewardbasedvideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
		rewardbasedvideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;

		// Cached so that requesting and showing can reach the plugin object;
		// RequestRewardBasedVideo depends on AddRewardBasedVideo having run first, or _video is
		// null.
		_video = rewardbasedvideo;

		RequestRewardBasedVideo ();
	}



	// ------------------------
	public void RequestRewardBasedVideo ()
	{
		// Same value as Consts.ANDROID_REWARD_ID, used here whatever the platform.
		string adUnitId = "YOUR_ANDROID_REWARD_ID";

		AdRequest request = new AdRequest.Builder ()
			.Build ();
		_video.LoadAd (request, adUnitId);



	}


	// ------------------------
	//　読み込むときに連絡をくれる
	public void HandleRewardBasedVideoLoaded (object sender, System.EventArgs args)
	{
		// リワード動画広告を受信した


	}

	// ------------------------
	public void HandleRewardBasedVideoFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		// リワード動画広告の受信に失敗
		Debug.Log ("rewardBasedVideo is not ready yet.");

		// ネットワークが不調かもしれない
		StartCoroutine (WaitConnectReward (30f));
	}

	// ------------------------
	public void HandleRewardBasedVideoOpened (object sender, System.EventArgs args)
	{
		// リワード型広告が画面に表示された

		SingletonMonoBehaviour<AudioManager>.Instance.StopBGM();
	}

	// ------------------------
	public void HandleRewardBasedVideoStarted (object sender, System.EventArgs args)
	{
		// ユーザーが動画の再生を開始


	}

	// ------------------------
	public void HandleRewardBasedVideoClosed (object sender, System.EventArgs args)
	{
		// リワード型広告が閉じた

		_isClosed = true;
		// 再読み込み
		ConnectReward ();

		// The track name equals Consts.BGM_ABR; music resumes here after the open handler stopped
		// it.
		SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bgm_abr_45kbps",0.9f);

	}

	// ------------------------
	public void HandleRewardBasedVideoRewarded (object sender, Reward args)
	{
		// 動画がおわってリワードをユーザーが受け取った
		_isRewarded = true;

	}

	// ------------------------
	public void HandleRewardBasedVideoLeftApplication (object sender, System.EventArgs args)
	{
	}



	// ------------------------
	public void ConnectReward ()
	{
		// 再度リクエストを送り、見ることができるように待つ
		RequestRewardBasedVideo ();
	}

	IEnumerator WaitConnectReward (float time)
	{

		// The loop has no limit: every 30 seconds (the value passed from the failure handler) it
		// checks reachability, issues one request once a network is reported, then ends.
		while (true) {

			// ある時間待つ
			yield return new WaitForSeconds (time);

			if (Application.internetReachability != NetworkReachability.NotReachable) {

				//ネットォワークが回復していたら、リクエスト
				RequestRewardBasedVideo ();

				// ループを抜ける
				break;
			}
		}
	}

	// ------------------------
	// 動画がロードしてなかったらロードするように働きかける
	public void ShowRewardBasedVideo ()
	{
		
		// ロードが出来てたら表示させる
		if (_video.IsLoaded ()) {

			// A loaded ad is still not shown while offline, and nothing is logged in that case.
			if (Application.internetReachability != NetworkReachability.NotReachable) {

				// 表示
				_video.Show ();

			}

		} else {
			Debug.Log ("rewardBasedVideo is not ready yet.");
		}

	}

}
