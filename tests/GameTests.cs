/*
 * Plays stages as a player would, tapping differences at centres read from each stage's question
 * file and stepping time forward with waits, because the result, game-over and download panels
 * appear only after delays. Progress is checked both in World and in the save file.
 */
using System.IO;
using System.Linq;
using Syvano.Translight;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Session;

/// <summary>The game screen, its result screen and the puzzle, played through the example.</summary>
public class GameTests
{
    [Fact]
    public void PlayingToAClearMarksBothPicturesAndRecordsTheStage()
    {
        Fresh();
        Open(1);
        // Each question row x,y,w,h becomes a click at its centre, with y counted down from 1760:
        // a row 100,200,60,80 gives DifRegion 170 1520.
        string[] taps = Taps(1);
        Run(taps[0], "wait 1.5");
        string screen = Show();
        Assert.Contains("Found \"1\"", screen);
        // One find marks both pictures, which is why there are two markers.
        Assert.Equal(2, Count(screen, "CorrectNode(Clone)"));

        // A found difference tapped again and a tap outside the picture are no misses.
        string again = Run(taps[0], "click DifRegion 20 1500", "wait 2");
        Assert.DoesNotContain("miss", again);
        Assert.Equal(3, Count(Show(), "Left"));

        string clear = Run(taps[1], taps[2], "wait 1");
        // The result screen waits about two seconds after the last find before it appears.
        Assert.DoesNotContain("ClearPanel", Show());
        Run("wait 2");
        screen = Show();
        Assert.Contains("ClearPanel", screen);
        Assert.Contains("ClearPicture <clear", screen);
        Assert.Contains("PuzzleGetPanel", screen);
        // The clear reaches both World and the save file.
        Assert.True(World.LoadStageId(1));
        Assert.True(SaveSys.PreLoad().worldData.stageData.ContainsKey("stage-001"));

        // A second clear of the same stage offers no piece.
        Run("click Retry", "wait 0.5");
        Clear(1);
        Assert.Contains("ClearPanel", Show());
        Assert.DoesNotContain("PuzzleGetPanel", Show());
    }

    [Fact]
    public void TheThirdMissEndsTheStage()
    {
        Fresh();
        Open(1);
        // A tap at 1000,1100 hits no difference, so each such tap is a miss and turns one entry to
        // "Lost".
        Run("click DifRegion 1000 1100", "wait 2");
        Assert.Equal(1, Count(Show(), "Lost"));
        // The third miss lands on the other picture and still counts.
        Run("click DifRegion 1000 1100", "click CorrectRegion 1000 300");
        Assert.DoesNotContain("GameOverPanel", Show());
        Run("wait 2");
        string screen = Show();
        Assert.Contains("GameOverPanel", screen);
        Assert.Equal(3, Count(screen, "Lost"));

        // After game over, a tap on a real difference prints nothing and finds nothing.
        string later = Run(Taps(1)[0], "wait 1");
        Assert.Equal("", later);
        Assert.Contains("Found \"0\"", Show());
        Assert.False(World.LoadStageId(1));
    }

    [Fact]
    public void TheHintVideoUncoversTheQuadrantOfAnUnfoundDifference()
    {
        Fresh();
        Open(1);
        string[] taps = Taps(1);
        // Two of the three differences are found before the hint, so one remains.
        Run(taps[0], taps[1], "click Hint", "click WatchHint", "wait 0.1");

        // Only the third difference is left, in the bottom-left quadrant: every cover but that one shows.
        Assert.DoesNotContain("HintPanel", Show());
        foreach (string region in new[] { "DifRegion", "CorrectRegion" })
        {
            // Covers reads the region's four quadrant covers in child order, and index 2 is the
            // one lifted.
            Assert.Equal(new[] { true, true, false, true }, Covers(region));
        }

        // A miss hides every cover.
        Run("click DifRegion 1000 1100");
        Assert.Equal(new[] { false, false, false, false }, Covers("DifRegion"));

        Run("wait 2", taps[2], "wait 3", "click Hint");
        Assert.DoesNotContain("HintPanel", Show());
    }

