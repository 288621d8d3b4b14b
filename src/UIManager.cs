using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gameplay buttons that the newer scripts show and hide, the tip text, messages and the
/// database panel.
/// </summary>
public class UIManager : MonoBehaviour
{
    public GameObject[] buttons;
    public Text levelTipsText;
    public Text messageText;
    public GameObject databasePanel;

    public void ChangeBtnState(string btnName, bool state)
    {
        foreach (GameObject btn in buttons)
        {
            if (btn.name == btnName)
            {
                btn.SetActive(state);
            }
        }
    }

    public IEnumerator DisplayMessage(string message, float seconds)
    {
        messageText.text = message;
        messageText.gameObject.SetActive(true);
        yield return new WaitForSeconds(seconds);
        messageText.gameObject.SetActive(false);
    }
}
