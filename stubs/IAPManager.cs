// Billing stand-in (no store): every purchase and restore is answered unpaid; nothing is granted.
using UnityEngine;

public class IAPManager : MonoBehaviour
{
    public static IAPManager instance;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void BuyConsumable(string productId)
    {
        Debug.Log("Billing stand-in: purchase of " + productId + " refused (unpaid)");
    }

    public void RestorePurchases()
    {
        Debug.Log("Billing stand-in: restore refused (nothing paid)");
    }
}
