/*
 * Shows one stage entry in the stage list. On Start it fills a thumbnail, a "Q" label, a
 * difficulty icon and a clear marker from the World.StageDatas row for its stage. On click it
 * starts the in-game scene for that stage. StageSelect creates these nodes from a prefab and sets
 * Volume right after Instantiate. That is in time, because Unity calls Start later, before the
 * node's first Update.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace BradeDex.Spotdiff
{
	public class StageListNode : MonoBehaviour
	{
        GameObject _stageListGobj;
        [SerializeField] GameObject _volumeGobj;
        [SerializeField] GameObject _thumbnailGobj;
        [SerializeField] GameObject _clearGobj;
        [SerializeField] Text _volumeText;
        [SerializeField] GameObject _iconImageGobj;
        /// <summary>
        /// Sibling indices of the two icon children under _iconImageGobj; the enum order must match
        /// the child order in the prefab.
        /// </summary>
        enum Child {
            NORMAL,
            HARD
        }

        /// <summary>
        /// 1-based stage number: Start reads row Volume - 1 of World.StageDatas, so 0 or a number
        /// past the table throws there.
        /// </summary>
        int _volume = 1;

		public int Volume
		{
			get { return _volume; }
			set { _volume = value; }
		}

        public GameObject StageListGobj
        {
            get { return _stageListGobj; }
            set { _stageListGobj = value; }
        }

		public void OnClick()
		{
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("OK");

			// The stage and the return scene are handed over through World's static fields,
			// because this node is gone once the Ingame scene replaces the current one.
			World.StageId = Volume;
			World.SceneName = "Scenes/Menu";
			SceneManager.LoadSceneAsync("Scenes/Ingame");
		}

		void Start ()
		{
            Sprite sprite = Resources.Load<Sprite>("Images/Question/" + World.StageDatas[Volume - 1][(int)Consts.FileChild.CORRECT_IMAGE]);
            // A missing image aborts setup and sends the player back to the menu scene; the return
            // skips all remaining UI work.
            if(null == sprite)
            {
                Debug.LogError(World.StageDatas[Volume - 1][(int)Consts.FileChild.CORRECT_IMAGE] + "ファイルがありません");
                World.SceneName = "Scenes/Menu";
                SceneManager.LoadSceneAsync("Scenes/Menu");
                return;
            }
            _thumbnailGobj.transform.GetChild(0).GetComponent<Image>().sprite = sprite;
            _volumeText.text = "Q" + World.CngDigitStr(Volume, 2);
            // Difficulty column "1" shows the hard icon with white text; any other value,
            // including an empty cell, shows the normal icon with brown text. Channels are divided
            // by 255f because Unity's Color takes 0 to 1, so 66 becomes about 0.26.
            if (World.StageDatas[Volume - 1][(int)Consts.FileChild.DIFFICULTY] == "1")
            {
                // 改装版
                _iconImageGobj.transform.GetChild((int)Child.NORMAL).gameObject.SetActive(false);
                _iconImageGobj.transform.GetChild((int)Child.HARD).gameObject.SetActive(true);
                _volumeText.color = new Color(255 / 255f, 255 / 255f, 255 / 255f);
            }
            else
            {
                // 普通
                _iconImageGobj.transform.GetChild((int)Child.NORMAL).gameObject.SetActive(true);
                _iconImageGobj.transform.GetChild((int)Child.HARD).gameObject.SetActive(false);
                _volumeText.color = new Color(66 / 255f, 33 / 255f, 11 / 255f);
            }

            // The clear marker follows World.LoadStageId for this stage number, and is explicitly
            // turned off otherwise so the prefab's state does not leak through.
            if (World.LoadStageId(Volume))
            {
                _clearGobj.SetActive(true);
            }
            else
            {
                _clearGobj.SetActive(false);
            }
        }

        void Update ()
		{
	
		}
	}
}
