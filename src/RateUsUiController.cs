/*
 * Drives the rate-us panel's buttons. Closing only hides the panel; rating opens the store page
 * for this app's identifier, stores 0 under "HasRate", then hides it.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using Firebase.Analytics;

public class RateUsUiController : MonoBehaviour
{
    #region MonoBehavior Methods
    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion
    #region Button Press
    public void ClosePress()
    {
        gameObject.SetActive(false);

    }

    public void RatePress()
    {

        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        PlayerPrefs.SetInt("HasRate", 0);
        gameObject.SetActive(false);
    }
    #endregion






}
