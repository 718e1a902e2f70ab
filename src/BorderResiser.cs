/*
 * Fills the vertical gap between this panel and its parent with border rects, then can shrink
 * those borders frame by frame and deactivate the parent. Start defers the measurement by one
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BorderResiser : MonoBehaviour
{
    public GameObject[] borders;
    private float size;
    private bool check = true;
    void Start()
    {

        StartCoroutine(WaitForNextStart());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    IEnumerator WaitForNextStart()
    {
        yield return null;
        // Half the height gap, e.g. parent 500 and panel 300 give 100 per border.
        size = (transform.parent.GetComponent<RectTransform>().sizeDelta.y - GetComponent<RectTransform>().sizeDelta.y) / 2;
        foreach (GameObject border in borders){
            border.GetComponent<RectTransform>().sizeDelta = new Vector2(0, size);
        }
    }
    IEnumerator ClosePanel(){
        check = false;
        while (size > 0){

            // Shrinks by 100 units per second regardless of frame rate.
            size -= Time.deltaTime * 100;
            foreach (GameObject border in borders){
                border.GetComponent<RectTransform>().sizeDelta = new Vector2(0, size);
            }
            yield return null;
        }
        // Runs once size reaches zero or below.
        this.gameObject.transform.parent.gameObject.SetActive(false);
    }
}
