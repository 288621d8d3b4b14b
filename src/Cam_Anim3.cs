/*
 * Once RunEnemies sets Run, Update moves each object in Enemies forward at 1 unit per second, and
 * fader triggers and Next_Anim hand over to the next shot.
 */
using UnityEngine;

public class Cam_Anim3 : MonoBehaviour
{
    public GameObject[] Enemies;
    public GameObject Fader;
    public GameObject Next;
    bool Run;

	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		if(Run)
        {
            foreach(GameObject enemy in Enemies)
            {
                // Translate uses each enemy's own forward axis, so each moves in whatever
                // direction it faces.
                enemy.transform.Translate(Vector3.forward * Time.deltaTime * 1f);
            }
        }
	}
    public void RunEnemies()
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
