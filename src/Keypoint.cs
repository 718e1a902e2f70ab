using System;
using UnityEngine;

/// <summary>
/// One step of a scripted animation (AnimatedItemController, LoadscreenImageAndTextManager): what
/// the object looks like when the step ends. -1 in scale or alpha and (-1,-1,-1) in pos mean
/// "unchanged".
/// </summary>
[Serializable]
public class Keypoint
{
    public float deltaTime;         // length of the step in seconds; 0 waits for a tap
    public float scale;
    public float alpha;
    public Vector3 pos;
    public int isDeltaDistanceX;    // 1: pos.x is measured from where the step starts
    public int isDeltaDistanceY;    // 1: pos.y is measured from where the step starts
    public bool isFixed;            // the step animates; otherwise it only waits
    public int number;              // number of the step among the script's "time" steps, 0 for the others
    public float rotate;            // degrees turned during the step
    public string image;            // sprite shown from this step on, empty for none

    public Keypoint(float deltaTime, float scale, float alpha, Vector3 pos, int isDeltaDistanceX, int isDeltaDistanceY, bool isFixed, int number, float rotate, string image)
    {
        this.deltaTime = deltaTime;
        this.scale = scale;
        this.alpha = alpha;
        this.pos = pos;
        this.isDeltaDistanceX = isDeltaDistanceX;
        this.isDeltaDistanceY = isDeltaDistanceY;
        this.isFixed = isFixed;
        this.number = number;
        this.rotate = rotate;
        this.image = image;
    }

    public override string ToString()
    {
        return "Keypoint #" + number + " dt=" + deltaTime + " scale=" + scale + " alpha=" + alpha + " pos=" + pos +
            " delta=" + isDeltaDistanceX + "," + isDeltaDistanceY + " fixed=" + isFixed + " rotate=" + rotate + " image=" + image;
    }
}
