using UnityEngine;

/// <summary>
/// Keeps the player camera's rig at its normal place behind the player, or at its close place while
/// in cover.
/// </summary>
public class Camera_Follow : MonoBehaviour
{
    public Transform Target;
    public Vector3 normalOffset = new Vector3(0f, 3f, -5f);
    public Vector3 closeOffset = new Vector3(0f, 1.8f, -2f);
    public bool Close;

    void Update()
    {
        if (Target)
        {
            transform.position = Target.position + (Close ? closeOffset : normalOffset);
        }
    }

    public void Change_CamPos()
    {
        Close = !Close;
    }

    public void ReturnMode()
    {
        Close = false;
    }
}
