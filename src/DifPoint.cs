/*
 * A rectangular hit area for one difference. Each side is widened to at least MIN_DIAMETER around
 * its centre, and a flag records whether the difference has been found.
 */
using UnityEngine;
using UnityEngine.UI;

public class DifPoint {
    private int _x;
    private int _y;
    private int _w;
    private int _h;
    private bool _checked;

    public DifPoint(int x, int y, int w, int h) {
        _x = x;
        _y = y;
        _w = w;
        _h = h;
        // Widening moves the origin back by half the growth to keep the area centred; with a
        // MIN_DIAMETER of 40, w 20 moves x left by 10. Odd growth is truncated, which puts the
        // extra pixel on the right.
        if (_w < Consts.MIN_DIAMETER) { 
            _x = _x - (Consts.MIN_DIAMETER - _w) / 2;
            _w = Consts.MIN_DIAMETER;
        }
        if (_h < Consts.MIN_DIAMETER) { 
            _y = _y - (Consts.MIN_DIAMETER - _h) / 2;
            _h = Consts.MIN_DIAMETER;
        }
    }
    public int X { get { return _x; } }
    public int Y { get { return _y; } }
    public int W { get { return _w; } }
    public int H { get { return _h; } }
    public bool Ischecked { get { return _checked; } set { _checked = value; } }
    /// <summary>
    /// Left and top edges are inclusive; right and bottom edges are exclusive.
    /// </summary>
    public bool IsPointIn(float x, float y) {
        return _x <= x && x < _x + _w && _y <= y && y < _y + _h;
    }
}
