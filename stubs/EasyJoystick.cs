// Stand-in for the third-party on-screen joystick asset (EasyJoystick). Only the colours the
// scripts fade are here; touch input does not exist on this host.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
    public Color areaColor = new Color(1f, 1f, 1f, 1f);
    public Color touchColor = new Color(1f, 1f, 1f, 1f);
}
