/*
 * Fills a scroll content object with one StageListNode per stage of the category chosen by the
 * static Volume, and shows a cleared-count/total label. ViewStage reads World.StageList[Volume -
 * 1] as [first stage number, stage count], removes old nodes and instantiates new ones from the
 * StageListNode prefab. OnBackButton returns to the category panel and clears the nodes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BradeDex.Spotdiff
{
    public class StageSelect : MonoBehaviour
    {
        /// <summary>
        /// Static, so the chosen category survives scene loads and is shared by every StageSelect;
        /// it is 1-based.
        /// </summary>
        static int _volume = 1;
        public static int Volume
        {
            get { return _volume; }
            set { _volume = value; }
        }
        [SerializeField] GameObject _categorySelectGobj;
        [SerializeField] GameObject _contentGobj;
        [SerializeField] Text _stageCntText;

        public void OnBackButton()
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("NG");

            _categorySelectGobj.SetActive(true);
            gameObject.SetActive(false);

            for (int i = _contentGobj.transform.childCount - 1; i > -1; i--)
            {
                Object.Destroy(_contentGobj.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Start runs only the first time this object is enabled, so a later category change needs
        /// ViewStage called again.
        /// </summary>
        void Start()
        {
            _stageCntText.transform.GetComponent<Text>().text = World.CngDigitStr(World.ClearStageCnt, 3) + "/" + World.CngDigitStr(World.StageMax, 3);
            ViewStage();
        }

        void Update()
        {

        }

        public void ViewStage()
        {
            int volume = World.StageList[Volume - 1][0];
            int max = World.StageList[Volume - 1][1];

            for (int i = _contentGobj.transform.childCount - 1; i > -1; i--)
            {
                Object.Destroy(_contentGobj.transform.GetChild(i).gameObject);
            }
            GameObject nodePrefab = Resources.Load<GameObject>("Prefabs/StageListNode");

            // Creates max nodes numbered volume to volume + max - 1; for example, row [11, 10]
            // gives stages 11 through 20.
            for (int volumeStart = volume; volumeStart < volume + max; volumeStart++)
            {
                GameObject itemObject = Instantiate(nodePrefab, _contentGobj.transform);
                var node = itemObject.GetComponent<StageListNode>();
                node.Volume = volumeStart;
                node.StageListGobj = itemObject;
            }
            // Asks Unity to release loaded assets that nothing references any more, such as
            // thumbnails of nodes that were removed.
            Resources.UnloadUnusedAssets();

        }
    }
}
