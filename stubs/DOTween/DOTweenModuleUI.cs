// Stand-in for DOTween's UI module, DG.Tweening.DOTweenModuleUI (third-party library; not rebuilt, plain working replacement written from the game's calls).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        /// <summary>Fades the alpha of the Text's color to endValue.</summary>
        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration,
                () => { from = target.color.a; },
                t =>
                {
                    Color c = target.color;
                    c.a = from + (endValue - from) * t;
                    target.color = c;
                });
        }
    }
}
