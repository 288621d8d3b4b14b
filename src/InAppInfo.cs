using UnityEngine;

public class InAppInfo : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Close()
    {
        // Only deactivates the panel, so it can be shown again later.
        gameObject.SetActive(false);
    }
}
