/*
 * Each frame, Update moves all Vehicles forward at 7.5 units per second with no start flag and
 * gives any vehicle named Helicopter extra speed, while fader triggers and Next_Anim hand over to
 * the next shot.
 */
using UnityEngine;

public class Cam_Anim5 : MonoBehaviour
{
    public GameObject[] Vehicles;
	public GameObject Fader;
    public GameObject Next;
    // Use this for initialization
    void Start ()
    {
		
    }



    // Update is called once per frame
    void Update ()
    {

        foreach (GameObject vehicle in Vehicles)
        {
            vehicle.gameObject.transform.Translate(Vector3.forward *  Time.deltaTime * 7.5f);
            if(vehicle.gameObject.name == "Helicopter")
            {
                // This adds to the first move, so a Helicopter covers 7.5 + 6 = 13.5 units per
                // second, and the name must match exactly.
                vehicle.gameObject.transform.Translate(Vector3.forward * Time.deltaTime * 6f);
            }
        }
    }

	public void FadeIn()
    {
        Fader.GetComponent<Animator>().SetTrigger("FadeIn");

    }
    public void FadeOut()
    {
        Fader.GetComponent<Animator>().SetTrigger("FadeOut");
    }
    public void Next_Anim()
    {

        Next.SetActive(true);
        gameObject.transform.parent.gameObject.SetActive(false);

    }


}
