using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

//this script is used to create an fadeIn/fadeOut-animation of the complete panel and all its children
//hide and open panel can be triggered from script (bool=true)
public class PanelFadeAnimationScript : MonoBehaviour {

    public bool hidePanel;  // it its true, the panel will be faded out
    public bool openPanel;  // it its true, the panel will be faded in
    public bool resetPanel; // its used to reset the alpha values before openPanel, (because we still close/open the panel objects via Active set true/false)
    public bool applyScaling = true; // only the parent panel will be scaled

    // we need a list of all starting alpha values to reset then (reset is needed to open tha panel again)
    private List<float> imagesAlphaValue = new List<float>();
    private List<float> textAlphaValue = new List<float>();

    void Awake(){
        // start scale of panel is 30%, it grows to full size when openPanel is set
        // if its a child of another faded panel then no scaling needed

        // Counts this script too, so a count above 1 means a faded ancestor already handles the
        // scaling.
        if( this.gameObject.GetComponentsInParent<PanelFadeAnimationScript>().Length > 1)
        {
            this.applyScaling = false;
        }

        if (this.applyScaling)
        {
            this.gameObject.GetComponentsInChildren<RectTransform>(true)[1].localScale = new Vector3(0.3f,0.3f,0.3f);
        }
        this.SetAlphaStartValue();
    }

    void Update(){
        if (resetPanel) {
            this.ReturnToStartValue ();
        }
        // If both flags are set in one frame, the open coroutine stops the hide coroutine begun
        // just before it.
        if (hidePanel) {
            this.StopAllCoroutines ();
            StartCoroutine (this.HideCoroutine ());
        }
        if (openPanel) {
            this.StopAllCoroutines ();
            StartCoroutine (this.OpenCoroutine ());
        }

    }

    // at start we save all original alpha values - to set them back in every animation run
    private void SetAlphaStartValue() {
        // Including inactive children keeps the index order the same as in ReturnToStartValue,
        // which looks the alpha values up by index.
        Image[] allImageElements = this.gameObject.transform.GetComponentsInChildren<Image>(true);
        Text[] allTextElements = this.gameObject.transform.GetComponentsInChildren<Text>(true);

        for (var i = 0; i <  allImageElements.Length; i++) {
            this.imagesAlphaValue.Add(allImageElements[i].color.a);
        }

        for (var i = 0; i <  allTextElements.Length; i++) {
            this.textAlphaValue.Add(allTextElements[i].color.a);
        }
    }

    private void ReturnToStartValue()
    {
        resetPanel = false;

        Image[] allImageElements = this.gameObject.transform.GetComponentsInChildren<Image>(true);
        Text[] allTextElements = this.gameObject.transform.GetComponentsInChildren<Text>(true);

        // Assumes the child list has not changed since Awake; added children would go past the end
        // of the saved list.
        for (var i = 0; i <  allImageElements.Length; i++) {
            Image curImage = allImageElements[i];
            curImage.color = new Color(curImage.color.r, curImage.color.g, curImage.color.b, (this.imagesAlphaValue[i]));
        }

        for (var i = 0; i <  allTextElements.Length; i++) {
            Text curText = allTextElements[i];
            curText.color = new Color(curText.color.r, curText.color.g, curText.color.b, (this.textAlphaValue[i]));
        }
    }

    private IEnumerator OpenCoroutine()
    {
        // The panel is scaled from 0.3 to 1 in steps of 0.05, about 15 frames, so the speed
        // depends on the frame rate; a panel inside a faded panel is not scaled.
        yield return new WaitForEndOfFrame();
        this.openPanel = false;
        if (!this.applyScaling)
        {
            yield break;
        }

        RectTransform panelRectTransform = this.gameObject.GetComponentsInChildren<RectTransform>(true)[1];
        Debug.Log(panelRectTransform.name);
        float scale = 0.3f;
        float targetScale = 1f;

        while (scale <= 1f){
            panelRectTransform.localScale = new Vector3(scale, scale, scale);
            scale += 0.05f;
            yield return new WaitForEndOfFrame();
        }
        panelRectTransform.localScale = new Vector3(targetScale, targetScale, targetScale);

    }

    private IEnumerator HideCoroutine()
    {
        hidePanel = false;

        Image[] allImageElements = this.gameObject.transform.GetComponentsInChildren<Image>(true);
        Text[] allTextElements = this.gameObject.transform.GetComponentsInChildren<Text>(true);
        float alpha = 0.0f;

        // The amount subtracted grows every frame, so the fade speeds up; texts lose three times
        // as much per step and vanish first.
        while (alpha <= 1f){
            foreach (Image image in allImageElements) {
                image.color = new Color(image.color.r, image.color.g, image.color.b, (image.color.a - alpha));
            }

            foreach (Text text in allTextElements) {
                text.color = new Color(text.color.r, text.color.g, text.color.b, (text.color.a - (alpha * 3)));
            }

            alpha += 0.01f;
            yield return new WaitForEndOfFrame ();
        }


        // Forces every element fully transparent in case a value stopped above zero.
        foreach (Image image in allImageElements){
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
        }

        foreach (Text text in allTextElements){
            text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
        }

        // Shrinks the panel back to 30% so the next open grows from the same size.
        if (this.applyScaling)
        {
            this.gameObject.GetComponentsInChildren<RectTransform>(true)[1].localScale = new Vector3(0.3f, 0.3f, 0.3f);
        }
    }

}
