/*
 * Keeps an enter flag that ElmenentEnter sets and ElmenentExit clears; the static Instance is
 * assigned only once Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyElController : MonoBehaviour {
    public static KeyElController Instance;
    public bool enter;
    public string waitID;

    // Use this for initialization
    void Start () {
        Instance = this;
    }

    void Update () {

    }
    public void ElmenentEnter()
    {
        this.enter = true;
    }
    public void ElmenentExit()
    {
        this.enter = false;
    }
}
