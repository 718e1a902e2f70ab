/*
 * Builds a loading or story screen at runtime from XML text assets stored under Resources. Start
 * chooses one script path from the active scene's build index and LevelToLoad. The options are a
 * map location's script, a level's pre-script, or the fixed start or final script. It then copies
 * the script's size to the parent canvas and to this object. Each "object" element becomes a UI
 * child through CreateNewImageAndText, which attaches the keypoints built by CreateKeyPointList.
 * The new objects go, in document order, to the LoadSceneAnimationController on this object, which
 * is then told to start all animations.
 */
using UnityEngine;
using hdoplatform.domain;
using System.Xml;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;

public class SetupLoadscreenSceneManager : MonoBehaviour
{
    /// <summary>
    /// Cloned for plain images and for frame animations (types 0 and 4); the clone is expected to
    /// carry an Image and a LoadscreenImageAndTextManager.
    /// </summary>
    public GameObject imagePrefab;
    /// <summary>
    /// Cloned for text-only elements; its Text and LoadscreenImageAndTextManager are set up in
    /// CreateNewImageAndText.
    /// </summary>
    public GameObject textPrefab;
    /// <summary>
    /// Cloned for images with a caption; the manager's textGO child holds the Text that gets inset
    /// and filled.
    /// </summary>
    public GameObject imageWithTextPrefab;

