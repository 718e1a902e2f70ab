/*
 * Static logging helpers that prefix each message with the game time, print it to the Unity
 * console only in debug builds, and always add it to the Crashlytics log. The three methods differ
 * only in console log level.
 */
using UnityEngine;
using hdoplatform.domain;

/** 
 * HdoUtils provides some common functions and constants which can be used from any 
 * other script
 * */

public class HdoUtils: MonoBehaviour {

    public static void HdoDebugOut (object msg)
    {
        // The "00.00" format pads to two integer digits, e.g. 3.456 becomes "03.46".
        msg = Time.time.ToString("00.00") + " | " + msg;
        if (AppController.isDebugBuild)
        {
            Debug.Log(msg);
        }
        Fabric.Crashlytics.Crashlytics.Log(msg.ToString());
    }

    public static void HdoDebugError(object msg)
    {
        msg = Time.time.ToString("00.00") + " | " + msg;
        Fabric.Crashlytics.Crashlytics.Log(msg.ToString());
        if (AppController.isDebugBuild)
        {
            Debug.LogError(msg);
        }
    }

    public static void HdoDebugWarning(object msg)
    {
        msg = Time.time.ToString("00.00") + " | " + msg;
        Fabric.Crashlytics.Crashlytics.Log(msg.ToString());
        if (AppController.isDebugBuild)
        {
            Debug.LogWarning(msg);
        }
    }
}
