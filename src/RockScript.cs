/*
 * On its first collision, the rock passes itself to Enemy_Called on one Enemy_Behaviour within 7.5
 * units, then destroys itself after 2 seconds.
 */
using UnityEngine;

public class RockScript : MonoBehaviour
{
    Collider[] R_AlertCols;
    bool Once = false;
    // Use this for initialization
    void Start ()
    {
		
    }
	
    private void OnCollisionEnter(Collision collision)
    {
        if(!Once)
        {
            R_AlertCols = Physics.OverlapSphere(gameObject.transform.position, 7.5f);
            foreach (Collider hit in R_AlertCols)
            {
                if (hit.gameObject.GetComponent<Enemy_Behaviour>() != null)
                {
                    print("MEI WATTA SATTEYA HAI");
                    hit.gameObject.GetComponent<Enemy_Behaviour>().Enemy_Called(gameObject);
                    // Only the first enemy found in the overlap array is alerted, and it is not
                    // necessarily the nearest one.
                    break;
                }
            }           
        Once = true;
        Destroy(gameObject, 2.0f);
        }
    }

}
