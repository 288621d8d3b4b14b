using UnityEngine;

/// <summary>
/// A mission-2 level: which body the player plays, and the level's end once its main task is done.
/// </summary>
public class FurtherLevelHandler : MonoBehaviour
{
    public enum PlayerType
    {
        thief,
        hero,
        policeMan
    }

    public PlayerType playerType;

    void Awake()
    {
        Singleton<GameController>.Instance.levelHandler = this;
    }

    public void MaintaskAchieved()
    {
        Singleton<GameController>.Instance.gameControllerJalvabex.GameCompleteOfNewLevels();
    }
}
