using System.Collections.Generic;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The task panel of a level. It holds the words of the items to find, one entry per item name
/// laid out in a grid of columns x rows cells, and a message text for the level's task or
/// "Well done!". An entry is a copy of wordPrefab named after its item.
/// </summary>
public class TextPanelWorker : MonoBehaviour
{
    public enum AddWordResult
    {
        WasAdded,
        AlreadyAdded,   // an entry with this name is on the panel and its last copy is not found yet
        NoFreeSpace
    }

    // One entry: a TaskObjectScript, a "Text" child and an "Image" child (when the script's
    // TextObject/ImageObject are not set). A Button on it makes the word clickable while the
    // magnifier highlights the words.
    public GameObject wordPrefab;
    public Text messageText;            // when not set, the Text on this object
    public int columns = 3;
    public int rows = 2;
    public Color highlightColor = Color.yellow;

    private List<GameObject> words = new List<GameObject>();
    private Color wordsColor = Color.white;
    private int wordsFontSize = 0;

    public int WordsCount
    {
        get { return words.Count; }
    }

    /// <summary>
    /// Takes the font sizes of the device class (AppController's text parameters). Called by
    /// GUIPanelResizer each time the layout is redone, so it keeps the words that are shown.
    /// </summary>
    public void initTextPanelWorker()
    {
        TextParameters textParams = AppController.Instance.GUIParams.TextParams;
        wordsFontSize = textParams.WordsTextSize;
        if (wordsFontSize > 0)
        {
            foreach (GameObject word in words)
            {
                word.GetComponent<TaskObjectScript>().TextObject.GetComponent<Text>().fontSize = wordsFontSize;
            }
        }

        Text message = GetMessageText();
        if (message != null && textParams.DownMessageTextSize > 0)
        {
            message.fontSize = textParams.DownMessageTextSize;
        }
    }

    /// <summary>
    /// Adds an entry for itemName showing translatedName and the number of copies to find. The
    /// panel is full when every cell holds an entry.
    /// </summary>
    public AddWordResult TryAddWord(string itemName, string translatedName, int copiesCount)
    {
        if (GetElementWithName(itemName, true) != null)
        {
            return AddWordResult.AlreadyAdded;
        }
        if (words.Count >= columns * rows)
        {
            return AddWordResult.NoFreeSpace;
        }

        GameObject word = Instantiate(wordPrefab);
        word.name = itemName;
        word.transform.SetParent(transform, false);

        TaskObjectScript script = word.GetComponent<TaskObjectScript>();
        if (script.TextObject == null)
        {
            script.TextObject = word.transform.Find("Text").gameObject;
        }
        if (script.ImageObject == null)
        {
            script.ImageObject = word.transform.Find("Image").gameObject;
        }
        script.Word = translatedName;
        script.Count = copiesCount;
        script.IsPicked = false;
        script.UpdateText();

        Text text = script.TextObject.GetComponent<Text>();
        wordsColor = text.color;
        if (wordsFontSize > 0)
        {
            text.fontSize = wordsFontSize;
        }

        // Find-by-image levels show the item's picture instead of its name.
        bool isFindImage = GameLogicFind.Instance != null && GameLogicFind.Instance.isFindImage;
        script.TextObject.SetActive(!isFindImage);
        script.ImageObject.SetActive(isFindImage);

        Button button = word.GetComponent<Button>();
        if (button != null)
        {
            button.interactable = false;
            button.onClick.AddListener(() => OnWordClick(word));
        }

        words.Add(word);
        HdoUtils.HdoDebugOut("TextPanelWorker : TryAddWord - " + itemName + " x" + copiesCount);
        return AddWordResult.WasAdded;
    }

    /// <summary>
    /// Puts the entries into the grid cells in order, row by row from the top left.
    /// </summary>
    public void ArrangeWords()
    {
        for (int i = 0; i < words.Count; i++)
        {
            int column = i % columns;
            int row = i / columns;
            RectTransform rect = words[i].GetComponent<RectTransform>();
            rect.anchorMin = new Vector2((float)column / columns, 1f - (float)(row + 1) / rows);
            rect.anchorMax = new Vector2((float)(column + 1) / columns, 1f - (float)row / rows);
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = Vector2.zero;
            rect.localScale = Vector3.one;

            // The picture of a find-by-image entry is found once its item is active, which
            // happens after the entry was added.
            TaskObjectScript script = words[i].GetComponent<TaskObjectScript>();
            if (script.ImageObject.activeSelf && GameLogicFind.Instance != null)
            {
                Sprite sprite = GameLogicFind.Instance.GetSpriteFromSelectedItemsByItemName(words[i].name);
                if (sprite != null)
                {
                    script.ImageObject.GetComponent<Image>().sprite = sprite;
                }
            }
        }
    }

    /// <summary>
    /// The entry of itemName, or null. With notPicked, an entry whose last copy was already found
    /// (and that waits to be removed) is skipped.
    /// </summary>
    public GameObject GetElementWithName(string itemName, bool notPicked)
    {
        foreach (GameObject word in words)
        {
            if (word != null && word.name == itemName)
            {
                if (notPicked && word.GetComponent<TaskObjectScript>().IsPicked)
                {
                    continue;
                }
                return word;
            }
        }
        return null;
    }

    /// <summary>
    /// Removes an entry from the panel; the other entries close the gap. An entry removed twice
    /// is ignored the second time.
    /// </summary>
    public void removeComponent(GameObject word)
    {
        if (word == null || !words.Remove(word))
        {
            return;
        }
        Destroy(word);
        ArrangeWords();
    }

    /// <summary>
    /// Shows text in the message text, or hides it.
    /// </summary>
    public void DisplayText(bool show, string text)
    {
        Text message = GetMessageText();
        if (message == null)
        {
            HdoUtils.HdoDebugWarning("TextPanelWorker : DisplayText - no message text on " + gameObject.name);
            return;
        }
        message.text = show ? text : string.Empty;
        // A message on this object itself is only emptied, so the panel stays active.
        if (message.gameObject != gameObject)
        {
            message.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// The magnifier marks the words still to find; a marked word can be clicked to see its item
    /// (GameButtonsPanel.textItemClick).
    /// </summary>
    public void HighlighteWords(bool highlight)
    {
        foreach (GameObject word in words)
        {
            TaskObjectScript script = word.GetComponent<TaskObjectScript>();
            bool isMarked = highlight && !script.IsPicked;
            script.TextObject.GetComponent<Text>().color = isMarked ? highlightColor : wordsColor;
            Button button = word.GetComponent<Button>();
            if (button != null)
            {
                button.interactable = isMarked;
            }
        }
    }

    private void OnWordClick(GameObject word)
    {
        if (GameButtonsPanel.Instance != null)
        {
            GameButtonsPanel.Instance.textItemClick(word.name);
        }
    }

    private Text GetMessageText()
    {
        return messageText != null ? messageText : GetComponent<Text>();
    }
}
