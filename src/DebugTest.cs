/*
 * Debug buttons that edit saved progress. They wipe it, mark stages cleared in bulk or at random,
 * and then persist the result with SaveSys.Save.
 */
using Syvano.Translight;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DebugTest : MonoBehaviour {
    void Start() {
    }
    void Update() {
    }
    public void OnDeleteAll() {
        World.OnDeleteAll();
    }
    public void OnClearStage() {
        // Wipes progress first, then marks stages 2 through PUZZLE_MAX cleared, which leaves stage
        // 1 uncleared.
        World.OnDeleteAll();
        for (int id = 2; id <= Consts.PUZZLE_MAX; id++) {
            World.ClearedStageId(id);
        }
        SaveSys.Save();
    }
    public void OnRandomClearStage() {
        // The int Random.Range excludes its upper bound, so this makes 1 to 20 picks over ids 1 to
        // PUZZLE_MAX; a repeated id clears fewer distinct stages.
        int ClearCnt = Random.Range(1, 21);
        for (int i = 1; i <= ClearCnt; i++) {
            World.ClearedStageId(Random.Range(1, Consts.PUZZLE_MAX + 1));
        }
        SaveSys.Save();
    }
    public void OnAdClearStage() {
        // Marks every id from StageMax+1 up to 119 as cleared.
        for (int id = (World.StageMax + 1); id <= 119; id++) {
            World.ClearedStageId(id);
        }
        SaveSys.Save();
    }
}
