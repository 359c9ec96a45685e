/*
 * Prompt panel. Its puzzle button activates the Puzzle object, has it rebuild its pieces and hides
 * the prompt; its close button only hides the prompt.
 */
using UnityEngine;

public class PuzzkeGet : MonoBehaviour
{
    [SerializeField] GameObject _puzzleGobj;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnPuzzleButton() {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("OK");

        // The puzzle object is activated first so the pieces instantiated under it get their Start
        // call and position themselves.
        _puzzleGobj.SetActive(true);
        var puzzle = _puzzleGobj.GetComponent<Puzzle>();
        puzzle.ShowPuzzlePiece();

        gameObject.SetActive(false);
    }

    public void OnCloseButton() {
        SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("NG");
        gameObject.SetActive(false);
    }
    
    public void OnDummy() {

    }
}
