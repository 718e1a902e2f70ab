/*
 * Holds inspector references for the end-screen dialog and calls ResizeDialog from Awake; that
 * method has an empty body, so nothing changes at run time.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndScreenResizer : MonoBehaviour {

	public GameObject Panel;
	public GameObject InterfaceGO;
	public GameObject Stars;
	public GameObject Score;
	public GameObject ScoreMessage;
	public GameObject Leaderboard;
	public GameObject ButtonReplay;
	public GameObject ButtonNext;
    public GameObject ButtonMenu;

	void Awake () {
		ResizeDialog ();
	}

	void ResizeDialog () {
	}

}