    [Fact]
    public void TheAnswerVideoMarksEveryDifferenceLeft()
    {
        Fresh();
        Open(2);
        Run(Taps(2)[0], "click Answer", "click WatchAnswer", "wait 3");
        string screen = Show();
        // Eight markers: two pictures times the stage's four differences.
        Assert.Equal(8, Count(screen, "CorrectNode(Clone)"));
        Assert.Contains("ClearPanel", screen);
        Assert.True(World.LoadStageId(2));
    }

    [Fact]
    public void TheResultScreenLeadsOnAndShowsAnInterstitialAfterEverySecondClear()
    {
        Fresh();
        Open(1);
        Clear(1);
        Assert.DoesNotContain("Ad:", Run("click Next", "wait 0.5"));
        Assert.Contains("StageId \"02\"", Show());

        Clear(2);
        // The second clear of the run triggers the interstitial and resets the run's clear count.
        Assert.Contains("Ad: the interstitial", Run("click Retry", "wait 0.5"));
        Assert.Equal(0, World.ClearStageThisTimeCnt);
        Assert.Contains("StageId \"02\"", Show());

        Clear(2);
        Run("click ToList", "wait 1.5");
        string list = Show();
        Assert.Contains("StageSelect", list);
        Assert.Contains("Label \"Q06\"", list);

        Run("click Back", "wait 0.1", "click Q07～Q08", "wait 0.1", "click Q08", "wait 0.5");
        // Stage 8 is the last stage, so its result screen has no Next button.
        Clear(8);
        Assert.DoesNotContain("Next", Show());
    }

    [Fact]
    public void SharingCarriesTheStageNumberAndTheStoreAddress()
    {
        Fresh();
        Open(3);
        Clear(3);
        string text = "アプリ「猫のまちがいさがし」\nステージ03クリア！\nDL→" + World.AppAddress;
        string[] output = Run("click Twitter", "click Line", "click Share").Split('\n');
        foreach (string address in new[] { "http://twitter.com/intent/tweet?text=", "http://line.naver.jp/R/msg/text/?" })
        {
            string line = output.Single(l => l.StartsWith("Open URL: " + address));
            string query = line.Substring(("Open URL: " + address).Length);
            // The raw katakana must not appear, so the query is percent-encoded, and it decodes
            // back to the text.
            Assert.DoesNotContain("ス", query);
            Assert.Equal(text, System.Web.HttpUtility.UrlDecode(query));
        }
        Assert.Contains("Share sheet offers:\n" + text, string.Join("\n", output));
    }

    [Fact]
    public void ThePuzzleShowsAPieceForEachClearAndOffersTheWallpaperWhenComplete()
    {
        Fresh();
        // ClearStage clears every stage but stage 1, so clearing stage 1 completes all 120 pieces.
        Run("wait 1.5", "click ClearStage");
        Open(1);
        Clear(1);
        string opened = Run("click OpenPuzzle", "wait 0.1");
        Assert.Contains("Sound: fanfare", opened);
        string screen = Show();
        Assert.Contains("PuzzleCount \"120\"", screen);
        Assert.Equal(120, Count(screen, "PuzzlePieceNode(Clone)"));
        Assert.DoesNotContain("DownloadPanel", screen);

        Run("wait 4", "click Download");
        // After four seconds the first piece's image is fully opaque.
        Assert.Equal(1f, Find(Engine.Roots, "PuzzlePieceNode(Clone)").transform.GetChild(0).GetComponent<Image>().color.a);
        Assert.Contains("DownloadCompPanel", Show());
        string wallpaper = Path.Combine(DataPath, "Gallery", "Nekonomachigaisagashi", "wallpaper.png");
        Assert.Equal(File.ReadAllBytes(Path.Combine(System.AppContext.BaseDirectory, "Resources", "Images", "puzzle.png")), File.ReadAllBytes(wallpaper));

        Run("click ClosePuzzle", "click ToList", "wait 1.5", "click Back", "click Back", "click Menu");
        string later = Run("click Puzzle", "wait 1");
        // A later visit plays no fanfare and shows the download offer at once.
        Assert.DoesNotContain("fanfare", later);
        Assert.Contains("DownloadPanel", Show());
    }
}
