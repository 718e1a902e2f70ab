/*
 * Slides a text popup toward the screen's top-right over 3 seconds, fades it in 2.5, and destroys
 * it after 4.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class AddToScoreScript : MonoBehaviour
{
    RectTransform rect;

    void Awake()
    {
        Destroy(gameObject, 4f);

        rect = gameObject.GetComponent<RectTransform>();

        Vector2 targetPos = new Vector2(Screen.width * 0.88f, Screen.height * 0.95f);

        transform.DOMove(targetPos, 3f);
        GetComponent<Text>().DOFade(0, 2.5f);
    }
}
