// Stand-in for Unity's Standard Assets image effect ScreenOverlay (the night-vision tint on the
// player camera). Nothing is rendered here; the player switches it on and off.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ScreenOverlay : MonoBehaviour
    {
    }
}
