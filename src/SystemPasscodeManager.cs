using UnityEngine;

/// <summary>
/// The level's main system password and whether the player has collected its file.
/// </summary>
public class SystemPasscodeManager : MonoBehaviour
{
    public static SystemPasscodeManager Instance;

    public bool PasswordCollected;
    public string mainSystemPassword;

    void Awake()
    {
        Instance = this;
    }

    public string GetMainSystemPassword
    {
        get { return mainSystemPassword; }
    }
}
