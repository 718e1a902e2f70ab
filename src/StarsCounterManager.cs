/*
 * Shows the star count on three scrolling digit strips, one per decimal place, capped at 999.
 * Start reads the saved count and AddNewStars adds one; both place the strips through SetDigitTo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StarsCounterManager : MonoBehaviour {

	public GameObject firstDigit;
	public GameObject secondDigit;
	public GameObject thirdDigit;
	public int starsCount;
	// Use this for initialization
	void Start () {
        starsCount = PlayerPrefs.GetInt("startStarsCount");

        string startStarsCount = starsCount.ToString();
		if (starsCount <= 999) {
			// The count's decimal string is read from the right, and missing places show 0, so 7
			// shows as 0, 0, 7.
			StartCoroutine (SetDigitTo (thirdDigit, int.Parse (startStarsCount [startStarsCount.Length - 1].ToString ())));
			if (startStarsCount.Length >= 2) {
				StartCoroutine (SetDigitTo (secondDigit, int.Parse (startStarsCount [startStarsCount.Length - 2].ToString ())));
			} else {
				StartCoroutine (SetDigitTo (secondDigit, 0));
			}
			if (startStarsCount.Length >= 3) {
				StartCoroutine (SetDigitTo (firstDigit, int.Parse (startStarsCount [startStarsCount.Length - 3].ToString ())));
			} else {
				StartCoroutine (SetDigitTo (firstDigit, 0));
			}
		} else {
			StartCoroutine (SetDigitTo (thirdDigit, 9));
			StartCoroutine (SetDigitTo (secondDigit, 9));
			StartCoroutine (SetDigitTo (firstDigit, 9));
		}
	}

	public void AddNewStars() {
		starsCount++;
		string digits = starsCount.ToString();
		if (starsCount <= 999) {
			StartCoroutine (SetDigitTo (thirdDigit, int.Parse (digits [digits.Length - 1].ToString ())));
			// Only places the new count has are set; counting up never shortens the string, so the
			// strips set earlier stay valid.
			if (digits.Length >= 2) {
				StartCoroutine (SetDigitTo (secondDigit, int.Parse (digits [digits.Length - 2].ToString ())));
			} 
			if (digits.Length >= 3) {
				StartCoroutine (SetDigitTo (firstDigit, int.Parse (digits [digits.Length - 3].ToString ())));
			}
		} else {
			StartCoroutine (SetDigitTo (thirdDigit, 9));
			StartCoroutine (SetDigitTo (secondDigit, 9));
			StartCoroutine (SetDigitTo (firstDigit, 9));
		}
        // The stored start value comes from the starsCount key, not from the incremented field.
        PlayerPrefs.SetInt("startStarsCount", PlayerPrefs.GetInt("starsCount"));
    }

	IEnumerator SetDigitTo(GameObject digit, int number) {
		var digitTransform = digit.GetComponent<RectTransform> ();
		var height = digitTransform.sizeDelta.y;
		// Each strip holds 13 equal slots and digit n sits at (1.5 + n) slots: for height 130,
		// digit 4 gives 10 + 5 + 40 = 55.
		digitTransform.anchoredPosition = new Vector2 (digitTransform.anchoredPosition.x, (height / 13) + (height / 26) + ((height / 13) * number));
		yield return null;
	}
		
	IEnumerator MoveDigitTo(GameObject digit, int number) {
		yield return new WaitForSeconds (0.3f);
		var digitTransform = digit.GetComponent<RectTransform> ();
		var height = digitTransform.sizeDelta.y;
		// The step count is the distance above the target divided by 13; the strip then moves up
		// 13 units every half second, and one already at or below the target stays.
		var step = (digitTransform.anchoredPosition.y - ((height / 13 + height / 26 + ((height / 13) * number)))) / 13;
		Debug.Log ("step = " + step);
		for (int i = 0; i < step; i++) {
			Debug.Log ("Start MoveDigitTo for number " + number);
			digitTransform.anchoredPosition = new Vector2 (digitTransform.anchoredPosition.x, digitTransform.anchoredPosition.y + 13);
			yield return new WaitForSeconds (0.5f);
		}
	}
}
