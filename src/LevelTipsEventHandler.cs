/*
 * While enabled, listens to GameManager.showTip. The first time the broadcast index equals
 * tipIndex, it writes its own message into the level tips text, shows it and advances
 * GameManager.currentLevelGuideIndex.
 */
using UnityEngine;

public class LevelTipsEventHandler : MonoBehaviour
{
    public bool isShownTip;
    public int tipIndex;
    public string message;

    private void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled or destroyed handler is never
        // called.
        GameManager.showTip += ShowATip;
    }

    private void OnDisable()
    {
        GameManager.showTip -= ShowATip;
    }

    void ShowATip(int index)
    {
        // isShownTip makes this one-shot: repeating a broadcast with the same index changes
        // nothing.
        if (index == tipIndex && !isShownTip)
        {
            print("SOMETHING ");            
            GameManager.Instance.uiManager.levelTipsText.text = message;
            GameManager.Instance.uiManager.levelTipsText.gameObject.SetActive(true);
            GameManager.Instance.currentLevelGuideIndex++;
            print(GameManager.Instance.currentLevelGuideIndex);
            isShownTip = true;
        }
    }
}
