// Stand-in for the Asset Store component Particle2DUGUI (third-party asset; not rebuilt, empty replacement: the game only looks it up with GetComponent).
using UnityEngine.UI;

/// <summary>A UI particle effect; nothing is drawn, so it has no members of its own.</summary>
public class Particle2DUGUI : MaskableGraphic
{
}
