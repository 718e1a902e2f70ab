/*
 * Rotates puzzle pieces. A tap anywhere in the "Items" rect selects the nearest active piece,
 * which turns by GameLogicPuzzle.rotationAngle in rounded steps of PuzzleRotationAngleSpeed. After
 * the turn, the piece's slot in puzzlesRot, indexed by the piece's numeric name, is set to 1 when
 * the piece is upright and to 0 otherwise. GameLogicPuzzle then rechecks all pieces.
 */
using hdoplatform.domain;
using UnityEngine;
using UnityEngine.EventSystems;

public class PuzzlePick : MonoBehaviour
{

    private bool rotat = false;
    private bool isRotating = false;

    public void PuzzlePush()
    {
        RectTransform rt = GameObject.Find("Items").GetComponent<RectTransform>();
        Vector2 pressPoint;
        Vector2 mouse = Input.mousePosition;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, mouse, null, out pressPoint);
        // Shifts the local point by pivot times size, so coordinates are measured from the rect's
        // bottom-left corner. Example: an 800×600 rect with a centred pivot maps local (0, 0) to
        // (400, 300).
        Vector2 localPos = new Vector2(pressPoint.x + (rt.pivot.x * rt.rect.width), pressPoint.y + (rt.pivot.y * rt.rect.height));

        float distMin = float.MaxValue;
        GameObject itemSel = null;
        System.Collections.Generic.List<GameObject> pieces = new System.Collections.Generic.List<GameObject>();

        if (GameLogicPuzzle.Instance != null && GameLogicPuzzle.Instance.allActiveItems != null)
        {
            for (int i = 0; i < GameLogicPuzzle.Instance.allActiveItems.Count; i++)
            {
                GameObject piece = GameLogicPuzzle.Instance.allActiveItems[i].gameObject;
                if (piece != null)
                    pieces.Add(piece);
            }
        }
        for (int i = 0; i < pieces.Count; i++)
        {
            GameObject piece = pieces[i];

            if (piece != null)
            {

                RectTransform item = piece.GetComponent<RectTransform>();
                // Applies the same pivot shift to the piece's localPosition, so the tap and the
                // piece are compared in one coordinate frame.
                Vector2 itemCoords = new Vector2(item.localPosition.x + (rt.pivot.x * rt.rect.width), item.localPosition.y + (rt.pivot.y * rt.rect.height));
                float distance = Vector2.Distance(itemCoords, localPos);
                Debug.Log("distance " + distance);
                if (distance < distMin)
                {
                    distMin = distance;
                    itemSel = piece;
                }
            }

        }
        // Without any active pieces nothing turns.
        if (itemSel == null)
            return;
        Debug.Log(itemSel.name);
        // The turn runs on the nearest piece's own PuzzlePick, which need not be the component
        // that received the tap.
        itemSel.GetComponent<PuzzlePick>().RotatePuzzle();
    }

    public void RotatePuzzle()
    {
        // isRotating blocks new turns until the current one finishes.
        if (!isRotating)
        {
            if (AppController.Instance.AudioManager.RotateSource != null)
            {
                AppController.Instance.AudioManager.PlayRotate();
            }

            // Set before the turn starts: a turn that ends without yielding clears it at once.
            isRotating = true;
            StartCoroutine(MoveRotate());
        }
    }

    /// <summary>
    /// Example: start 0, rotationAngle 90, step 10. Steps continue while 85 &gt; z, so the piece
    /// stops at 90.
    /// </summary>
    private System.Collections.IEnumerator MoveRotate()
    {
        
        float startRotate = gameObject.transform.eulerAngles.z;

        HdoUtils.HdoDebugOut("Puzzle:: startRotate: " + startRotate);
        
        while (startRotate + GameLogicPuzzle.Instance.rotationAngle - AppController.Instance.GUIParams.Timings.PuzzleRotationAngleSpeed / 2d > gameObject.transform.eulerAngles.z)
        {
            float targetAngle = Mathf.Round(gameObject.transform.eulerAngles.z + AppController.Instance.GUIParams.Timings.PuzzleRotationAngleSpeed);

            gameObject.transform.eulerAngles = new Vector3(0, 0, targetAngle);

            // eulerAngles wraps into 0–360, so a turn that passes 360 reads below its start and
            // ends here. Example: start 270 reaching 360 reads 0, and 0 − 270 < 0.
            if (gameObject.transform.eulerAngles.z - startRotate < 0)
                break;
            yield return new WaitForSeconds(Time.deltaTime * 0.1f);
        }

        //fix finish element angle
        float endRotation = Mathf.Round(gameObject.transform.eulerAngles.z);
        HdoUtils.HdoDebugOut("Puzzle:: endRotation: " + endRotation);
        gameObject.transform.eulerAngles = new Vector3(0, 0, endRotation);

        double delta = Mathf.Abs(endRotation % 360);
        double limit = AppController.Instance.GUIParams.Timings.PuzzleRotationAngleSpeed / 2d;
        // Angles within half a step of 0 or 360 count as placed. The name must parse as an
        // integer: piece "3" writes index 2.
        if (delta < limit || delta > 360 - limit)
        {
            HdoUtils.HdoDebugOut("Puzzle:: placed");
            GameLogicPuzzle.Instance.puzzlesRot[int.Parse(gameObject.name) - 1] = 1;
        }
        else
        {
            HdoUtils.HdoDebugOut("Puzzle:: rotated");
            GameLogicPuzzle.Instance.puzzlesRot[int.Parse(gameObject.name) - 1] = 0;
        }

        isRotating = false;
        GameLogicPuzzle.Instance.CheckPuzzleRotation();

        StopCoroutine(MoveRotate());
    }
}
