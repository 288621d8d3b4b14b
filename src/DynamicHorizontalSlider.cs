using UnityEngine;
using UnityEngine.UI;

public class DynamicHorizontalSlider : MonoBehaviour
{
    public int noOfItems = 30;
    public GameObject item;
    public GridLayoutGroup gridLayout;
    public RectTransform scrollContent;
    public ScrollRect scrollRect;
    public Rect cellPos;
    // Use this for initialization

    private void OnEnable()
    {
        InitializeList();
    }

    private void ClearOldElement()
    {
        // Destroy takes effect at the end of the frame, so childCount stays the same during this
        // loop. The old children are then detached, so the new list's width leaves them out.
        for (int i = 0; i < scrollContent.transform.childCount; i++)
        {
            Destroy(scrollContent.transform.GetChild(i).gameObject);
        }
        scrollContent.transform.DetachChildren();
    }

    public void SetContentHeight()
    {
        // 200 units for every child after the first. With 30 children that is 5800; each call sets
        // the width anew, so calling it again keeps it.
        var scrollContentHeight = (scrollContent.transform.childCount - 1) * 200;
        Debug.Log("scrollContentHeight = " + scrollContentHeight);
        scrollContent.sizeDelta = new Vector2(scrollContentHeight, scrollContent.sizeDelta.y);
    }

    private void InitializeList()
    {
        ClearOldElement();
        for (int i = 0; i < noOfItems; i++)
        {
            // Items are named "1" to noOfItems, and ScrollItem shows that name as its label.
            InitializeNewItem(string.Empty + (i + 1));
        }
        SetContentHeight();
    }

    private void InitializeNewItem(string name)
    {
        GameObject newItem = Instantiate(item);
        newItem.name = name;
        newItem.transform.parent = scrollContent.transform;
        newItem.GetComponent<RectTransform>().rect.Set(cellPos.x, cellPos.y, cellPos.width, cellPos.height);
        newItem.SetActive(true);
    }

    void Start()
    {
        SetContentHeight();
    }

    void Update()
    {
        
    }
}
