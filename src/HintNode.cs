using UnityEngine;

/// <summary>
/// One quadrant cover of the hint grid. The quadrant is kept in base-picture pixels from the
/// bottom-left corner, the frame the DifPoints use.
/// </summary>
public class HintNode : MonoBehaviour
{
    private GameObject _hintGobj;
    private DifPoint _point;

    public GameObject HintGobj
    {
        get { return _hintGobj; }
        set { _hintGobj = value; }
    }

    public void HintPoint(int x, int y, int w, int h)
    {
        _point = new DifPoint(x, y, w, h);
    }

    public bool IsPointIn(int x, int y)
    {
        return _point.IsPointIn(x, y);
    }
}
