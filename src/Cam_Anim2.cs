/*
 * Runs one cutscene shot: after P_Run sets Run, Update moves the prisoner forward each frame,
 * while the other public methods enable the gate and light Animators, fire fader triggers and
 * switch to the next shot.
 */
using UnityEngine;

public class Cam_Anim2 : MonoBehaviour

{
    public GameObject Prisoner;
    public GameObject Gate;
    public GameObject Light;
    public GameObject Fader;
    public GameObject Next;

    bool Run;


	// Update is called once per frame
	void Update ()
    {

       if(Run)
        {
            // Scaled by deltaTime, so the prisoner covers 3.5 units per second along its own
            // forward axis whatever the frame rate.
            Prisoner.transform.Translate(Vector3.forward * Time.deltaTime * 3.5f);
            
           
        }

       

    }
    public void P_Run()
    {
        Run = true;
    }
    public void OpenGate()
    {
        Gate.GetComponent<Animator>().enabled = true;
    }
    public void CallAlarm()
    {
        Light.GetComponent<Animator>().enabled = true;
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
        // Next is activated first, and deactivating the parent also deactivates this object, so
        // Update stops moving the prisoner.
        gameObject.transform.parent.gameObject.SetActive(false);

    }
}
