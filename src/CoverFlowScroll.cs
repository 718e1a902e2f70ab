/*
 * Runs a horizontal cover-flow carousel of buttons. Start lines the buttons up in a row and
 * scrolls the panel to the start button. Each Update turns and shrinks every button by its
 * distance from the center marker, brings the nearest to the front and, when not dragging, slides
 * the panel toward the selected button. GoToButton selects a button directly and stops
 * nearest-button tracking until the next StartDrag.
 */
using UnityEngine;

public class CoverFlowScroll : MonoBehaviour {

	public RectTransform scrollPanel;
	public GameObject[] buttonsArray;
	public RectTransform center;

	public int distanceBetweenButtons;
	public int spacingBetweenButtons;
	public int startButtonIndex;
	private float[] distance;
	private bool  dragging = false;
	public int minDistanceButtonIndex;
	private bool targetNearestButton = true;
	public float maxAngle = 89f;
	public float angleChangeSpeed = 10f;
	public float minScale = 0.4f;
	public float scaleChangeSpeed = 10f;
	public float lerpSpeed = 100f;

	void Start () {
		distance = new float[buttonsArray.Length];

		for (int i = 0; i < buttonsArray.Length; i++)
		{
			// Each iteration overwrites the spacing with that button's width, so layout assumes
			// equal widths. The start offset uses the last width and the spacing.
			distanceBetweenButtons = (int)buttonsArray[i].GetComponent<RectTransform>().sizeDelta.x;
			buttonsArray[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0 + (distanceBetweenButtons + spacingBetweenButtons) * i, 0);
		}

		// With width 200 and spacing 20, buttons sit at x 0, 220, 440, and start index 2 puts the
		// panel at -440.
		scrollPanel.anchoredPosition = new Vector2(startButtonIndex  * -(distanceBetweenButtons + spacingBetweenButtons), 0);
	}


	void Update () {
		float minDistance = float.MaxValue;

		for (int i = 0; i < buttonsArray.Length; i++)
		{
            distance[i] = center.transform.position.x - buttonsArray [i].transform.position.x;

            if (Mathf.Abs (distance [i]) < minDistance) {
                minDistance = Mathf.Abs (distance [i]);
            }

            // A button 50 units from center with speed 10 turns 75 degrees (50 x 0.15 x 10, capped
            // at maxAngle) away from its side and scales to 1 - 0.5 = 0.5, floored at minScale.
            buttonsArray [i].GetComponent<RectTransform>().localEulerAngles = new Vector3(0, -1 * Mathf.Sign(distance[i]) * Mathf.Sign(maxAngle) * Mathf.Min(Mathf.Abs(maxAngle), Mathf.Abs(distance[i]) * 0.15f * angleChangeSpeed), 0);

            float scale = 1 - Mathf.Abs(distance[i]) * 0.001f * scaleChangeSpeed;
            scale = Mathf.Max(minScale, scale);
            buttonsArray[i].GetComponent<RectTransform>().localScale = new Vector3(scale, scale, scale);
        }

		if (targetNearestButton)
		{
		    // On a tie, each tied button moves to the front in turn and the last one is selected.
		    for (int i = 0; i < buttonsArray.Length; i++) 
                if (minDistance == Mathf.Abs(distance[i]))
                {
                    buttonsArray[i].transform.SetAsLastSibling();
                    minDistanceButtonIndex = i;
                }

		}

		if (!dragging) {
			LerpToButton (-(int)buttonsArray [minDistanceButtonIndex].GetComponent<RectTransform> ().anchoredPosition.x);
        }
    }

    void LerpToButton(int position) {
        // Mathf.Lerp clamps its fraction to 1, so at lerpSpeed 100 the panel jumps in one frame
        // whenever a frame lasts 0.01 s or more. After StartDrag sets 5 it glides, and within 5
        // units it snaps.
        float newX = Mathf.Lerp(scrollPanel.anchoredPosition.x, position, Time.deltaTime * lerpSpeed);

        if (Mathf.Abs(position - newX) < 5) newX = position;

        Vector2 newPosition = new Vector2(newX, scrollPanel.anchoredPosition.y);
        scrollPanel.anchoredPosition = newPosition;
    }

    public void StartDrag() {
        lerpSpeed = 5f;
        dragging = true;
        targetNearestButton = true;
    }

    public void EndDrug() {
        dragging = false;
    }

    public void GoToButton(int buttonIndex) {
        targetNearestButton = false;
        minDistanceButtonIndex = buttonIndex;

        // Raising buttons 0 through buttonIndex in order leaves the chosen one on top.
        for (int i = 0; i < buttonIndex + 1; i++)
            buttonsArray[i].transform.SetAsLastSibling();
    }
}
