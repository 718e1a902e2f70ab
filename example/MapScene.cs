using System.Collections.Generic;
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 1, the map.
/// </summary>
static partial class Scenes
{
    // ---- scene 1: the map

    static void MainMenu()
    {
        Build.EventSystem();
        GameObject canvas = Build.Canvas("MapCanvas");
        Build.Image(Build.Panel("MapBackground", canvas), "map_background");
        GameObject indicator = Build.Inactive(Build.Ui("ActivityIndicator", canvas, 960, 540, 100, 100));
        Build.Image(indicator, "activity_indicator");
        for (int i = 0; i < Levels.Length + 1; i++)
        {
            // Button n loads build index n + 1, so Level1Button opens the first level.
            GameObject button = Build.Ui("Level" + i + "Button", canvas, 300 + i * 300, 540, 200, 200);
            if (i == 0) button.SetActive(false);
            SelectLevel select = button.AddComponent<SelectLevel>();
            Build.Button(button, select.OpenSelectedLevel);
            select.whiteBackground = Build.Inactive(Build.Ui("Highlight", button, 100, 100, 220, 220));
            Build.Image(select.whiteBackground, "level_highlight");
            select.lockImage = Build.Ui("Lock", button, 100, 100, 80, 80);
            Build.Image(select.lockImage, "level_lock");
            select.starsImage = Build.Inactive(Build.Ui("Stars", button, 100, 20, 180, 60));
            Build.Image(select.starsImage, "stars_0");
            select.countText = Build.Ui("Count", button, 100, 180, 180, 40);
            Build.Text(select.countText, (i).ToString());
            select.activityIndicator = indicator;
            select.oneStar = Build.Art("stars_1", 180, 60);
            select.twoStar = Build.Art("stars_2", 180, 60);
            select.threeStar = Build.Art("stars_3", 180, 60);
        }
    }
}
