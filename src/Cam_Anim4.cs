/*
 * Moves the prisoner and every dog forward together at 3 units per second from the first frame,
 * because Run starts true, while fader triggers and Next_Anim hand over to the next shot.
 */
using UnityEngine;

public class Cam_Anim4 : MonoBehaviour
{
    public GameObject Prisoner;
    public GameObject Fader;
    public GameObject Next;
    public GameObject[] Dogs;
    bool Run=true;

    // Use this for initialization
    void Start ()
    {
        // Sets the prisoner's animation playback to normal speed before the movement begins.
        Prisoner.GetComponent<Animator>().speed = 1;

    }

    // Update is called once per frame
    void Update ()
    {
        if(Run)
        {
            Prisoner.transform.Translate(Vector3.forward * Time.deltaTime * 3f);
            foreach(GameObject dog in Dogs)
            {
                dog.transform.Translate(Vector3.forward * Time.deltaTime * 3f);
            }
            
        }

		
    }
    public void P_Run()
    {
        Run = true;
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
