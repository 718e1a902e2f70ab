/*
 * Animates one UI image, text or image-with-text through keypoints that change alpha, scale,
 * rotation and position, and reports to the LoadSceneAnimationController on its parent when the
 * list runs out. StartAnimationCoroutine restarts from currentKeypointIndex, and each keypoint
 * coroutine ends by calling it again, so the chain moves forward one keypoint at a time.
 * NextKeypoint, called by the parent on a tap, queues an advance in tryToIncreaseIndex that the
 * running keypoint consumes. Initialize must run first, because the steps read the components it
 * caches.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using hdoplatform.domain;

public class LoadscreenImageAndTextManager : MonoBehaviour
{
    public List<Keypoint> keypointsList = new List<Keypoint>();

    private Image thisImage;
    private Text thisText;
    private RectTransform thisRect;
    public GameObject textGO;

    public bool isImage;
    public bool isText;
    public bool isImageWithText;

    private int currentKeypointIndex = 0;
    /// <summary>
    /// Counts advances requested but not yet consumed; several taps can queue several advances.
    /// </summary>
    private int tryToIncreaseIndex = 0;
    public bool isEnded = false;
    /// <summary>
    /// Set by a tap, after which a non-fixed keypoint waits out its time without animating.
    /// </summary>
    public bool skipTillNextTimeWait = false;
    private bool ignoreFirstTap = false;

    private Color thisTextcolor;

    /// <summary>
    /// startPosition is the base for absolute targets. fromPosition holds the previous negated
    /// target and must start as the negation of the rect's anchoredPosition for the steps to line
    /// up.
    /// </summary>
    public Vector3 startPosition;
    public Vector3 fromPosition;

    public void Initialize()
    {
        if (isImage)
        {
            thisImage = GetComponent<Image>();
        }
        if (isText)
        {
            thisText = GetComponent<Text>();
            thisTextcolor = thisText.color;
        }
        // Image-with-text uses the Image on this object and the Text on textGO.
        if (isImageWithText)
        {
            thisImage = GetComponent<Image>();
            thisText = textGO.GetComponent<Text>();
            thisTextcolor = thisText.color;
        }
        thisRect = GetComponent<RectTransform>();
    }

    public void StartAnimationCoroutine()
    {
        // Because this stops first, a keypoint coroutine that calls it ends its own run at its
        // next yield.
        StopAllCoroutines();
        if (currentKeypointIndex < keypointsList.Count)
        {
            StartCoroutine(MoveToNextKeypoint(keypointsList[currentKeypointIndex]));
        }
        else
        {
            isEnded = true;
            // The direct parent must hold the LoadSceneAnimationController.
            gameObject.GetComponent<RectTransform>().parent.GetComponent<LoadSceneAnimationController>().CheckForEndOfAllAnimations();
        }

    }

    public void NextKeypoint()
    {
        tryToIncreaseIndex++;
        skipTillNextTimeWait = true;
    }

    private IEnumerator MoveToNextKeypoint(Keypoint currentKeypoint)
    {
        // A deltaTime of 0 holds the element until an advance is queued, then moves on to the next
        // keypoint.
        if(currentKeypoint.deltaTime == 0)
        {
            while(true)
            {
                if(tryToIncreaseIndex > 0)
                {
                    currentKeypointIndex++;
                    skipTillNextTimeWait = false;
                    tryToIncreaseIndex--;
                    StartAnimationCoroutine();
                }
                yield return null;
            }
        }
        else
        {
            // Thirty steps per second of deltaTime, rounded up: 0.5 gives 15 steps and 0.01 gives
            // 1.
            int countSteps = Mathf.CeilToInt(currentKeypoint.deltaTime * 30);

            float currentAlpha = 0f;
            float currentScale = 0f;

            float alphaStep = 0f;
            float scaleStep = 0f;
            float rotateStep = 0f;

            if (isImage || isImageWithText)
            {
                currentAlpha = thisImage.color.a;
            }
            if (isText)
            {
                currentAlpha = thisText.color.a;
            }
            currentScale = thisRect.localScale.x;


            // A value of -1 for alpha or scale keeps the current value, so its step stays 0.
            if (currentKeypoint.alpha != -1f)
            {
                alphaStep = (currentKeypoint.alpha - currentAlpha) / countSteps;
            }
            else
            {
                alphaStep = 0f;
            }
            if (currentKeypoint.scale != -1f)
            {
                scaleStep = (currentKeypoint.scale - currentScale) / countSteps;
            }
            else
            {
                scaleStep = 0f;
            }
            rotateStep = currentKeypoint.rotate / countSteps;

            Vector3 toPosition = new Vector3();
            Vector2 moveStep = new Vector2();

            bool doMove = false;

            // A -1 on one axis falls back to startPosition on that axis, while (-1,-1,-1) means no
            // move at all.
            if (currentKeypoint.pos != new Vector3(-1, -1, -1))
            {
                currentKeypoint.pos = new Vector3(
                    (currentKeypoint.pos.x == -1f ? startPosition.x : currentKeypoint.pos.x),
                    (currentKeypoint.pos.y == -1f ? startPosition.y : currentKeypoint.pos.y),
                0f);
                doMove = true;
                // Positions are kept negated: the rect moves by subtracting moveStep, and the
                // final snap uses -toPosition. isDeltaDistanceX/Y measure from the previous
                // keypoint instead of the start.
                toPosition = new Vector3(
                    (currentKeypoint.isDeltaDistanceX == 1 ? fromPosition.x : startPosition.x) - currentKeypoint.pos.x,
                    (currentKeypoint.isDeltaDistanceY == 1 ? fromPosition.y : startPosition.y) - currentKeypoint.pos.y,
                0f);
                // Example: with startPosition and fromPosition at 0, pos.x 100 and 15 steps,
                // toPosition.x is -100 and moveStep.x is -100/15. Subtracting that each frame
                // moves the rect right to 100.
                moveStep = new Vector2((toPosition.x - fromPosition.x) / countSteps, (toPosition.y - fromPosition.y) / countSteps);
                fromPosition = toPosition;
            }

            if (!skipTillNextTimeWait)
            {
                for (int i = 0; i < countSteps; i++)
                {
                    // A queued tap cuts a non-fixed keypoint short and starts the next keypoint;
                    // this run then stops at the following yield.
                    if (tryToIncreaseIndex > 0 && !currentKeypoint.isFixed)
                    {
                        tryToIncreaseIndex--;
                        currentKeypointIndex++;
                        StartAnimationCoroutine();
                    }

                    // Alpha, scale and rotation are interpolated only for fixed keypoints;
                    // non-fixed ones only move.
                    if (currentKeypoint.isFixed)
                    {
                        float currentIterationScale = currentScale + scaleStep * (i + 1);

                        if (isImage || isImageWithText)
                        {
                            // The image colour is forced to white with the interpolated alpha.
                            thisImage.color = new Color(1f, 1f, 1f, currentAlpha + (alphaStep * (i + 1)));
                        }
                        if (isText || isImageWithText)
                        {
                            thisText.color = new Color(thisTextcolor.r, thisTextcolor.g, thisTextcolor.b, currentAlpha + (alphaStep * (i + 1)));
                        }
                        thisRect.transform.Rotate(0f, 0f, rotateStep);

                        thisRect.localScale = new Vector3(currentIterationScale, currentIterationScale, currentIterationScale);
                        // A tap on a fixed keypoint breaks out early, and the snap below sets its
                        // end values, so it completes instantly instead of being skipped.
                        if (tryToIncreaseIndex > 0)
                        {
                            break;
                        }
                    }

                    if (doMove)
                    {
                        thisRect.anchoredPosition -= moveStep;
                    }
                    yield return null;
                }
            }
            else if (skipTillNextTimeWait && !currentKeypoint.isFixed)
            {
                // Waits out the keypoint's duration without animating, and still advances if
                // another tap is queued.
                for (int i = 0; i < countSteps; i++)
                {
                    if (tryToIncreaseIndex > 0)
                    {
                        skipTillNextTimeWait = false;
                        tryToIncreaseIndex--;
                        currentKeypointIndex++;
                        StartAnimationCoroutine();
                    }
                    yield return null;
                }
            }

            // When a fixed keypoint is skipped, neither loop runs and it jumps straight to these
            // end values.
            if (currentKeypoint.isFixed)
            {
                if(isImage || isImageWithText)
                {
                    if(currentKeypoint.alpha != -1f)
                    {
                        thisImage.color = new Color(1f, 1f, 1f, currentKeypoint.alpha);
                    }
                }
                if(isText || isImageWithText)
                {
                    if(currentKeypoint.alpha != -1f)
                    {
                        thisText.color = new Color(thisTextcolor.r, thisTextcolor.g, thisTextcolor.b, currentKeypoint.alpha);
                    }
                }
                if (currentKeypoint.scale != -1f)
                {
                    thisRect.localScale = new Vector3(currentKeypoint.scale, currentKeypoint.scale, currentKeypoint.scale);
                }
                if (doMove)
                {
                    // Undoes the negation so the rect lands exactly on the target, regardless of
                    // any step rounding.
                    thisRect.anchoredPosition = new Vector2(-toPosition.x, -toPosition.y);
                }
            }
        }
        currentKeypointIndex++;
        if (!currentKeypoint.isFixed)
        {
            // A finished non-fixed keypoint asks the parent to advance every element, keeping them
            // in step. The advance this element gets back from the parent's next Update is
            // consumed here, after that Update.
            thisRect.parent.GetComponent<LoadSceneAnimationController>().moveNext = true;
            yield return null;
            if (tryToIncreaseIndex > 0)
            {
                tryToIncreaseIndex--;
            }
            StartAnimationCoroutine();
        }
        else
        {
            // A fixed keypoint continues without asking the parent to advance the other elements.
            StartAnimationCoroutine();
        }
    }
}
