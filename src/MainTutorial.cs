/*
 * Activates the third entry of Panels; fewer than three entries throw.
 */
using UnityEngine;

public class MainTutorial : MonoBehaviour
{
    public GameObject[] Panels;

    public void Active_Panel3()
    {
        Panels[2].SetActive(true);
    }
}
