/*
 * When an object named Player enters the trigger, this sets the dialog text by prop type, hides
 * the pickup, stores it as PropPup, shows PropsDia, zeroes the joystick colour alphas and pauses
 * time.
 */
using UnityEngine;
using UnityEngine.UI;

public class PropsPickUp : MonoBehaviour
{
    public Props propType;
    public Text DiaText;
    // Use this for initialization
    void Start ()
    {
		
    }
    private void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player")
        {
            // Any value other than cash gets the health message.
            if (propType.Equals(Props.cash))
            {
                DiaText.text = "Watch vedio and get Cash in the box you collected...";
            }
            else
            {
                DiaText.text = "Watch vedio and get Health in the box you collected...";
            }

            // The rest of the method still runs after this object is deactivated.
            gameObject.SetActive(false);
            Game_Controller.Instance.PropsDia.SetActive(true);
            Game_Controller.Instance.PropPup = gameObject;
            Game_Controller.Instance.JoyPad.GetComponent<EasyJoystick>().areaColor.a = 0;
            Game_Controller.Instance.JoyPad.GetComponent<EasyJoystick>().touchColor.a = 0;
            Time.timeScale = 0f;


        }
    }
}
