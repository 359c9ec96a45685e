/*
 * Checks the save file, the ad, push and analytics services and the random helpers through the
 * same command session. Save checks read the file directly, and ad checks switch the session
 * offline and online and step time forward to see when ads load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Syvano.Translight;
using UnityEngine.SceneManagement;
using Xunit;
using static Session;

/// <summary>The save file, the ad, push and analytics services, and the random helpers.</summary>
public class ServiceTests
{
    [Fact]
    public void ProgressIsKeptEncryptedAndABadOrFutureSaveStartsFresh()
    {
        Fresh();
        Open(1);
        Clear(1);
        World.Load(new SaveSys.WorldSaveData());
        Assert.False(World.LoadStageId(1));
        SaveSys.Load();
        Assert.True(World.LoadStageId(1));
        // The key "stage-001" does not appear as plain text in the file's bytes.
        Assert.DoesNotContain("stage-001", Encoding.UTF8.GetString(File.ReadAllBytes(SaveFile)));
        // Only the game scene's GameManager saves on the next scene change.
        Delegate savers = (Delegate)typeof(SceneManager).GetField(nameof(SceneManager.activeSceneChanged), BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        // Reads the event's backing delegate by reflection; one subscriber means only one saver is
        // attached.
        Assert.Single(savers.GetInvocationList());

        Restart();
        Run("wait 1.5", "click Start", "wait 0.1");
        Assert.Contains("Cleared \"001/008\"", Show());

        SaveSys.SaveData_Ver1 future = SaveSys.PreLoad();
        future.common.lastTime = DateTime.Now.AddDays(1).ToBinary();
        SaveSys.Load(future);
        // A save whose last time lies in the future is deleted on load.
        Assert.False(File.Exists(SaveFile));

        File.WriteAllText(SaveFile, "not a save");
        Restart();
        Run("wait 1.5", "click Start", "wait 0.1");
        // An unreadable file also starts fresh, with nothing cleared.
        Assert.Contains("Cleared \"000/008\"", Show());
    }

    [Fact]
    public void OfflineNoAdLoadsAndOnceOnlineTheAdsLoadAfterTheirWait()
    {
        Fresh();
        Run("offline");
        Open(1);
        Assert.Contains("rewardBasedVideo is not ready yet.", Run("click Hint", "click WatchHint"));
        Clear(1);
        Run("click Next", "wait 0.5");
        Clear(2);

        // No interstitial had loaded, so the count of clears is kept for the next try.
        Assert.DoesNotContain("Ad:", Run("click Retry", "wait 0.5"));
        Assert.Equal(2, World.ClearStageThisTimeCnt);

        Run("online", "wait 20");
        Assert.False(AdMobInterstitial.HasLoaded);
        Run("wait 10");
        // Once online, the interstitial loads between 20 and 30 seconds later.
        Assert.True(AdMobInterstitial.HasLoaded);
        Assert.Contains("Ad: the video", Run("click Hint", "click WatchHint"));
        Clear(2);
        Assert.Contains("Ad: the interstitial", Run("click Next", "wait 0.5"));
        // With an interstitial loaded, the third clear shows it and resets the count.
        Assert.Equal(0, World.ClearStageThisTimeCnt);
    }

    [Fact]
    public void PushMessagesAndTheAnalyticsConnectionArePrinted()
    {
        Fresh();
        string start = Menu();
        Assert.Contains("Tenjin: connects with key YOUR_TENJIN_API_KEY", start);
        Assert.Matches("Received Registration Token: [0-9a-f]{32}", start);
        Assert.Contains("Received a new message from: news-desk", Run("push news-desk"));
        Assert.Equal("", Run("pause"));
        // Pause prints nothing, and resume connects analytics again.
        Assert.Contains("Tenjin: connects with key YOUR_TENJIN_API_KEY", Run("resume"));
    }

    [Fact]
    public void TheProbabilityHelpersKeepTheirBounds()
    {
        for (int i = 0; i < 200; i++)
        {
            // At 0 percent the check never passes and at 100 it always does, across all 200 tries.
            Assert.False(ProbabilityCalclator.DetectFromPercent(0));
            Assert.True(ProbabilityCalclator.DetectFromPercent(100));
            // With every other weight at zero, "shop" is picked on each of the 200 tries.
            Assert.Equal("shop", ProbabilityCalclator.DetermineFromDict(new Dictionary<string, int> { { "ad", 0 }, { "shop", 5 }, { "app", 0 } }));
        }
    }
}
