using UnityEngine;

public class NoVideoPanel : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ClosePanel()
    {
        // Only deactivates the panel, so it can be shown again later.
        gameObject.SetActive(false);
    }
}
