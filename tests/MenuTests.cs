/*
 * Drives the title, stage groups, stage lists, sub menu, volume, bonus video and debug buttons,
 * and checks what each leaves in World, Config and the save file. Several tests save progress and
 * restart, so what they check is what survives a new run.
 */
using System.IO;
using System.Linq;
using Syvano.Translight;
using UnityEngine;
using Xunit;
using static Session;

/// <summary>The menu: start-up, stage groups and lists, the sub menu, volume, bonus piece and debug buttons.</summary>
public class MenuTests
{
    [Fact]
    public void StartUpPagesTheStagesLoadsTheSaveAndStartsTheMusic()
    {
        Fresh();
        // Stages are paged as pairs of first stage and count: stages 1 to 6, then 7 and 8.
        Assert.Equal(new[] { new[] { 1, 6 }, new[] { 7, 2 } }, World.StageList);
        string output = Menu();
        // Music plays at 0.9 of the BGM setting: 0.75 gives 0.675, and later 0.5 gives 0.45.
        Assert.Contains("Sound: bgm_abr_45kbps at volume 0.675, looping", output);
        Assert.Contains("Start [button]", Show());
        Assert.Equal(1, World.OpenAppCnt);

        World.ClearedStageId(4);
        SaveSys.Save();
        Restart();
        Menu();
        Assert.Equal(2, World.OpenAppCnt);
        // The clear of stage 4 saved before the restart is counted, and each start adds one open.
        Assert.Equal(1, World.ClearStageCnt);
    }

    [Fact]
    public void TheStageGroupsShowTheirRangeAndABadgeWhenAllAreCleared()
    {
        Fresh();
        World.ClearedStageId(7);
        World.ClearedStageId(8);
        World.ClearedStageId(120);
        SaveSys.Save();
        Restart();
        Run("wait 1.5", "click Start", "wait 0.1");
        string[] groups = Show().Split("CategoryListNode(Clone)");
        // Splitting on the group node gives one more part than there are groups, so three parts
        // mean two groups.
        Assert.Equal(3, groups.Length);
        Assert.Contains("Label \"Q01～Q06\"", groups[1]);
        Assert.DoesNotContain("ClearBadge", groups[1]);
        Assert.Contains("Label \"Q07～Q08\"", groups[2]);
        // Stages 7 and 8 are both cleared, which earns the second group its badge; stage 120 lies
        // outside the eight listed and adds nothing to 002/008.
        Assert.Contains("ClearBadge", groups[2]);
        Assert.Contains("Cleared \"002/008\"", groups[2]);

        Run("click Back");
        Assert.Contains("Start [button]", Show());
        Assert.DoesNotContain("CategorySelect", Show());
    }

    [Fact]
    public void AStageListShowsItsStagesWithTheHardIconAndClearBadges()
    {
        Fresh();
        World.ClearedStageId(2);
        SaveSys.Save();
        Restart();
        Run("wait 1.5", "click Start", "wait 0.1", "click Q01～Q06", "wait 0.1");
        string[] stages = Show().Split("StageListNode(Clone)");
        Assert.Equal(7, stages.Length);
        for (int stage = 1; stage <= 6; stage++)
        {
            Assert.Contains($"Picture <q{stage:00}_a>", stages[stage]);
            Assert.Contains($"Label \"Q{stage:00}\"", stages[stage]);
            // Stages 3 and 6 carry the hard icon, and only stage 2, cleared before the restart,
            // has a badge.
            Assert.Contains(stage == 3 || stage == 6 ? "Hard" : "Normal", stages[stage]);
            Assert.Equal(stage == 2, stages[stage].Contains("ClearBadge"));
        }

        Run("click Back", "wait 0.1");
        Assert.Contains("Label \"Q07～Q08\"", Show());
        Run("click Q07～Q08", "wait 0.1", "click Q08", "wait 0.5");
        Assert.Contains("DifPanel <q08_b>", Show());
    }

