/*
 * Filters UI raycasts on an Image by the alpha of its sprite's texture. A hit counts only when
 * some texel in a square around the mapped hit point has alpha above AlphaThreshhold. Simple and
 * Sliced images get their own mappings from the rect into texture coordinates; other types use the
 * Simple one. The square's half-size comes from screen DPI, or is 1 texel when a GameLogicPuzzle
 * exists. An unreadable texture makes the filter log, remove itself and reject the hit.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{

    /// <summary>
    /// The mask image acts not only as a graphic but as a template for Raycasting
    /// The higher the alpha value the more it acts as a raycast mask.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(Image))]
    [AddComponentMenu("UI/Extensions/Raycast Mask")]
    public class RaycastMask : MonoBehaviour, ICanvasRaycastFilter
    {
        #region Private Values

        /// <summary>
        /// Cached in Start and read on every raycast check.
        /// </summary>
        private Image _image;
        /// <summary>
        /// Re-read from the image on each check, so a changed sprite is sampled.
        /// </summary>
        private Sprite _sprite;
        #endregion Private Values
        #region Public Values
        /// <summary>
        /// this is the mask threshold a value between 0 and 1
        /// a pixel near the hit point must have a higher alpha for the raycast to count; 0 accepts every raycast
        /// </summary>
        public float AlphaThreshhold = 0.2f;

        /// <summary>
        /// Half-size, in texels, of the square sampled around the hit point; recomputed on each
        /// check.
        /// </summary>
        private Vector2 Size;
        #endregion Public Values
        #region Private Functions

        private void Start()
        {
            _image = GetComponent<Image>();
        }
        #endregion Private Functions
        #region ICanvasRaycast Functions

        /// <summary>
        /// Given a point and a camera is the raycast valid.
        /// </summary>
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return IsRaycastLocationValid(sp, eventCamera, false);
        }

        /// <summary>
        /// Given a point and a camera is the raycast valid
        /// </summary>
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera, bool isCalledFormBackCatherScript)
        {
            // A zero threshold accepts every hit without reading the texture.
            if (AlphaThreshhold == 0)
                return true;
            if (AlphaThreshhold >= 0.25f) Size = new Vector2(2, 2);

            _sprite = _image.sprite;
            RectTransform trans = (RectTransform)transform;
            Vector2 localPos = sp;
            Vector2 tempLocalPos = sp;

            if (!isCalledFormBackCatherScript)
            {
                RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, sp, eventCamera, out tempLocalPos);
                localPos = new Vector2(tempLocalPos.x + trans.pivot.x * trans.rect.width, tempLocalPos.y + trans.pivot.y * trans.rect.height);
            }
            Rect spriteRect = _sprite.textureRect;
            Rect rect = trans.rect;
            int x = 0;
            int y = 0;
            switch (_image.type)
            {
                case Image.Type.Simple:
                    {
                        // Linear mapping. Example: spriteRect x 0, width 256, rect width 128,
                        // localPos.x 64 gives x = 128.
                        x = Mathf.FloorToInt(spriteRect.x + (spriteRect.width * localPos.x / rect.width));
                        y = Mathf.FloorToInt(spriteRect.y + (spriteRect.height * localPos.y / rect.height));
                    }
                    break;

                case Image.Type.Sliced:
                    {
                        var border = _sprite.border;
                        // Border regions map one to one and the middle is stretched. Example:
                        // borders 10 and 10, rect width 200, sprite width 60, localPos.x 105 gives
                        // 10 + 95 / 180 * 40 ≈ 31 past spriteRect.x.
                        if (localPos.x < border.x)
                        {
                            x = Mathf.FloorToInt(spriteRect.x + localPos.x);
                        }
                        else if (localPos.x > (rect.width - border.z))
                        {
                            x = Mathf.FloorToInt(spriteRect.x + spriteRect.width - (rect.width - localPos.x));
                        }
                        else
                        {
                            x = Mathf.FloorToInt(spriteRect.x + border.x + ((localPos.x - border.x) / (rect.width - border.x - border.z) * (spriteRect.width - border.x - border.z)));
                        }

                        if (localPos.y < border.y)
                        {
                            y = Mathf.FloorToInt(spriteRect.y + localPos.y);
                        }
                        else if (localPos.y > (rect.height - border.w))
                        {
                            y = Mathf.FloorToInt(spriteRect.y + spriteRect.height - (rect.height - localPos.y));
                        }
                        else
                        {
                            y = Mathf.FloorToInt(spriteRect.y + border.y + ((localPos.y - border.y) / (rect.height - border.y - border.w) * (spriteRect.height - border.y - border.w)));
                        }
                    }
                    break;

                default:
                    x = Mathf.FloorToInt(spriteRect.x + (spriteRect.width * localPos.x / rect.width));
                    y = Mathf.FloorToInt(spriteRect.y + (spriteRect.height * localPos.y / rect.height));
                    break;
            }

            try
            {
                // Half-size is DPI / 5 / canvas scale. Example: DPI 160 and scale 2 give 16
                // texels, a square up to 33x33. An object named LevelPanel under a CanvasScaler
                // must exist.
                Size = new Vector2(hdoplatform.domain.AppController.Instance.GUIParams.DPI / 5f / GameObject.Find("LevelPanel").transform.GetComponentInParent<CanvasScaler>().scaleFactor, hdoplatform.domain.AppController.Instance.GUIParams.DPI / 5f / GameObject.Find("LevelPanel").transform.GetComponentInParent<CanvasScaler>().scaleFactor);
                if ( GameLogicPuzzle.Instance != null ) Size = new Vector2(1f, 1f);
                int startX = (int)Size.x;
                int startY = (int)Size.y;
                float alphaThreshHoldCache = AlphaThreshhold;

                // Clamped to the whole texture's bounds, not to the sprite's textureRect, so near
                // an atlas edge it can sample neighbouring sprites.
                int StartX = Mathf.Max(0, x - startX);
                int EndX = Mathf.Min(x + startX, _sprite.texture.width - 1);
                int StartY = Mathf.Max(0, y - startY);
                int EndY = Mathf.Min(y + startY, _sprite.texture.height - 1);

                Color[] col = _sprite.texture.GetPixels(StartX, StartY, EndX - StartX + 1, EndY - StartY + 1);

                foreach (Color color in col)
                {
                    // Any single texel strictly above the threshold accepts the hit.
                    if (color.a > alphaThreshHoldCache)
                        return true;
                }

                return false;
            }
            catch (UnityException e)
            {
                HdoUtils.HdoDebugError("TIMETRAP RaycastMask: Texture " +_sprite.texture.name + " is not readable with exeption: " + e );
                Destroy(this);
                return false;
            }
        }

        #endregion ICanvasRaycast Functions
    }
}
