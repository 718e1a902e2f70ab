/*
 * Animates a UI Image from keyframes read out of an XML resource and from a list of sprite frames.
 * Awake parses one "object" element into keypoints, and Start fits the size to the background
 * art's zoom and starts both animations for looped items. Keypoints play as a chain: each
 * MoveToNextKeypoint coroutine steps alpha, scale, rotation, position and sprite toward one
 * keypoint, then advances currentKeypointIndex and calls StartAnimationCoroutine for the next.
 * Sprite frames form a similar self-restarting chain. Non-looped items wait in Update for
 * triggerActive, which restarts both chains from the beginning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using hdoplatform.domain;

public class AnimatedItemController : MonoBehaviour
{
    /// <summary>
    /// Keypoint durations become step counts at this rate: a deltaTime of 0.5 gives 30 steps.
    /// </summary>
    const int kNumberOfFramesPerSecond = 60;

    /// <summary>
    /// Which of all "object" elements in the XML is read, counting from 0 in document order.
    /// </summary>
    public int objectIndex;
    /// <summary>
    /// Set from outside to start a non-looped item; Update clears it once the runs have been
    /// started.
    /// </summary>
    public bool triggerActive;

    private List<Keypoint> keypointsList = new List<Keypoint>();
    /// <summary>
    /// Sprites and delays are read in parallel, so frameDelayList needs an entry for each sprite.
    /// Delays are in hundredths of a second: 10 shows a frame for 0.1 s.
    /// </summary>
    public List<Sprite> animationSpritesList = new List<Sprite>();
    public List<int> frameDelayList = new List<int>();
    /// <summary>
    /// Resources path, without extension, of the XML that Awake loads; if nothing loads there, the
    /// item has no keypoints.
    /// </summary>
    public string xmlPath = string.Empty;

    /// <summary>
    /// Keypoint now playing; the chain advances it and a trigger resets it to 0. Keypoint 0 is
    /// applied at once rather than stepped.
    /// </summary>
    private int currentKeypointIndex = 0;
    private int currentSpriteIndex = 0;
    private Coroutine spriteCoroutine;

    /// <summary>
    /// Target of the last keypoint that had a position, with x negated relative to
    /// anchoredPosition; relative moves (dx, dy) start from it.
    /// </summary>
    private Vector3 startPosition = Vector3.zero;

    public bool isLooped = true;
    private Image thisImage;
    /// <summary>
    /// The Image's sprite at load, restored whenever keypoint 0 plays.
    /// </summary>
    private Sprite firstSprite;
    private RectTransform thisRect;
    private Vector2 startSize;
    /// <summary>
    /// Stays 1 until CalculateAspect finds a BackgroundArt object; it scales both the size and
    /// every keypoint position.
    /// </summary>
    private float kZoom = 1f;
    private float deviceHeight, deviceWidth;
    
    private bool isPanorama = false;
    private void Awake()
    {
        TextAsset textAsset = (TextAsset)Resources.Load(xmlPath, typeof(TextAsset));
        if (null != textAsset)
        {
            XmlDocument xmlDocument = new XmlDocument();

            try
            {
                xmlDocument.LoadXml(textAsset.text);
            }
            catch (Exception e)
            {
                // A parse error is only logged; the lookups below then run on an empty document,
                // so objectNode is null and CreateKeyPointList gives no keypoints.
                Debug.LogError("In: " + xmlPath + " error: " + e.Message);
            }

            // GetElementsByTagName searches the whole document, so nested object elements count
            // too; an index past the end gives null.
            XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("object");
            XmlNode objectNode = xmlNodeList[objectIndex];
            keypointsList = new List<Keypoint>();
            keypointsList.AddRange(CreateKeyPointList(objectNode));
        }

        thisImage = gameObject.GetComponent<Image>();
        firstSprite = thisImage.sprite;
        thisRect = gameObject.GetComponent<RectTransform>();
    }

    private void Start()
    {
        if (PanoramaScrollingManager.Instance != null)
        { 
            isPanorama = true;
        }
        // The size before any zoom, which every fit scales from.
        startSize = thisRect.sizeDelta;
        CalculateAspect();
        if (keypointsList.Count > 0 && isLooped)
        {
            StartAnimationCoroutine();
        }
        if (animationSpritesList.Count > 0 && isLooped)
        {
            StartCoroutine(AnimationCoroutine());
        }
    }

    private void Update()
    {
        // A resolution change rescales again, from the size before any zoom.
        if (deviceHeight != Screen.height || deviceWidth != Screen.width)
        {
            CalculateAspect();
        }
        // Each trigger is consumed at once so it starts at most one run, from frame 0 or keypoint
        // 0.
        if (animationSpritesList.Count > 0 && !isLooped && triggerActive)
        {
            // With keyframes too, the keypoint run below takes the same trigger.
            triggerActive = keypointsList.Count > 0;
            currentSpriteIndex = 0;
            // A run still playing stops first, so only one chain advances the frame index.
            if (spriteCoroutine != null)
            {
                StopCoroutine(spriteCoroutine);
            }
            spriteCoroutine = StartCoroutine(AnimationCoroutine());
        }
        if (keypointsList.Count > 0 && !isLooped && triggerActive)
        {
            triggerActive = false;
            currentKeypointIndex = 0;
            StartAnimationCoroutine();
        }
    }

    /// <summary>
    /// Reads the zoom from the "BackgroundArt" object. The puzzle scene uses PuzzleResiser and
    /// other scenes use LevelController, whose cummulativeZoom is the art's zoom over all fits. In
    /// panorama, sizeDelta is left alone and only kZoom is taken.
    /// </summary>
    private void CalculateAspect()
    {
        // The screen size is recorded first, so Update does not refit until it changes again. Each
        // fit multiplies startSize, not the current size, so fits never compound: a 200x100 item
        // at zoom 1.5 becomes 300x150 every time. Without a BackgroundArt object, kZoom and
        // sizeDelta stay as they are.
        deviceHeight = Screen.height;
        deviceWidth = Screen.width;
        if (GameLogicPuzzle.Instance != null && GameObject.Find("BackgroundArt") != null)
        {
            kZoom = GameObject.Find("BackgroundArt").GetComponent<PuzzleResiser>().kZoom;
            thisRect.sizeDelta = startSize * kZoom;
        }
        else if (!isPanorama && GameObject.Find("BackgroundArt") != null)
        {
            kZoom = GameObject.Find("BackgroundArt").GetComponent<LevelController>().cummulativeZoom;
            thisRect.sizeDelta = startSize * kZoom;
        }    
        else if (GameObject.Find("BackgroundArt") != null)
        {
            kZoom = GameObject.Find("BackgroundArt").GetComponent<LevelController>().cummulativeZoom;
        }
    }

    /// <summary>
    /// The object element's own attributes give keypoint 0, with no duration; each child element
    /// then gives one keypoint, in document order. Missing scale and alpha become -1 and missing
    /// rotate becomes 0, values that MoveToNextKeypoint reads as leaving that property unchanged.
    /// </summary>
    List<Keypoint> CreateKeyPointList(XmlNode currentXmlNode)
    {
        int counterKeyPoint = 0;
        // Running total of fixed durations, used to turn an absolute "time" into the delay since
        // the previous timed key.
        float elapsedKeypointTime = 0;
        XmlAttribute attribute;

        List<Keypoint> keypointList = new List<Keypoint>();

        if (currentXmlNode != null)
        {
            bool isFixed = true;
            int counter = 0;
            float deltaTime = 0;
            float scale = 0;
            float pX = -1, pY = -1;
            float alpha = 0;
            float rotate = 0;
            Vector3 pos = Vector3.zero;

            attribute = currentXmlNode.Attributes["scale"];

            if (attribute != null)
            {
                scale = float.Parse(attribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
            else
            {
                scale = -1;
            }

            attribute = currentXmlNode.Attributes["rotate"];

            if (attribute != null)
            {
                rotate = float.Parse(attribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
            else
            {
                rotate = 0;
            }

            attribute = currentXmlNode.Attributes["alpha"];

            if (attribute != null)
            {
                alpha = float.Parse(attribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
            else
            {
                alpha = -1;
            }

            attribute = currentXmlNode.Attributes["x"];

            if (attribute != null)
            {
                pX = float.Parse(attribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }

            attribute = currentXmlNode.Attributes["y"];

            if (attribute != null)
            {
                pY = float.Parse(attribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }

            // The (-1,-1,-1) sentinel is chosen only when both x and y are missing; with one
            // missing, that coordinate stays -1 inside an ordinary position.
            if (pX != -1 || pY != -1)
            {
                pos = new Vector3(pX, pY, 0);
            }
            else
            {
                pos = new Vector3(-1, -1, -1);
            }

            Keypoint point = new Keypoint(deltaTime,
                                            scale,
                                            alpha,
                                            pos,
                                            0,
                                            0,
                                            isFixed,
                                            counter,
                                            rotate,
                                            string.Empty);
            keypointList.Add(point);
        }

        // No node (an unreadable file, or objectIndex past the last object) gives no keypoints.
        if (currentXmlNode == null)
        {
            return keypointList;
        }
        foreach (XmlNode xmlNode in currentXmlNode.ChildNodes)
        {
            // Comments and text between the keys are not keypoints.
            if (xmlNode.NodeType != XmlNodeType.Element)
            {
                continue;
            }
            bool isFixed = false;
            string image = string.Empty;
            int counter = 0;
            int kDeltaX = 0;
            int kDeltaY = 0;

            float deltaTime = 0;
            float scale = 0;
            float pX = -1;
            float pY = -1;
            float deltaX = -1, deltaY = -1;
            float alpha = 0;
            float rotate = 0;

            Vector3 pos = new Vector3(0, 0, 0);

            // Timing comes from "dt", a duration added to the running total, or else from "time".
            // A child with neither has no duration and is not fixed, so it passes in a single step
            // without changing the Image.
            attribute = xmlNode.Attributes["dt"];

            if (attribute != null)
            {
                isFixed = true;
                deltaTime = float.Parse(attribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
                elapsedKeypointTime += deltaTime;
            }
            else
            {
                attribute = xmlNode.Attributes["time"];

                if (attribute != null)
                {
                    // Each "time" key takes the next counter value, starting at 1; keys timed by
                    // "dt" keep counter 0.
                    counterKeyPoint++;
                    counter = counterKeyPoint;
                    isFixed = false;

                    // A single "time" value is an absolute moment: after dt 0.5, time 2 gives
                    // deltaTime 1.5 and the total becomes 2. A value containing "wait" gets no
                    // duration and stays not fixed.
                    if (attribute.Value.Split(',').Length <= 1)
                    {
                        if (attribute.Value.Contains("wait")) deltaTime = 0;
                        else
                        {
                            isFixed = true;
                            deltaTime = float.Parse(attribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture) - elapsedKeypointTime;
                            elapsedKeypointTime += deltaTime;
                        }
                    }
                    else
                    {
                        // With a comma, the part after the first comma is a duration (30 if it
                        // holds '#'). Such keys stay not fixed, so MoveToNextKeypoint only waits
                        // through them, and the running total does not grow.
                        if (attribute.Value.Split(',')[1].Contains("#"))
                        {
                            deltaTime = 30;
                        }
                        else
                        {
                            deltaTime = float.Parse(attribute.Value.Split(',')[1], NumberStyles.Any, CultureInfo.InvariantCulture);
                        }
                    }
                }
            }

            attribute = xmlNode.Attributes["scale"];

            if (attribute != null)
            {
                scale = float.Parse(attribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
            else
            {
                scale = -1;
            }

            attribute = xmlNode.Attributes["rotate"];

            if (attribute != null)
            {
                rotate = float.Parse(attribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
            else
            {
                rotate = 0;
            }

            attribute = xmlNode.Attributes["alpha"];

            if (attribute != null)
            {
                alpha = float.Parse(attribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
            else
            {
                alpha = -1;
            }

            attribute = xmlNode.Attributes["image"];

            if (attribute != null)
            {
                // The name becomes a path under Images in Resources, so every ".png" is removed
                // from it.
                image = attribute.Value.Replace(".png", string.Empty);
            }

            attribute = xmlNode.Attributes["x"];

            if (attribute != null)
            {
                pX = float.Parse(attribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }

            attribute = xmlNode.Attributes["y"];

            if (attribute != null)
            {
                pY = float.Parse(attribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }

            attribute = xmlNode.Attributes["dx"];

            if (attribute != null)
            {
                kDeltaX = 1;
                deltaX = float.Parse(attribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }

            attribute = xmlNode.Attributes["dy"];

            if (attribute != null)
            {
                kDeltaY = 1;
                deltaY = float.Parse(attribute.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }

            // A dx or dy replaces x or y and marks that coordinate as relative: MoveToNextKeypoint
            // adds it to the previous target instead of placing it absolutely.
            if (kDeltaX == 1)
            {
                pX = deltaX;
            }

            if (kDeltaY == 1)
            {
                pY = deltaY;
            }

            if (pX != -1 || pY != -1)
            {
                pos = new Vector3(pX, pY, 0);
            }
            else
            {
                pos = new Vector3(-1, -1, -1);
            }

            Keypoint point = new Keypoint(deltaTime,
                                            scale,
                                            alpha,
                                            pos,
                                            kDeltaX,
                                            kDeltaY,
                                            isFixed,
                                            counter,
                                            rotate,
                                            image);
            keypointList.Add(point);



            Debug.Log(point.ToString());
        }

        return keypointList;
    }

    /// <summary>
    /// Past the last keypoint, a looped item restarts from 0; a non-looped one stops until the next
    /// trigger starts it from 0 again.
    /// </summary>
    public void StartAnimationCoroutine()
    {
        // Each MoveToNextKeypoint run advances the index and calls back here, so one coroutine per
        // keypoint plays in sequence.
        if (currentKeypointIndex < keypointsList.Count)
        {
            StartCoroutine(MoveToNextKeypoint(keypointsList[currentKeypointIndex]));
        }
        else
        if (isLooped)
        {
            currentKeypointIndex = 0;
            StartCoroutine(MoveToNextKeypoint(keypointsList[currentKeypointIndex]));
        }
    }

    IEnumerator AnimationCoroutine()
    {
        // Each call shows one frame, waits its delay, then starts the coroutine for the next
        // frame. A non-looped run ends on its last frame, which stays shown, with
        // currentSpriteIndex equal to the sprite count until a trigger resets it.
        thisImage.sprite = animationSpritesList[currentSpriteIndex];

        yield return new WaitForSeconds(frameDelayList[currentSpriteIndex] * 0.01f);

        currentSpriteIndex++;

        if (currentSpriteIndex == animationSpritesList.Count)
        {
            
            if (isLooped)
            {
                currentSpriteIndex = 0;
                spriteCoroutine = StartCoroutine(AnimationCoroutine());
            }
        }
        else
        {
            spriteCoroutine = StartCoroutine(AnimationCoroutine());
        }
    }

    IEnumerator MoveToNextKeypoint(Keypoint currentKeypoint)
    {
        // The step count is the duration at 60 per second, at least 1, and each step waits 0.01 s.
        // Alpha and scale move linearly from their current values: 30 steps from alpha 1 to 0
        // subtract 1/30 each and reach 0 on the last step.
        int countSteps = Mathf.CeilToInt(currentKeypoint.deltaTime * kNumberOfFramesPerSecond);
        if (countSteps == 0) countSteps = 1;

        float currentRotate = thisRect.eulerAngles.z;
        float currentAlpha = 0;
        float currentScale = 0;
        float alphaStep = 0;
        float scaleStep = 0;
        float rotateStep = 0;

        currentAlpha = thisImage.color.a;
        currentScale = thisRect.localScale.x;

        if (currentKeypoint.alpha != -1)
        {
            alphaStep = (currentKeypoint.alpha - currentAlpha) / countSteps;
        }
        else
        {
            alphaStep = 0;
        }

        if (currentKeypoint.scale != -1)
        {
            scaleStep = (currentKeypoint.scale - currentScale) / countSteps;
        }
        else
        {
            scaleStep = 0;
        }

        bool spriteChanged = false;
        // Rotation is relative: 90 over 30 steps turns 3 degrees per step, added to whatever
        // rotation is already there.
        rotateStep = currentKeypoint.rotate / countSteps;
        Vector2 difference = new Vector2(0, 0);
        bool doMove = false;

        // Keypoint 0 jumps straight to its values: sprite, alpha (with the tint reset to white),
        // scale and position. XML y is flipped: x 100, y 50 at zoom 2 gives anchoredPosition (200,
        // -100) and startPosition (-200, -100).
        if (currentKeypointIndex == 0)
        {
            thisImage.sprite = firstSprite;
            if (currentKeypoint.alpha != -1)
            {
                thisImage.color = new Color(1, 1, 1, currentKeypoint.alpha);
            }

            if (currentKeypoint.scale != -1)
            {
                thisRect.localScale = new Vector3(currentKeypoint.scale, currentKeypoint.scale, currentKeypoint.scale);
            }

            Vector3 toPosition;

            // The (-1,-1,-1) sentinel keeps the current position, stored with x negated like the
            // others.
            if (currentKeypoint.pos == new Vector3(-1, -1, -1))
            {
                toPosition = new Vector3(-thisRect.anchoredPosition.x, thisRect.anchoredPosition.y, 0);
            }
            else
            {
                toPosition = new Vector3(-currentKeypoint.pos.x, -currentKeypoint.pos.y, 0) * kZoom;
                thisRect.anchoredPosition = new Vector2(-toPosition.x, toPosition.y);
            }

            startPosition = toPosition;
        }
        else if (currentKeypoint.pos != new Vector3(-1, -1, -1))
        {
            doMove = true;
            Vector3 toPosition = new Vector3(startPosition.x * currentKeypoint.isDeltaDistanceX - currentKeypoint.pos.x * kZoom,
                                            startPosition.y * currentKeypoint.isDeltaDistanceY - currentKeypoint.pos.y * kZoom,
                                            0);
            difference = new Vector2((toPosition.x - startPosition.x) / countSteps, (toPosition.y - startPosition.y) / countSteps);
            startPosition = toPosition;
        }

        for (int i = 0; i < countSteps; i++)
        {
            // Keypoints that are not fixed only wait out their steps here, changing nothing on the
            // Image.
            if (currentKeypoint.isFixed)
            {
                float stepScale = currentScale + scaleStep * (i + 1);
                thisImage.color = new Color(1, 1, 1, currentAlpha + alphaStep * (i + 1));
                this.transform.Rotate(0, 0, rotateStep);
                thisRect.localScale = new Vector3(stepScale, stepScale, stepScale);

                // The new sprite appears once, halfway: on the step where i is 15 of 30, or at
                // once with a single step.
                if (i >= countSteps / 2 && currentKeypoint.image != string.Empty && !spriteChanged)
                {
                    spriteChanged = true;
                    thisImage.sprite = Resources.Load<Sprite>("Images/" + currentKeypoint.image);
                }

                if (doMove)
                {
                    thisRect.anchoredPosition += new Vector2(-difference.x, difference.y);
                }
            }
            yield return new WaitForSeconds(0.01f);
        }
        currentKeypointIndex++;
        StartAnimationCoroutine();
    }
}
