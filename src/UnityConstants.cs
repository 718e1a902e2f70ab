/*
 * Groups text layout presets and timing defaults. TextParameters is a struct whose init methods
 * fill every field with values for phones, tablets or PC. The three share font, colour and most
 * sizes, and differ in word, task-panel and dialog button sizes. Timings sets its two values in
 * its constructor.
 */
using UnityEngine;

/**
 * UnityConstants declares all constants which are used in Unity context
 * */

public struct TextParameters  {

    public string DefaultFont;
    public Color DefaultTextColor;
    
    public int ScopeSize;
    
    public int WordsTextSize;
    public int TaskPanelTextSize;
    public int DownMessageTextSize;
    public int HintTimerSize;
    
    public int HolderScoreSize;
    public int HolderMultiSize;
    
    public int DialogOkTextSize;
    public int DialogCancelTextSize;
    public int DialogStr1Size;
    public int DialogStr2Size;

    public int FirstScreenTextSize;
    
    /// <summary>
    /// As TextParameters is a struct, calling an init method on a copy leaves the original
    /// unchanged; call it on the stored variable.
    /// </summary>
    public void initForPhones()
    {
      DefaultFont = "Fonts/NotoSans-Regular";
      DefaultTextColor = new Color(1, 1f, 0.8784314f, 1);
        ScopeSize = 20;
        // Phones get the largest word and task-panel sizes: 30, against 20 on tablets and 15 on
        // PC.
        WordsTextSize = 30;
        TaskPanelTextSize = 30;
        DownMessageTextSize = 30;
        HintTimerSize = 24;
        HolderScoreSize = 18;
        HolderMultiSize = 16;
        DialogOkTextSize = 18;
        DialogCancelTextSize = 18;
        DialogStr1Size = 18;
        DialogStr2Size = 18;
        FirstScreenTextSize = 16;
    }
    
    public void initForTablets()
    {
        DefaultFont = "Fonts/NotoSans-Regular";
        DefaultTextColor = new Color(1, 1f, 0.8784314f, 1);
        ScopeSize = 20;
        WordsTextSize = 20;
        TaskPanelTextSize = 20;
        DownMessageTextSize = 30;
        HintTimerSize = 24;
        HolderScoreSize = 18;
        HolderMultiSize = 16;
        // Dialog buttons are 20 here and on PC but 18 on phones.
        DialogOkTextSize = 20;
        DialogCancelTextSize = 20;
        DialogStr1Size = 18;
        DialogStr2Size = 18;
        FirstScreenTextSize = 16;
    }
    
    public void initForPC()
    {
        DefaultFont = "Fonts/NotoSans-Regular";
        DefaultTextColor = new Color(1, 1f, 0.8784314f, 1);
        ScopeSize = 20;
        WordsTextSize = 15;
        TaskPanelTextSize = 15;
        DownMessageTextSize = 30;
        HintTimerSize = 24;
        HolderScoreSize = 18;
        HolderMultiSize = 16;
        DialogOkTextSize = 20;
        DialogCancelTextSize = 20;
        DialogStr1Size = 18;
        DialogStr2Size = 18;
        FirstScreenTextSize = 16;
    }
}

/// <summary>
/// Timings is a class, so each new Timings() starts at 2000 and 6.
/// </summary>
public class Timings {
    // Time to scroll menu to selected level/category
    public float MenuSpeed;

    // Time to apply one tip angle
    // set default value for playModeFind - rotation angle
    public float PuzzleRotationAngleSpeed;

    // default constructor
    public Timings() {
        MenuSpeed = 2000.0f;
        PuzzleRotationAngleSpeed = 6.0f;
    }
}
