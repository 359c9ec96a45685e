/*
 * One puzzle piece. It places itself where Puzzle computed, shifts its full-picture child back so
 * the picture lines up, and stays visible only for a cleared stage. A piece first seen cleared
 * plays a grow-in animation, and World records it so later views show it without animation.
 */
using Syvano.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PuzzlePieceNode : MonoBehaviour
{
    int _volume;
    float _posX;
    float _posY;
    bool _clear;

    public int Volume
    {
        get { return _volume; }
        set { _volume = value; }
    }
    public float PosX
    {
        get { return _posX; }
        set { _posX = value; }
    }
    public float PosY
    {
        get { return _posY; }
        set { _posY = value; }
    }
    public bool Clear
    {
        get { return _clear; }
        set { _clear = value; }
    }

    void Start()
    {
        // Start runs after Puzzle has set PosX, PosY, Volume and Clear, since Unity calls it later
        // than Instantiate.
        GetComponent<RectTransform>().localPosition = new Vector3(this.PosX, this.PosY, 0);

        GameObject cPuzzlePieceNode = transform.GetChild(0).gameObject;
        // The counter-offset puts the child at the panel origin, so each piece shows its own part
        // of the picture.
        cPuzzlePieceNode.GetComponent<RectTransform>().localPosition = new Vector3(-this.PosX, -this.PosY, 0);
        
        // Pieces start hidden and only cleared ones are turned back on; Start carries on after
        // SetActive(false) within this call.
        gameObject.SetActive(false);

        if (Clear)
        {
            gameObject.SetActive(true);
            // World.LoadPuzzleId and CheckedPuzzleId, keyed by the stage number, make the
            // animation run only once per piece.
            if(!World.LoadPuzzleId(_volume))
            {
                StartCoroutine(buildPiece());
                World.CheckedPuzzleId(_volume);
            }
        }
    }

    void Update()
    {

    }

    public IEnumerator buildPiece()
    {
        Image backImage = transform.GetChild(0).GetComponent<Image>();
        Color color = backImage.color;
        color.a = 0;
        backImage.color = color;
        RectTransform rectTransform = this.GetComponent<RectTransform>();
        rectTransform.localScale = new Vector3(2, 2, 2);
        for (float f = 0; f <= 1; f += 0.1f)
        {
            color.a = f;
            backImage.color = color;
            float powF = (float)System.Math.Pow(f, 2);
            // Scale eases from 2 toward 1 as 2 - f squared: f = 0.5 gives 1.75 while alpha is 0.5.
            // The loop takes about eleven frames, one per 0.1 step.
            rectTransform.localScale = new Vector3(2 - powF, 2 - powF, 0);
            yield return null;
        }
        // Snaps to exactly 1x and full alpha, since float stepping may end the loop just short.
        rectTransform.localScale = new Vector3(1, 1, 0);
        color.a = 1;
        backImage.color = color;
    }
}
