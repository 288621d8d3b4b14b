/*
 * Pauses play and opens the props reward dialog when the object named Player enters this trigger,
 * storing this pickup for the reward.
 */
using UnityEngine;

public class PropsDiaCall : MonoBehaviour {

	public Game_Controller GC;
	void OnTriggerEnter(Collider coli)
	{
		if (coli.gameObject.name == "Player")
		{
			GC.PropsDia.SetActive(true);
			GC.JoyPad.GetComponent<EasyJoystick>().areaColor.a =0f;
			GC.JoyPad.GetComponent<EasyJoystick>().touchColor.a = 0f;
			GC.PropPup = this.gameObject;
			Time.timeScale=0;
		}
	}
}
