/*
 * Holds the connection state for an in-app store. A connecting flag stops a new product refresh or
 * purchase from starting while one is running. A timeout coroutine sends StoreKitError to
 * messageRecipient if no product count has arrived in time. SetTotalProducts and PurchaseCancelled
 * clear the flag.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class StoreKitInterface : MonoBehaviour
{
    [NonSerialized]
    public static StoreKitInterface inst;

    public string[] productIdentifiers;

    public bool display;

    public GameObject messageRecipient;

    private int productCounter;

    private int totalProducts;

    private bool connecting;

    private int connectionWait;

    public StoreKitInterface()
    {
        // This is the number of seconds ConnectionTimeout waits before it checks the product
        // count.
        connectionWait = 7;
    }

    public virtual void Awake()
    {
        inst = this;
    }

    public virtual void SetTotalProducts(int n)
    {
        connecting = false;
        totalProducts = n;
        productCounter = 0;
    }

    public virtual int GetTotalProducts()
    {
        return totalProducts;
    }

    public virtual bool GetCanMakePayments()
    {
        return false;
    }

    public virtual void RefreshProductList()
    {
        if (!connecting)
        {
            connecting = true;
            // The count is reset to 0 so the timeout can tell whether SetTotalProducts was called
            // during the wait.
            totalProducts = 0;
            StartCoroutine_Auto(ConnectionTimeout());
        }
    }

    public virtual void BuyProduct(int n)
    {
        if (!connecting)
        {
            connecting = true;
        }
    }

    public virtual void PurchaseCancelled()
    {
        connecting = false;
    }

    public virtual IEnumerator ConnectionTimeout()
    {
        yield return new WaitForSeconds(connectionWait);
        // A count of 0 raises the error whether SetTotalProducts was never called or was called
        // with 0.
        if (totalProducts == 0)
        {
            messageRecipient.SendMessage("StoreKitError", "Couldn't get any products");
            connecting = false;
        }
    }

    public virtual void StartDisplay()
    {
        display = true;
    }

    public virtual void StopDisplay()
    {
        display = false;
    }

    public virtual bool GetIsConnecting()
    {
        return connecting;
    }

    public virtual void OnApplicationQuit()
    {
        IABAndroid.stopBillingService();
    }

    public virtual void Main()
    {
    }
}
