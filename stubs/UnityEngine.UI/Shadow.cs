// Stand-in for Unity's UnityEngine.UI.BaseMeshEffect, Shadow and Outline (engine host program; not
// rebuilt, plain working replacement): nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
    }

    public class Shadow : BaseMeshEffect
    {
    }

    public class Outline : Shadow
    {
    }
}
