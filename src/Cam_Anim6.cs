using UnityEngine;

public class Cam_Anim6 : MonoBehaviour
{
    /// <summary>
    /// There is no Next here, so this shot does not hand over to another.
    /// </summary>
    public GameObject Fader;
    

    // Use this for initialization
    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void FadeIn()
    {
        Fader.GetComponent<Animator>().SetTrigger("FadeIn");

    }
    public void FadeOut()
    {
        Fader.GetComponent<Animator>().SetTrigger("FadeOut");
    }
}
