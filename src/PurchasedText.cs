/*
 * Activates the purchased marker once the saved RemoveAds flag equals 1; this script only ever
 * turns it on.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchasedText : MonoBehaviour
{
    public GameObject purchased;

    void Update()
    {
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
        {
            purchased.SetActive(true);
        }
    }
}
