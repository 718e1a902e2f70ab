using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List helpers for picking the items of a find level. An item's "image name" is its sprite name
/// as GUIHelper.GetSpriteName gives it, so a copy ("_copy" sprite) has the name of its source.
/// </summary>
public static class ItemsHelper
{
    /// <summary>
    /// The image name of every item, in list order; copies give the same name more than once.
    /// </summary>
    public static List<string> GetElementsImageNames(List<GameObject> items)
    {
        List<string> names = new List<string>();
        foreach (GameObject item in items)
        {
            if (item != null)
            {
                names.Add(GUIHelper.GetSpriteName(item));
            }
        }
        return names;
    }

    /// <summary>
    /// Adds the image name of each item that the list does not hold yet.
    /// </summary>
    public static void AddUniqueObjectImageNamesToList(List<string> names, List<GameObject> items)
    {
        foreach (GameObject item in items)
        {
            if (item == null) continue;
            string imageName = GUIHelper.GetSpriteName(item);
            if (!names.Contains(imageName))
            {
                names.Add(imageName);
            }
        }
    }

    /// <summary>
    /// Sorts the items into those whose image name is in playedNames and the rest; the order of
    /// allItems is kept in both lists.
    /// </summary>
    public static void SplitItemsObjsByImageNames(List<string> playedNames, List<GameObject> allItems, List<GameObject> nonPlayed, List<GameObject> played)
    {
        foreach (GameObject item in allItems)
        {
            if (item == null) continue;
            if (playedNames != null && playedNames.Contains(GUIHelper.GetSpriteName(item)))
            {
                played.Add(item);
            }
            else
            {
                nonPlayed.Add(item);
            }
        }
    }

    /// <summary>
    /// Every item whose GameObject name is itemName, in list order.
    /// </summary>
    public static List<GameObject> GetElementsWithName(List<GameObject> items, string itemName)
    {
        List<GameObject> result = new List<GameObject>();
        foreach (GameObject item in items)
        {
            if (item != null && item.name == itemName)
            {
                result.Add(item);
            }
        }
        return result;
    }

    public static void RemoveListFromList(List<GameObject> list, List<GameObject> toRemove)
    {
        foreach (GameObject item in toRemove)
        {
            list.Remove(item);
        }
    }

    /// <summary>
    /// Shuffles the list in place (Fisher-Yates), using Unity's Random.
    /// </summary>
    public static void RandomizeList<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }
}
