using UnityEngine;

/// <summary>
/// Added by GameLogicFind and GameLogicFindPair to the parent of "Items", whose Button calls
/// OnBackgroundTap for a tap on the empty background. The random taps themselves are counted in
/// the game logic's Update, so this does not count them again.
/// </summary>
public class BackCatcher : MonoBehaviour
{
    /// <summary>
    /// A tap beside the items ends the magnifier's word marking, as a tap on an item does
    /// (PickItem.Pick).
    /// </summary>
    public void OnBackgroundTap()
    {
        HdoUtils.HdoDebugOut("BackCatcher : OnBackgroundTap");
        if (GameButtonsPanel.Instance != null)
        {
            GameButtonsPanel.Instance.DarkItem();
        }
    }
}
