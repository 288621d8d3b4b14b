/*
 * Labels a list item with its own object name, and on removal resizes the slider's content width.
 */
using UnityEngine;
using UnityEngine.UI;
public class ScrollItem : MonoBehaviour {

    public Text indexText;
    public DynamicHorizontalSlider dynamicScrollView;

    private void OnEnable()
    {
        indexText.text = transform.name;
    }

    public void OnRemoveMe()
    {
        // The immediate destroy lowers childCount at once, so 30 items become 29 and the width
        // becomes 5600.
        DestroyImmediate(gameObject);
        dynamicScrollView.SetContentHeight();
    }
}
