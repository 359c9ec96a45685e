using UnityEngine;

/// <summary>
/// One life on the game screen: child 1 shows while the life is left, child 0 once it is lost.
/// </summary>
public class LifeNode : MonoBehaviour
{
    private enum Child
    {
        OFF = 0,
        ON = 1
    }

    private int _volume;
    private bool _check;

    public int Volume
    {
        get { return _volume; }
        set { _volume = value; }
    }

    public bool Check
    {
        get { return _check; }
        set { _check = value; }
    }

    private void Start()
    {
        transform.GetChild((int)Child.OFF).gameObject.SetActive(!_check);
        transform.GetChild((int)Child.ON).gameObject.SetActive(_check);
    }
}
