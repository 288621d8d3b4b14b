using UnityEngine;

public class LevelCompleteTrigger : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        // Only a collider tagged Player completes the level. Without a GameManager, touching the
        // trigger does nothing.
        if(other.gameObject.tag.Equals("Player"))
        {
            if (GameManager.Instance)
            {
                GameManager.Instance.LevelComplete();
            }
        }
    }

    
}