    // Start is called before the first frame update
    private void Start()
    {
        // Stays empty when no branch finds a script, and then no objects are built.
        string filePath = string.Empty;

        // Only the last scene in the build settings takes this branch, and only while
        // LevelToLoad+1 is still a valid scene index; the last scene with no such level falls
        // through to the final script.
        if (AppController.Instance.LevelToLoad+1 < SceneManager.sceneCountInBuildSettings && 
            SceneManager.GetActiveScene().buildIndex+1 == SceneManager.sceneCountInBuildSettings)
        {
            Debug.Log("Loadscreen Scene Setup");

            // The "location" list in gamemap is offset by 2 from LevelToLoad; a LevelToLoad below
            // 2, or past the last location, gives no node and no script.
            int locationsIndex = AppController.Instance.LevelToLoad - 2;
            
            TextAsset gamemapAsset = (TextAsset)Resources.Load("Images/Map/gamemap", typeof(TextAsset));
            if (null != gamemapAsset)
            {
                Debug.Log("Open gamemap");
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.LoadXml(gamemapAsset.text);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("In: " + filePath + " error: " + e.Message);
                }
                XmlNodeList locationNodes = doc.GetElementsByTagName("location");
                XmlNode locationNode = locationNodes[locationsIndex];
                if (null != locationNode)
                {
                    XmlAttribute attr = locationNode.Attributes["script"];
                    if (null != attr)
                    {
                        // Resources.Load takes paths without an extension, so a script attribute
                        // of "intro.xml" gives "Images/Map/Scripts/intro".
                        filePath = "Images/Map/Scripts/" + attr.Value.Replace(".xml", string.Empty);
                    }
                }
            }

            
        }
        else if (SceneManager.GetActiveScene().buildIndex > 0 && //it's mainmenu element
                  SceneManager.GetActiveScene().buildIndex + 1 < SceneManager.sceneCountInBuildSettings)
        {
            // Level scenes, which are neither the first nor the last, are described in
            // Levels/<scene name>; only the first "scene" element is read.
            TextAsset levelTextAsset = (TextAsset)Resources.Load("Levels/" + SceneManager.GetActiveScene().name, typeof(TextAsset));
            if (null != levelTextAsset)
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.LoadXml(levelTextAsset.text);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("In: " + filePath + " error: " + e.Message);
                }
                XmlNodeList sceneNodes = doc.GetElementsByTagName("scene");
                XmlNode node = sceneNodes[0];
                {
                    XmlAttribute attr = node.Attributes["name"];
                    if (null != attr)
                    {
                        // The scene name picks the image folder, e.g. name "Forest" gives
                        // "Images/Forest/".
                        filePath = "Images/" + attr.Value + "/";
                    }
                }
                {
                    XmlAttribute attr = node.Attributes["pre_script"];
                    // The pre-script is appended only after the folder was set; with a name but no
                    // pre_script, the path stays the bare folder.
                    if (null != attr && filePath != string.Empty)
                    {
                        filePath += attr.Value.Replace(".xml", string.Empty);
                    }
                }
                Debug.Log("filepath to start script: " + filePath);
            }
        }
        else if (SceneManager.GetActiveScene().buildIndex == 0)         //1st scene = PLAY screen
        {
            filePath = "Images/Map/StartScript";
        }
        else                                                            //last = FINISHING screen
        {
            // Reached by the last scene when LevelToLoad+1 is not below the scene count.
            filePath = "Images/Map/FinalScript";
        }
        
        // Nothing is built when the path is empty or no text asset exists at it.
        TextAsset textAsset = (TextAsset)Resources.Load(filePath, typeof(TextAsset));
        if (null != textAsset && filePath != string.Empty)
        {
            Debug.Log("textAsset" + filePath + " is OK");

            XmlDocument doc = new XmlDocument();
            try
            {
                doc.LoadXml(textAsset.text);
            }
            catch (System.Exception e)
            {
                Debug.LogError("In: " + filePath + " error: " + e.Message);
            }

            List<GameObject> scriptObjects = new List<GameObject>();

            XmlNodeList scriptNodes = doc.GetElementsByTagName("script");
            // Only the first "script" element sets the layout size.
            XmlNode scriptNode = scriptNodes[0];
            if (null != scriptNode)                                     //set script ratio and size
            {
                float ySize = 0f;
                float xSize = 0f;
                {
                    XmlAttribute attr = scriptNode.Attributes["width"];
                    if (null != attr)
                    {

                        xSize = float.Parse(attr.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
                    }
                }
                {
                    XmlAttribute attr = scriptNode.Attributes["height"];
                    if (null != attr)
                    {
                        ySize = float.Parse(attr.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
                    }
                }
                // Both width and height must be non-zero; otherwise the canvas resolution, size
                // and position stay as they were.
                if (xSize != 0 && ySize != 0)
                {
                    // Needs a CanvasScaler on the parent. Example: width 1024 and height 768 set
                    // the reference resolution and size to 1024x768 and the anchored position to
                    // (-512, 384). This must happen before any object is created, because
                    // CreateNewImageAndText divides by this object's size to place anchors.
                    gameObject.transform.parent.gameObject.GetComponent<CanvasScaler>().referenceResolution = new Vector2(xSize, ySize);
                    gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(xSize, ySize);
                    gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-xSize/2,ySize/2);
                }
                
            }
            // Matches "object" elements at any depth, in document order. The attributes present
            // choose the kind: image plus text is type 2, image alone is 0, text alone is 1, and
            // animation alone is 4. An element with none of these is skipped, and animation is
            // looked at only when there is neither image nor text.
            scriptNodes = doc.GetElementsByTagName("object");           //for each "object" tag in script
            foreach (XmlNode node in scriptNodes)
            {
                XmlAttribute attr = node.Attributes["image"];
                if (null != attr)                                       //some images can contain text (hints) - check text presense
                {
                    attr = node.Attributes["text"];
                    if (null != attr)                                   // create image with text element
                    {
                        GameObject scriptObj = CreateNewImageAndText(node,2);
                        scriptObjects.Add(scriptObj);
                    }
                    else                                                // create image element
                    {
                        GameObject scriptObj = CreateNewImageAndText(node, 0);
                        scriptObjects.Add(scriptObj);
                    }
                }
                else
                {
                    attr = node.Attributes["text"];
                    if (null != attr)                                   // create text element
                    {
                        GameObject scriptObj = CreateNewImageAndText(node, 1);
                        scriptObjects.Add(scriptObj); 
                    }
                    else
                    {
                        attr = node.Attributes["animation"];
                        if (null != attr)                               // create animated element
                        {
                            GameObject scriptObj = CreateNewImageAndText(node, 4);
                            scriptObjects.Add(scriptObj);
                        }
                    }
                }
                
            }
            
            // The controller receives the objects in the same order as their XML elements.
            GetComponent<LoadSceneAnimationController>().activeElements.AddRange(scriptObjects);
            GetComponent<LoadSceneAnimationController>().StartAllAnimations();
        }              
    }

    /// <summary>
    /// Creates one UI element of the given type (0 image, 1 text, 2 image with text, 4 frame
    /// animation) under this object from an "object" node. It gives the element the node's
    /// keypoints, then sizes, anchors and scales it, and returns it.
    /// </summary>
    private GameObject CreateNewImageAndText(XmlNode currentXmlNode,int type)
    {
        float xPos = 0;
        float yPos = 0;
        float zPos = 0;

        // For alpha and scale, -1 means "not given" and is set below when the attribute is absent;
        // a given value of exactly -1 behaves the same way.
        float alpha = 0;
        float scale = 0;

        // Text insets in pixels, used only by type 2; an absent attribute means 0.
        int textTopOffset = 0;
        int textBottomOffset = 0;
        int textLeftOffset = 0;
        int textRightOffset = 0;

        int fontSize = 0;

        float width = 0;
        float height = 0;

        string path = string.Empty;
        string text = string.Empty;
        string textColor = string.Empty;
        string alignObject = string.Empty;

        GameObject newImageAndTextObject = null;

        XmlAttribute attr;
        {
            attr = currentXmlNode.Attributes["x"];
            if (null != attr)
            {
                xPos = float.Parse(attr.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
        }
        {
            attr = currentXmlNode.Attributes["y"];
            if (null != attr)
            {
                yPos = float.Parse(attr.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
        }   
        {
            attr = currentXmlNode.Attributes["width"];
            if (null != attr)
            {
                width = float.Parse(attr.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
        }
        {
            attr = currentXmlNode.Attributes["height"];
            if (null != attr)
            {
                height = float.Parse(attr.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
        }
        {
            attr = currentXmlNode.Attributes["alignobject"];            
            if (null != attr)
            {
                alignObject = attr.Value;
            }
        }
        {
            attr = currentXmlNode.Attributes["alpha"];
            if (null != attr)
            {
                alpha = float.Parse(attr.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
            else
            {
                alpha = -1;
            }
        }
        {
            attr = currentXmlNode.Attributes["scale"];
            if (null != attr)
            {
                scale = float.Parse(attr.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
            else
            {
                scale = -1;
            }
        }
        {
            attr = currentXmlNode.Attributes["textoffsettop"];
            if (null != attr)
            {
                textTopOffset = int.Parse(attr.Value);
            }
        }
        {
            attr = currentXmlNode.Attributes["textoffsetbottom"];
            if (null != attr)
            {
                textBottomOffset = int.Parse(attr.Value);
            }
        }
        {
            attr = currentXmlNode.Attributes["textoffsetleft"];
            if (null != attr)
            {
                textLeftOffset = int.Parse(attr.Value);
            }
        }
        {
            attr = currentXmlNode.Attributes["textoffsetright"];
            if (null != attr)
            {
                textRightOffset = int.Parse(attr.Value);
            }
        }
        {
            attr = currentXmlNode.Attributes["fontsize"];
            if (null != attr)
            {
                fontSize = int.Parse(attr.Value);
            }
            else
            {
                // An absent fontsize falls back to 24.
                fontSize = 24;
            }
        }
        {
            attr = currentXmlNode.Attributes["image"];
            if (null != attr)
            {
                // Both extensions are stripped for Resources.Load, e.g. "Map/bg.png" gives
                // "Images/Map/bg".
                path = "Images/" + attr.Value.Replace(".png", string.Empty).Replace(".jpg", string.Empty);
            }
            else
            {
                // An animation path is built the same way; when both attributes are present, the
                // image attribute wins.
                attr = currentXmlNode.Attributes["animation"];
                if (null != attr)
                {
                    path = "Images/" + attr.Value.Replace(".png", string.Empty).Replace(".jpg", string.Empty);
                }
            }
        }
        {
            attr = currentXmlNode.Attributes["text"];
            if (null != attr)
            {
                // The text is a key for LanguageController; directory parts and one extension are
                // dropped, e.g. "hints/hint1.txt" gives "hint1".
                text = System.IO.Path.GetFileNameWithoutExtension(attr.Value);
            }
        }
        {
            attr = currentXmlNode.Attributes["textcolor"];
            if (null != attr)
            {
                // A colour such as "#FF0000" has no dot or slash, so it passes through unchanged.
                textColor = System.IO.Path.GetFileNameWithoutExtension(attr.Value);
            }
        }
        // XML y grows downward while UI y grows upward, so y is negated (y 50 gives -50); z is
        // always 0.
        Vector3 newPos = new Vector3(xPos, -yPos, zPos);

        if (type == 0)
        {
            // Types 0 and 4 share the image prefab; type 4 gets its animation component added
            // further down.
            newImageAndTextObject = Instantiate(imagePrefab, newPos, Quaternion.identity, transform);
        }
        if (type == 1)
        {
            newImageAndTextObject = Instantiate(textPrefab, newPos, Quaternion.identity, transform);
        }
        if (type == 2)
        {
            newImageAndTextObject = Instantiate(imageWithTextPrefab, newPos, Quaternion.identity, transform);
        }
        if (type == 4)
        {
            newImageAndTextObject = Instantiate(imagePrefab, newPos, Quaternion.identity, transform);
        }
        RectTransform imageTransform = newImageAndTextObject.GetComponent<RectTransform>();
        
        // The manager gets its start position and keypoints before the type-specific setup, and
        // Initialize runs only after that setup.
        newImageAndTextObject.GetComponent<LoadscreenImageAndTextManager>().startPosition = newPos;
        newImageAndTextObject.GetComponent<LoadscreenImageAndTextManager>().keypointsList.AddRange(CreateKeyPointList(currentXmlNode));

        if (type == 0)
        {
            // The object is named after the last path segment, e.g. "Images/Map/bg" gives "bg".
            newImageAndTextObject.name = path.Split('/')[path.Split('/').Length-1];

            newImageAndTextObject.GetComponent<Image>().sprite = Resources.Load<Sprite>(path);
            if (alpha != -1)
            {
                // Alpha is applied through a white tint, so the sprite keeps its own colours.
                newImageAndTextObject.GetComponent<Image>().color = new Color(1, 1, 1, alpha);
            }
            // Native size is applied first; a node's width and height, when both are given,
            // override it further down.
            newImageAndTextObject.GetComponent<Image>().SetNativeSize();
            newImageAndTextObject.GetComponent<LoadscreenImageAndTextManager>().isImage = true;
        }
        if (type == 1)
        {
            newImageAndTextObject.name = text;

            // Text defaults to black, and when no alpha is given the alpha is forced to 1 whatever
            // the parsed colour held.
            Color color = Color.black;
            if (textColor != string.Empty)
            {
                ColorUtility.TryParseHtmlString(textColor, out color);
            }
            if (alpha != -1)
            {
                color = new Color(color.r, color.g, color.b, alpha);
            }
            else
            {
                color = new Color(color.r, color.g, color.b, 1);
            }
            newImageAndTextObject.GetComponent<Text>().color = color;
            // fontsize goes to resizeTextMaxSize, the upper limit the Text uses when it resizes
            // for best fit.
            newImageAndTextObject.GetComponent<Text>().resizeTextMaxSize = fontSize;

            // The shown string is the localized value for the key, not the key itself.
            newImageAndTextObject.GetComponent<Text>().text = LanguageController.Instance.GetString(text);

            newImageAndTextObject.GetComponent<LoadscreenImageAndTextManager>().isText = true;
        }
        if (type == 2)
        {
            newImageAndTextObject.name = path.Split('/')[path.Split('/').Length - 1];

            newImageAndTextObject.GetComponent<Image>().sprite = Resources.Load<Sprite>(path);
            if (alpha != -1)
            {
                newImageAndTextObject.GetComponent<Image>().color = new Color(1, 1, 1, alpha);
            }

            newImageAndTextObject.GetComponent<Image>().SetNativeSize();

            Color color = Color.black;
            if (textColor != string.Empty)
            {
                ColorUtility.TryParseHtmlString(textColor, out color);
            }
            if (alpha != -1)
            {
                color = new Color(color.r, color.g, color.b, alpha);
            }
            else
            {
                color = new Color(color.r, color.g, color.b, 1);
            }

            // The inner text is inset from the image's edges: textoffsetleft 10 and
            // textoffsetright 20 give offsetMin.x 10 and offsetMax.x -20, and bottom and top work
            // the same way on y.
            newImageAndTextObject.GetComponent<LoadscreenImageAndTextManager>().textGO.GetComponent<RectTransform>().offsetMin = new Vector2(textLeftOffset, textBottomOffset);
            newImageAndTextObject.GetComponent<LoadscreenImageAndTextManager>().textGO.GetComponent<RectTransform>().offsetMax = new Vector2(-textRightOffset, -textTopOffset);
            newImageAndTextObject.GetComponent<LoadscreenImageAndTextManager>().textGO.GetComponent<Text>().color = color;
            newImageAndTextObject.GetComponent<LoadscreenImageAndTextManager>().textGO.GetComponent<Text>().resizeTextMaxSize = fontSize;            
            
            newImageAndTextObject.GetComponent<LoadscreenImageAndTextManager>().textGO.GetComponent<Text>().text = LanguageController.Instance.GetString(text);

            newImageAndTextObject.GetComponent<LoadscreenImageAndTextManager>().isImageWithText = true;
        }
        if (type == 4)                                  // create animated element
        {
            newImageAndTextObject.AddComponent<AnimatedItemController>();
            
            List<Sprite> frames = new List<Sprite>();
            List<int> delays = new List<int>();
            
            // The descriptor sits inside the animation folder under the folder's own name:
            // "Images/Anim/fire" loads "Images/Anim/fire/fire".
            TextAsset animationAsset = (TextAsset)Resources.Load(path+"/"+path.Split('/')[path.Split('/').Length - 1], typeof(TextAsset));
            if (null != animationAsset)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(animationAsset.text);
                XmlNodeList frameNodes = doc.GetElementsByTagName("Frame");
                // Each Frame adds a sprite loaded from the same folder with .png or .jpg stripped,
                // plus an integer delay paired with it by position.
                foreach (XmlNode node in frameNodes)
                {
                    // A Frame needs both attributes, so frames and delays stay in step.
                    if (null == node.Attributes["FrameName"] || null == node.Attributes["FrameDelay"])
                    {
                        continue;
                    }
                    attr = node.Attributes["FrameName"];
                    frames.Add(Resources.Load<Sprite>(path + "/" + attr.Value.Replace(".png", string.Empty).Replace(".jpg", string.Empty)));
                    attr = node.Attributes["FrameDelay"];
                    delays.Add(int.Parse(attr.Value));
                }
                newImageAndTextObject.name = path.Split('/')[path.Split('/').Length - 1];
                // The first frame is shown as the initial sprite, and objectIndex starts at 0.
                newImageAndTextObject.GetComponent<Image>().sprite = frames[0];
                newImageAndTextObject.GetComponent<AnimatedItemController>().animationSpritesList.AddRange(frames);
                newImageAndTextObject.GetComponent<AnimatedItemController>().frameDelayList.AddRange(delays);
                newImageAndTextObject.GetComponent<AnimatedItemController>().objectIndex = 0;
            }
            if (alpha != -1)
            {
                newImageAndTextObject.GetComponent<Image>().color = new Color(1, 1, 1, alpha);
            }

            newImageAndTextObject.GetComponent<Image>().SetNativeSize();
            newImageAndTextObject.GetComponent<LoadscreenImageAndTextManager>().isImage = true;
        }
        // Initialize runs after the type-specific setup and before the size and anchors below are
        // applied.
        newImageAndTextObject.GetComponent<LoadscreenImageAndTextManager>().Initialize();


        // Both values must be non-zero to replace the native size.
        if (width != 0 && height != 0)
        {
            imageTransform.sizeDelta = new Vector2(width, height);
        } 

        imageTransform.pivot = new Vector2(0.5f,0.5f);


        // Placement divides by this object's sizeDelta as the parent size, so the script size set
        // in Start must already be applied. In every branch the offsets are zeroed, so the element
        // follows the parent's rect through its anchors. "down" and "up" make full-width bands,
        // and "down,right" makes a box in the right part of the bottom band.
        if (alignObject == "down")
        {
            // Bottom band: with parent height 768 and height 192, the anchors run from y 0 to
            // 0.25.
            imageTransform.anchorMax = new Vector2(1, height / GetComponent<RectTransform>().sizeDelta.y);           //align to down
            imageTransform.anchorMin = new Vector2(0, 0);                                                            //align to down
            imageTransform.offsetMin = new Vector2(0, 0);
            imageTransform.offsetMax = new Vector2(0, 0);
        }
        else if (alignObject == "up")
        {
            imageTransform.anchorMax = new Vector2(1, 1);                                                                       //align to up
            // Top band: with parent height 768 and height 192, anchorMin.y is (768-192)/768 =
            // 0.75.
            imageTransform.anchorMin = new Vector2(0, (GetComponent<RectTransform>().sizeDelta.y - height) / GetComponent<RectTransform>().sizeDelta.y);         //align to up
            imageTransform.offsetMin = new Vector2(0, 0);
            imageTransform.offsetMax = new Vector2(0, 0);
        }
        else if (alignObject == "down,right")
        {
            imageTransform.anchorMax = new Vector2(1, height / GetComponent<RectTransform>().sizeDelta.y);                                  //align to right-down
            // Bottom-right box: with parent width 1024 and width 256, anchorMin.x is 0.75, and y
            // runs up to height over parent height.
            imageTransform.anchorMin = new Vector2((GetComponent<RectTransform>().sizeDelta.x - width) / GetComponent<RectTransform>().sizeDelta.x, 0);    //align to right-down
            imageTransform.offsetMin = new Vector2(0, 0);
            imageTransform.offsetMax = new Vector2(0, 0);
        }
        else
        {
            // The element's pixel rectangle is turned into anchor fractions of the parent.
            // Example: a 1024x768 parent with x 100, y 50 and size 200x100 gives anchorMin (0.098,
            // 0.805) and anchorMax (0.293, 0.935).
            imageTransform.localPosition = newPos;
            imageTransform.anchorMax = new Vector2((newPos.x+imageTransform.sizeDelta.x)/GetComponent<RectTransform>().sizeDelta.x, 
            (GetComponent<RectTransform>().sizeDelta.y + newPos.y)/GetComponent<RectTransform>().sizeDelta.y);
            imageTransform.anchorMin = new Vector2((newPos.x) / GetComponent<RectTransform>().sizeDelta.x, 
            (GetComponent<RectTransform>().sizeDelta.y - (-newPos.y + imageTransform.sizeDelta.y))/GetComponent<RectTransform>().sizeDelta.y);
            imageTransform.offsetMin = new Vector2(0, 0);
            imageTransform.offsetMax = new Vector2(0, 0);
        }
        // An absent scale resets the element to 1 instead of keeping the prefab's scale.
        if (scale != -1)
        {
            imageTransform.transform.localScale = new Vector3(scale,scale,scale);
        }
        else
        {
            imageTransform.transform.localScale = new Vector3(1, 1, 1);
        }

        return newImageAndTextObject;
    }

    /// <summary>
    /// Turns each element child of an "object" node into one Keypoint, in document order. Timing
    /// comes from dt or time, scale, alpha and rotate are read per key, and x, y, dx and dy give
    /// the target position.
    /// </summary>
    private List<Keypoint> CreateKeyPointList(XmlNode currentXmlNode)
    {
        // numberOfAnim counts the time-keyed children and gives each its 1-based number.
        // realDuration is the running total of fixed-step durations and is used to turn an
        // absolute time into a step.
        int numberOfAnim = 0;
        float realDuration = 0;
        List<Keypoint> keypoints = new List<Keypoint>();
        foreach (XmlNode node in currentXmlNode.ChildNodes)
        {
            // Comments and text between the keys are not keypoints.
            if (node.NodeType != XmlNodeType.Element)
            {
                continue;
            }
            bool isFixedStep = false;
            float alpha = 0;
            float duration = 0;
            int autoAnimNumber = 0;
            int dx = 0;
            int dy = 0;
            float scale = 0;
            float locDx = 0;
            float locDy = 0;
            float toX = -1;
            float toY = -1;
            float rotate = 0;

            Vector3 toPos = new Vector3(0,0,0);

            // dt is a fixed step length added to the running total; dt 1.5 followed by dt 2 leaves
            // realDuration at 3.5.
            XmlAttribute attr = node.Attributes["dt"];
            if (null != attr)
            {
                isFixedStep = true;
                duration = float.Parse(attr.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
                realDuration += duration;
            }
            else
            {
                // Without dt, time is read; a key with neither attribute gets duration 0, is not a
                // fixed step and has number 0.
                attr = node.Attributes["time"];
                if (null != attr)
                {
                    ++numberOfAnim;
                    autoAnimNumber = numberOfAnim;
                    isFixedStep = false;

                    if (attr.Value.Split(',').Length <= 1)
                    {
                        if (attr.Value.Contains("wait"))
                        {
                            // A single "wait" value gives duration 0 and no fixed step.
                            duration = 0;
                        }
                        else
                        {
                            isFixedStep = true;
                            // A single number is an absolute time turned into a step: after 1.5 s
                            // of steps, time "4" gives duration 2.5 and moves realDuration to 4.
                            duration = float.Parse(attr.Value, NumberStyles.Any, CultureInfo.InvariantCulture) - realDuration;
                            realDuration += duration;
                        }
                    }
                    else if (attr.Value.Split(',')[1].Contains("#"))
                    {
                        // A "#" in the second comma-separated part gives a duration of 30.
                        duration = 30;
                    }
                    else
                    {
                        // Otherwise the second comma-separated part is the duration; these keys
                        // are not fixed steps and do not advance realDuration.
                        duration = float.Parse(attr.Value.Split(',')[1], NumberStyles.Any, CultureInfo.InvariantCulture);
                    }                    
                }                  
            }

            {
                attr = node.Attributes["scale"];
                if (null != attr)
                {
                    scale = float.Parse(attr.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
                }
                else
                {
                    // -1 marks scale, and below alpha, as not given; rotate defaults to 0.
                    scale = -1;
                }
            }
            {
                attr = node.Attributes["rotate"];
                if (null != attr)
                {
                    rotate = float.Parse(attr.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
                }
                else
                {
                    rotate = 0;
                }
            }
            {
                attr = node.Attributes["alpha"];
                if (null != attr)
                {
                    alpha = float.Parse(attr.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
                }
                else
                {
                    alpha = -1;
                }
            }
            {
                attr = node.Attributes["x"];
                if (null != attr)
                {
                    toX = float.Parse(attr.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
                }
            }
            {
                attr = node.Attributes["y"];
                if (null != attr)
                {
                    toY = float.Parse(attr.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
                }
            }
            {
                attr = node.Attributes["dx"];
                if (null != attr)
                {
                    // dx and dy switch the key to relative movement: the flag is passed on, and
                    // the offset replaces the absolute x or y.
                    dx = 1;
                    locDx = float.Parse(attr.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
                }
            }
            {
                attr = node.Attributes["dy"];
                if (null != attr)
                {
                    dy = 1;
                    locDy = float.Parse(attr.Value, NumberStyles.Any, CultureInfo.InvariantCulture);
                }
            }

            if (dx == 1)
            {
                toX = locDx;
            }
            if (dy == 1)
            {
                toY = locDy;
            }

            // -1 stands for a missing coordinate. Given coordinates have y flipped like object
            // positions, and both missing gives (-1,-1,-1). A lone missing y stays -1 unflipped (x
            // 40 alone gives (40,-1,0)), while a lone missing x gives (-1,-y,0).
            if (toX != -1 && toY != -1)
            {
                toPos = new Vector3(toX, -toY, 0);
            }
            else if (toX == -1 && toY == -1)
            {
                toPos = new Vector3(-1, -1, -1);
            }
            else if (toX == -1)
            {
                toPos = new Vector3(toX, -toY, 0);
            }
            else
            {
                toPos = new Vector3(toX, toY, 0);
            }
            // The last Keypoint argument is always empty here.
            Keypoint newKeypoint = new Keypoint(duration,scale,alpha,toPos,dx,dy,isFixedStep,autoAnimNumber, rotate, string.Empty);
            keypoints.Add(newKeypoint);      
        }
        return keypoints;
    }
}
