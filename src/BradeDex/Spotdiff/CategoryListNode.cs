/*
 * One entry in the category list. Start labels the entry with the question numbers in its volume
 * and shows the clear marker only when every stage in that range is saved as cleared.
 * CategorySelect sets Volume, CategorySelectGobj and StageSelectGobj right after Instantiate, so
 * they are set before Start runs. OnClick passes the volume to StageSelect through a static
 * property, activates the stage list, asks it to ViewStage and hides the category screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace BradeDex.Spotdiff {
    public class CategoryListNode : MonoBehaviour {
        private GameObject _categorySelectGobj; public GameObject CategorySelectGobj { get { return _categorySelectGobj; } set { _categorySelectGobj = value;} }
        private GameObject _stageSelectGobj; public GameObject StageSelectGobj { get { return _stageSelectGobj; } set { _stageSelectGobj = value;} }
        /// <summary>
        /// Volume is 1-based: Start subtracts one to index World.StageList, so the default of 1
        /// reads the first entry.
        /// </summary>
        private int _volume = 1; public int Volume { get { return _volume; } set { _volume = value;} }
        [SerializeField]
        private GameObject _clearGobj;
        [SerializeField]
        private Text _stageText;

        public void OnClick() {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("OK", 0.0f);
            // This is set before ViewStage so that the stage list builds from this volume.
            StageSelect.Volume = Volume;
            _stageSelectGobj.SetActive(true);
            StageSelect stageSelectScript = _stageSelectGobj.GetComponent<StageSelect>();
            stageSelectScript.ViewStage();
            _categorySelectGobj.SetActive(false);
        }

        private void Start() {
            // Each StageList entry holds the first stage number at index 0 and a stage count at
            // index 1. For example, {11, 10} labels the node Q11～Q20 and checks stages 11 through
            // 20 inclusive.
            int startNo = World.StageList[Volume-1][0];
            int Cnt = World.StageList[Volume-1][1];
            Transform wkText = _stageText.transform;
            wkText.GetComponent<Text>().text = "Q" + World.CngDigitStr(startNo, 2)
                                      + "～Q" + World.CngDigitStr(startNo + Cnt - 1, 2);
            int clearCnt = 0;
            for (int i = startNo; i <= startNo + Cnt - 1; i++) {
                if (World.LoadStageId(i)) clearCnt++;
            }
            // A count of 0 also shows the marker, because zero cleared equals zero stages.
            if (clearCnt == Cnt) {
                _clearGobj.SetActive(true);
            } else {
                _clearGobj.SetActive(false);
            }
        }

        private void Update() {

        }
    }
}
