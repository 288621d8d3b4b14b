// Stand-in for the third-party minimap asset's item (bl_MiniMapItem): the marker an object shows on
// the minimap.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
    /// <summary>Removes the minimap item; the flag asks for it at once.</summary>
    public void DestroyItem(bool immediate)
    {
        if (immediate) DestroyImmediate(this);
        else Destroy(this);
    }
}
