/*
 * Sets up the category screen. Start shows the cleared count against the total stage count and
 * removes the first placeholder child from the scroll view's content. It then instantiates one
 * CategoryListNode prefab per World.StageList entry and gives each node its 1-based volume and the
 * two screen objects it switches between. The back button plays the NG sound and returns to the
 * title object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BradeDex.Spotdiff {
    public class CategorySelect : MonoBehaviour {
        /// <summary>
        /// These indices must match the order of this object's children in the hierarchy, because
        /// Start finds the scroll view through them.
        /// </summary>
        private enum Child
        {
            BG_IMAGE = 0,
            SCROLL_VIEW
        }
        private enum ScrollViewChild
        {
            VIEWPORT = 0,
            SCROLLBAR_VERTICAL
        }
        [SerializeField]
        private GameObject _titleGobj;
        [SerializeField]
        private GameObject _stageSelectGobj;
        [SerializeField]
        private Text _stageCntText;

        public void OnBackButton() {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("NG", 0.0f);
            _titleGobj.SetActive(true);
            gameObject.SetActive(false);
        }

        private void Start() {
            Transform wkText = _stageCntText.transform;
            wkText.GetComponent<Text>().text = World.CngDigitStr(World.ClearStageCnt, 3) + "/" + World.CngDigitStr(World.StageMax, 3);
            // Walks from the scroll view to the viewport and then to its first child, which is the
            // container that holds the list nodes.
            Transform content = transform.GetChild((int)Child.SCROLL_VIEW).GetChild((int)ScrollViewChild.VIEWPORT).GetChild(0);
            // Destroy takes effect at the end of the frame, so the new nodes are appended after
            // the placeholder while it still exists.
            Destroy(content.GetChild(0).gameObject);
            GameObject categoryList = Resources.Load<GameObject>("Prefabs/CategoryListNode");
            // The loop counts from 1 so that i equals the 1-based Volume that CategoryListNode
            // expects.
            for (int i = 1; i <= World.StageList.Count; i++) {
                GameObject categoryListNodeGobj = Instantiate<GameObject>(categoryList, content);
                CategoryListNode categoryListNodeScript = categoryListNodeGobj.GetComponent<CategoryListNode>();
                categoryListNodeScript.Volume = i;
                categoryListNodeScript.CategorySelectGobj = gameObject;
                categoryListNodeScript.StageSelectGobj = _stageSelectGobj;
            }
        }

        private void Update() {

        }
    }
}
