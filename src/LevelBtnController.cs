using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class holds only references. MainMenuManager swaps the sprite and lock icon and drives the
/// circle fill.
/// </summary>
public class LevelBtnController : MonoBehaviour
{
    public GameObject lockImage;
    public Image circleImage;
    public Sprite blackWhiteImg, coloredImg;

    // Start is called before the first frame update
    void Start()
    {
        
    }
}