    [Fact]
    public void TheSubMenuPanelsToggleAndTheLinksOpenTheirAddresses()
    {
        Fresh();
        Menu();
        Run("click Menu");
        // Menu toggles the cover panel; Manual replaces it, and closing Config brings it back.
        Assert.Contains("CoverPanel", Show());
        Run("click Manual");
        Assert.Contains("ManualPanel", Show());
        Assert.DoesNotContain("CoverPanel", Show());
        Run("click CloseManual", "click Config");
        Assert.Contains("ConfigPanel", Show());
        Run("click CloseConfig");
        Assert.Contains("CoverPanel", Show());
        Run("click Menu");
        Assert.DoesNotContain("CoverPanel", Show());

        // Each link button prints the address it opens.
        string output = Run("click Menu", "click Shop", "click App", "click Customer", "click Share", "click AppLink");
        Assert.Contains("Open URL: http://puzzle-shop.example/puzzle/01-3\n", output);
        Assert.Contains("Open URL: https://apps.developer.example/\n", output);
        Assert.Contains("Open URL: https://apps.developer.example/nekomachigai/\n", output);
        Assert.Contains("Share sheet offers:\nアプリ「猫のまちがいさがし」\nDL→" + World.AppAddress, output);
        Assert.Contains("Open URL: https://apps.example/\n", output);
    }

    [Fact]
    public void VolumeMovesInQuarterStepsWithinRangeAndIsKept()
    {
        Fresh();
        Run("wait 1.5", "click Menu", "click Config", "wait 0.1");
        // Volumes move in quarter steps and stop at 1 and 0: from 0.75, two steps up reach 1, and
        // from Se1, two steps down reach 0.
        Run("click BgmUp", "click BgmUp");
        Assert.Equal(1f, Config.BgmVolume);
        Run("click Se1", "click SeDown", "click SeDown");
        Assert.Equal(0f, Config.SeVolume);
        string output = Run("click Bgm2", "click SeUp");
        // A button sound plays at volume 0, the SE level in force at that moment.
        Assert.Contains("Sound: OK at volume 0\n", output);
        Assert.Equal(0.5f, Config.BgmVolume);
        Assert.Equal(0.25f, Config.SeVolume);

        Restart();
        output = Run("wait 1.5", "click Menu", "click Config", "wait 0.1");
        Assert.Contains("Sound: bgm_abr_45kbps at volume 0.45, looping", output);
        string screen = Show();
        // Each quarter of volume lights one ON mark: BGM at 0.5 shows two marks before the SE
        // label, and SE at 0.25 shows one after it.
        Assert.Equal(2, Count(screen.Split("SeVolume")[0], "ON"));
        Assert.Equal(1, Count(screen.Split("SeVolume")[1], "ON"));
    }

    [Fact]
    public void TheBonusVideoEarnsTheHighestUnclearedPieceAfterThreeOpens()
    {
        Fresh();
        Menu();
        Assert.Contains("Post [button]", Show());
        Run("click Post", "click Watch", "wait 0.1");
        // The bonus gives the piece of stage 120, the highest uncleared stage, without counting it
        // as a clear.
        Assert.True(World.LoadStageId(120));
        Assert.Equal(0, World.ClearStageCnt);
        Assert.Contains("PuzzleGetPanel", Show());
        Assert.DoesNotContain("Post [button]", Show());

        for (int open = 1; open <= 3; open++)
        {
            Restart();
            Menu();
            // The offer returns only on the third open after the bonus.
            Assert.Equal(open == 3, Show().Contains("Post [button]"));
        }
        Run("click Post2", "click Watch", "wait 0.1");
        // Stage 120 now has its piece, so the next bonus goes to stage 119.
        Assert.True(World.LoadStageId(119));
    }

    [Fact]
    public void TheDebugButtonsClearAndDeleteAndSave()
    {
        Fresh();
        Menu();
        Run("click ClearStage");
        Assert.False(World.LoadStageId(1));
        // ClearStage clears 119 of the 120 stages, all but stage 1.
        Assert.Equal(119, SaveSys.PreLoad().worldData.stageData.Count);

        Run("click DeleteAll");
        Assert.False(File.Exists(SaveFile));

        World.Load(new SaveSys.WorldSaveData());
        Run("click RandomClearStage");
        int cleared = SaveSys.PreLoad().worldData.stageData.Count;
        Assert.InRange(cleared, 1, 20);

        World.Load(new SaveSys.WorldSaveData());
        Run("click AdClearStage");
        // AdClearStage clears stages 9 to 119; the zero-padded keys sort in the same order as the
        // numbers.
        Assert.Equal(Enumerable.Range(9, 111).Select(World.GetStageIdKey), SaveSys.PreLoad().worldData.stageData.Keys.OrderBy(k => k));
    }
}
