using UnityEngine;

/// <summary>
/// The menu's title panel. Coming back from a stage (World.ToStageSelectFlag) opens the stage list
/// of the group shown last in its place.
/// </summary>
public class Title : MonoBehaviour
{
    [SerializeField]
    private GameObject _categorySelectGobj;
    [SerializeField]
    private GameObject _stageSelectGobj;

    private void Start()
    {
        // StageSelect.Start shows the group kept in StageSelect.Volume.
        if (World.ToStageSelectFlag)
        {
            World.ToStageSelectFlag = false;
            _stageSelectGobj.SetActive(true);
            gameObject.SetActive(false);
        }
    }

    public void OnStartButton()
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("OK");
        _categorySelectGobj.SetActive(true);
        gameObject.SetActive(false);
    }
}
