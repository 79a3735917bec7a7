using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PurchasableReceiptsControl : MonoBehaviour
{
    [NonSerialized]
    public static PurchasableReceiptsControl inst;
    public dbinterface db;

    public void Awake()
    {
        // Each Awake overwrites inst, so with several instances the last one awakened is the one
        // reached through it.
        inst = this;
    }

    public IEnumerator Start()
    {
        // The local database sync starts three seconds after Start begins.
        yield return new WaitForSeconds(3f);
        db.SyncLocalDatabase();
    }

    public void AddReceipt(string deviceID, int purchasableID, int quantity, Currencies currency, int cost, int purchaseDate)
    {
        // Slots 1 to 6 of db.defaultValues are filled as strings before AddDefaultRecord is
        // called; slot 0 is left as it was.
        db.defaultValues[1] = deviceID;
        db.defaultValues[2] = purchasableID.ToString();
        db.defaultValues[3] = quantity.ToString();
        db.defaultValues[4] = currency.ToString();
        db.defaultValues[5] = cost.ToString();
        db.defaultValues[6] = purchaseDate.ToString();
        db.AddDefaultRecord();
    }

    public ArrayList GetAllPurchasableReceipts()
    {
        return db.ReadFullTable();
    }
}
