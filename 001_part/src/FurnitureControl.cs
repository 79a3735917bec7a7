/*
 * Keeps which furniture item fills each slot of the living room, gym and study, and places those
 * items when the scene starts. Start waits one frame, fills empty tables, then starts
 * InstantiateFurniture, which waits one more second and passes each stored id above 0 to the
 * inventory's UseInventoryItem coroutine. Each table is a dbs entry (0 living room, 1 gym, 2
 * study) and every slot lives in record 1, in the field numbered slot + 1. GetCurrentFurniture and
 * SetFurniture map a room type and a 0-based slot to that table and field.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class FurnitureControl : MonoBehaviour
{
    [NonSerialized]
    public static FurnitureControl inst;
    public dbinterface[] dbs;
    private int intType;

    public virtual void Awake()
    {
        FurnitureControl.inst = this;
    }

    public virtual IEnumerator Start()
    {
        yield return null;
        this.SetupFurnitureTables();
        // Started only after the tables exist, so its reads of record 1 find a record.
        this.StartCoroutine_Auto(this.InstantiateFurniture());
    }

    public virtual IEnumerator InstantiateFurniture()
    {
        yield return new WaitForSeconds(1f);
        // Only record 1 is read; the loops cover 2, 2 and 4 slots, which are fields 1–2, 1–2 and
        // 1–4 of their tables.
        int recordID = 1;
        for (int i = 0; i < 2; i++)
        {
            LivingRoomFurnitureTypes livingRoomFurnitureType = (LivingRoomFurnitureTypes)i;
            // Values are parsed from their string form, so stored ids of any boxed type work as
            // long as they print as integers.
            int furnitureID = UnityBuiltins.parseInt(this.dbs[0].GetValue(recordID, (int)livingRoomFurnitureType + 1).ToString());
            if (furnitureID > 0)
            {InventoryControl.inst.StartCoroutine_Auto(InventoryControl.inst.UseInventoryItem(furnitureID));}
        }
        for (int i = 0; i < 2; i++)
        {
            GymFurnitureTypes gymFurnitureType = (GymFurnitureTypes)i;
            int furnitureID = UnityBuiltins.parseInt(this.dbs[1].GetValue(recordID, (int)gymFurnitureType + 1).ToString());
            if (furnitureID > 0)
            {InventoryControl.inst.StartCoroutine_Auto(InventoryControl.inst.UseInventoryItem(furnitureID));}
        }
        for (int i = 0; i < 4; i++)
        {
            StudyFurnitureTypes studyFurnitureType = (StudyFurnitureTypes)i;
            int furnitureID = UnityBuiltins.parseInt(this.dbs[2].GetValue(recordID, (int)studyFurnitureType + 1).ToString());
            if (furnitureID > 0)
            {InventoryControl.inst.StartCoroutine_Auto(InventoryControl.inst.UseInventoryItem(furnitureID));}
        }
    }

    public virtual int GetCurrentFurniture(ItemTypes roomType, int furnitureType)
    {
        int dbId = 1;
        // Stays -1 when roomType is not one of the three furniture types, which callers can tell
        // apart from an empty slot's 0.
        int outID = -1;
        if (roomType == ItemTypes.livingRoomFurniture)
        {
            LivingRoomFurnitureTypes livingRoomFurnitureType = (LivingRoomFurnitureTypes)furnitureType;
            outID = UnityBuiltins.parseInt(this.dbs[0].GetValue(dbId, (int)livingRoomFurnitureType + 1).ToString());
        }
        else if (roomType == ItemTypes.gymFurniture)
        {
            GymFurnitureTypes gymFurnitureType = (GymFurnitureTypes)furnitureType;
            outID = UnityBuiltins.parseInt(this.dbs[1].GetValue(dbId, (int)gymFurnitureType + 1).ToString());
        }
        else if (roomType == ItemTypes.studyFurniture)
        {
            StudyFurnitureTypes studyFurnitureType = (StudyFurnitureTypes)furnitureType;
            outID = UnityBuiltins.parseInt(this.dbs[2].GetValue(dbId, (int)studyFurnitureType + 1).ToString());
        }
        return outID;
    }

    public virtual void SetFurniture(ItemTypes roomType, int furnitureType, object updatedValue)
    {
        int dbId = 1;
        if (roomType == ItemTypes.livingRoomFurniture)
        {
            LivingRoomFurnitureTypes livingRoomFurnitureType = (LivingRoomFurnitureTypes)furnitureType;
            // Slot 0 goes to field 1, so a 0-based furnitureType of 1 writes field 2 of record 1.
            this.dbs[0].UpdateValue(dbId, (int)livingRoomFurnitureType + 1, updatedValue);
        }
        else if (roomType == ItemTypes.gymFurniture)
        {
            GymFurnitureTypes gymFurnitureType = (GymFurnitureTypes)furnitureType;
            this.dbs[1].UpdateValue(dbId, (int)gymFurnitureType + 1, updatedValue);
        }
        else if (roomType == ItemTypes.studyFurniture)
        {
            StudyFurnitureTypes studyFurnitureType = (StudyFurnitureTypes)furnitureType;
            this.dbs[2].UpdateValue(dbId, (int)studyFurnitureType + 1, updatedValue);
        }
    }

    /// <summary>
    /// Adds the default record to each empty table, then fills in the starting items only if at
    /// least one table was just created.
    /// </summary>
    public virtual void SetupFurnitureTables()
    {
        bool setupBase = false;
        for (int i = 0; i < this.dbs.Length; i++)
        {
            if (this.dbs[i].GetTotalRecords() == 0)
            {
                setupBase = true;
                this.dbs[i].AddDefaultRecord();
            }
        }
        // The check reads field 1 of the living room table, so defaults are written only while
        // that slot still holds 0; tables that already hold a record keep their values for any
        // slot these calls skip.
        if (setupBase && this.GetCurrentFurniture(ItemTypes.livingRoomFurniture, 0) == 0)
        {
            // Slots are passed 1-based, so "Default Desk" at 1 + 1 becomes SetFurniture slot 1 and
            // is written to field 2 of the study table.
            this.SetupFurnitureRecord(ItemTypes.livingRoomFurniture, 0 + 1, "Default Sofa");
            this.SetupFurnitureRecord(ItemTypes.livingRoomFurniture, 1 + 1, "Ol Yeller");
            this.SetupFurnitureRecord(ItemTypes.gymFurniture, 0 + 1, "Skipping Rope");
            this.SetupFurnitureRecord(ItemTypes.gymFurniture, 1 + 1, "Default Treadmill");
            this.SetupFurnitureRecord(ItemTypes.studyFurniture, 0 + 1, "Default Chair");
            this.SetupFurnitureRecord(ItemTypes.studyFurniture, 1 + 1, "Default Desk");
            this.SetupFurnitureRecord(ItemTypes.studyFurniture, 2 + 1, "Default Bookshelf");
            this.SetupFurnitureRecord(ItemTypes.studyFurniture, 3 + 1, "Computer Chair Blue");
        }
    }

    public virtual void SetupFurnitureRecord(ItemTypes roomType, int furnitureType, string inventoryName)
    {
        // furnitureType is already the 1-based field; an item's id is its purchasable recordID.
        this.SetFurniture(roomType, furnitureType - 1, PurchasableDB.inst.GetIDFromName(inventoryName));
    }

    // Constructors
    public FurnitureControl() { }
}
