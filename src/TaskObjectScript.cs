using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of the word panel (TextPanelWorker). The entry's GameObject is named after the item
/// to find; Count is how many copies of it are still to be found.
/// </summary>
public class TaskObjectScript : MonoBehaviour
{
    public GameObject TextObject;   // child with the Text that shows the word
    public GameObject ImageObject;  // child with the Image that shows the item on find-by-image levels

    public string Word;             // the translated name shown on the panel
    public int Count = 1;
    public bool IsPicked = false;   // the last copy was found; the entry is removed a moment later

    /// <summary>
    /// Shows the word, followed by the copies left when more than one is to be found, e.g.
    /// "Key (3)".
    /// </summary>
    public void UpdateText()
    {
        Text text = TextObject.GetComponent<Text>();
        text.text = Count > 1 ? Word + " (" + Count + ")" : Word;
    }
}
