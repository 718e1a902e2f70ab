using UnityEngine;
using UnityEngine.UI;

// This script is used for ScrollView, for 2sideFind levels,
// Also it adds automatic scrolling
public class ScrollToFinger : MonoBehaviour {

    public ScrollRect levelLeft;
    public ScrollRect levelRight;

    // This function is part of mouse dragging block.
    // it reffers to GameLogicDifference.moving
    public void ScrollFingerLeft()
    {
		//if dragging fingerpose on levelleft
		// or dragging but finding pose must be found on levelright.
		if (levelLeft.gameObject.GetComponent<MouseOverControl> ().dragging ||
			(GameLogicDifference.Instance && GameLogicDifference.Instance.moving)) {

			// Copies the left position to the right while the user drags the left side or
			// automatic moving runs, so the two views stay aligned.
			levelRight.normalizedPosition = levelLeft.normalizedPosition;
		}
    }

	public void ScrollFingerRight () {
		if (levelRight.gameObject.GetComponent<MouseOverControl> ().dragging) {
			// The mirror sync only runs during a user drag, so automatic moving cannot bounce back
			// to the left view.
			levelLeft.normalizedPosition = levelRight.normalizedPosition;
		}
	}
}
