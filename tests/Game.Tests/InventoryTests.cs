/*
 * Starts at the level with build index 6 and checks that found items move into tray cells, that
 * dragging the key and oiler onto their places ends the level, and that the editor menu's Generate
 * builds that level's items. FindAll clicks items by name instead of tapping them and waits 2 s
 * after each. Parent reads the parent name of an object found by name to tell where a piece ended
 * up.
 */
using System.Linq;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The inventory level (Lock, build index 6) and the level generator.</summary>
public class InventoryTests : GameTest
{
    static GameLogicFind Find { get { return GameLogicFind.Instance; } }

    static string Parent(string name) { return GameObject.Find(name).transform.parent.name; }

    /// <summary>
    /// The cap of 20 passes ends the loop if the level never reports itself empty.
    /// </summary>
    void FindAll()
    {
        for (int i = 0; i < 20 && !Find.isNullItems; i++)
            Play("click " + Find.activeItems[0].name, "wait 2");
    }

    [Fact]
    public void FoundItemsLandInTheTrayAndBothPiecesOnTheLockEndTheLevel()
    {
        StartAt(6);
        FindAll();
        Assert.Equal("Cell0", Parent("Oiler"));
        Assert.Equal("Well done!", Find.TextPanel.GetComponent<TextPanelWorker>().messageText.text);

        // Each drag gets a wait so its move finishes before the next drag starts.
        Play("drag key_silver KeyHole", "wait 2", "drag Oiler OilPlace", "wait 1");
        Assert.Equal("KeyHole", Parent("key_silver"));
        Assert.Equal("OilPlace", Parent("Oiler"));
        Assert.Equal("key_silver", GameObject.Find("key_silver").GetComponent<Image>().sprite.name);   // Images/Lock
        // The lock's image is swapped: lock2 is opaque and lock is clear, compared to two
        // decimals.
        Assert.Equal(1f, GameObject.Find("lock2").GetComponent<Image>().color.a, 2);
        Assert.Equal(0f, GameObject.Find("lock").GetComponent<Image>().color.a, 2);
        Assert.True(RepositoryCatcher.Instance.endGame);

        Play("wait 2");
        Assert.Equal("end3", GameObject.Find("end").GetComponent<Image>().sprite.name);
        Assert.NotNull(GameObject.Find("EndDialog"));
        // The tray's clock shows only when nothing is to find at its start, so the time is 0 and
        // the score is the time bonus alone.
        Assert.Equal(0, AppController.Instance.ScoreValue);
        // The level score is 0, so the end score is the time bonus alone.
        Assert.InRange(EndScreenController.Instance.score, 9000, 9500);
        Assert.Equal(3, AppController.GetStarsForLevel(6));
    }

    [Fact]
    public void TheTrayWaitsForTheFindsAndAPieceDroppedOffItsPlaceGoesBack()
    {
        StartAt(6);
        // A drag before the finds leaves the key in its tray cell.
        Play("drag key_silver KeyHole", "wait 2");
        Assert.Equal("Cell1", Parent("key_silver"));

        FindAll();
        // The key is dropped on the wrong place and then on an empty spot, and the oiler on the
        // key hole. Each returns to its cell.
        Play("drag key_silver OilPlace", "wait 2", "drag key_silver 960 900", "wait 2", "drag Oiler KeyHole", "wait 2");
        Assert.Equal("Cell1", Parent("key_silver"));
        Assert.Equal("Cell0", Parent("Oiler"));
        Assert.Equal("key_silver", GameObject.Find("key_silver").GetComponent<Image>().sprite.name);   // Images/Repository
        Assert.True(RepositoryCatcher.Instance.slots.All(slot => slot.GetComponent<PlaceKeysController>().keyAtThePlace == null));
        Assert.False(RepositoryCatcher.Instance.endGame);
    }

    [Fact]
    public void GenerateBuildsTheItemsOfTheLevelsXmlUnderTheCanvas()
    {
        StartAt(6);
        Play("menu Generator Generate");
        GenerationItems generator = Object.FindObjectOfType<GenerationItems>();

        // The generator's items appear in the order the level's XML lists them, with their sprite,
        // size and anchored position.
        Assert.Equal(new[] { "lock", "lock2", "keysilver" }, generator.items.Select(item => item.name));
        GameObject keysilver = generator.items[2];
        Assert.Equal("Items", keysilver.transform.parent.name);
        Assert.Equal("keysilver", keysilver.GetComponent<Image>().sprite.name);
        RectTransform rect = keysilver.GetComponent<RectTransform>();
        Assert.Equal(new Vector2(14, 14), rect.sizeDelta);
        Assert.Equal(new Vector2(890, -530), rect.anchoredPosition);
    }
}
