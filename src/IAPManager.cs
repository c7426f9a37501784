/*
 * Handles Unity IAP callbacks. A completed purchase whose product ID matches the remove-ads ID
 * stores RemoveAds = 1 in PlayerPrefs. A failed purchase is only logged with its reason.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour
{
    private string removeAds = "com.velsario.lesthehorrorgame.removeads";
    public void OnPurchaseComplete(Product product)
    {
        if (product.definition.id == removeAds)
        {
            PlayerPrefs.SetInt("RemoveAds", 1);
            PlayerPrefs.Save();
            Debug.Log("Ads removed");
        }
    }

    // Failed 
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(product.definition.id + " failed because " + failureReason);
    }
}
