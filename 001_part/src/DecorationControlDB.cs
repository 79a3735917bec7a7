using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// In record 1 of dbDecoration, indices 1-3 belong to the living room, 4-6 to the gym and 7-9 to
/// the study. A value of 0 marks an empty slot.
/// </summary>
[Serializable]
public class DecorationControlDB : MonoBehaviour
{
    [NonSerialized]
    public static DecorationControlDB inst;
    private UnityScript.Lang.Array localDecorations;
    public dbinterface dbDecoration;
    public dbinterface dbWallpaper;

    public virtual void Awake()
    {
        DecorationControlDB.inst = this;
        this.localDecorations = new UnityScript.Lang.Array();
    }

    public virtual IEnumerator Start()
    {
        yield return null;
        // On first run, one decoration record and two wallpaper records are seeded. Wallpaper
        // record 1 holds wallpaper ids and record 2 holds floor ids.
        if (this.dbDecoration.GetTotalRecords() == 0)
        {
            this.dbDecoration.AddDefaultRecord();
            this.dbWallpaper.AddDefaultRecord();
            this.dbWallpaper.AddDefaultRecord();
        }
        this.localDecorations = this.dbDecoration.GetRecord(1);
    }

    /// <summary>
    /// Returns the 0-based slot within the type's three slots: the slot already holding recordID,
    /// else the first slot holding 0. Example for the gym: if index 4 holds 12 and index 5 holds 0,
    /// adding 15 writes index 5 and returns 1; adding 12 returns 0.
    /// </summary>
    public virtual int GetDecorationSlotForItem(DecorationTypes decorationType, object recordID)
    {
        int typeSlotStartValue = default(int);
        if (decorationType == DecorationTypes.livingRoom)
        {typeSlotStartValue = 1;}
        else if (decorationType == DecorationTypes.gym)
        {typeSlotStartValue = 4;}
        else if (decorationType == DecorationTypes.study)
        {typeSlotStartValue = 7;}
        int typeSlotMaxValue = (typeSlotStartValue + 3);
        int intSlot = 0;
        int i = 0;
        int decorationTypeIndex = typeSlotStartValue;
        for (; decorationTypeIndex < typeSlotMaxValue; decorationTypeIndex++)
        {
            // An empty slot is taken only when recordID is not placed yet, so a later slot holding it wins.
            if (RuntimeServices.EqualityOperator(this.localDecorations[decorationTypeIndex], 0) && !this.IsDecorationInScene(UnityBuiltins.parseInt(recordID.ToString())))
            {
                intSlot = i;
                this.localDecorations[decorationTypeIndex] = recordID;
                // Setting the index to the maximum ends the loop. The check that follows guards
                // against reading at that index.
                decorationTypeIndex = typeSlotMaxValue;
            }
            if (decorationTypeIndex < typeSlotMaxValue && RuntimeServices.EqualityOperator(this.localDecorations[decorationTypeIndex], recordID))
            {
                intSlot = i;
                decorationTypeIndex = typeSlotMaxValue;
            }
            i++;
        }
        // The record is saved and then re-read, so the local copy matches what is stored.
        this.dbDecoration.UpdateEntry(this.localDecorations);
        this.localDecorations = this.dbDecoration.GetRecord(1);
        // When all three slots are taken by other ids, this returns 0 and leaves the slots
        // unchanged.
        return intSlot;
    }

    public virtual object GetDecorationID(DecorationTypes decorationType, int slot)
    {
        int typeSlot = default(int);
        if (decorationType == DecorationTypes.livingRoom)
        {typeSlot = 1;}
        else if (decorationType == DecorationTypes.gym)
        {typeSlot = 4;}
        else if (decorationType == DecorationTypes.study)
        {typeSlot = 7;}
        // slot is 0-based, matching GetDecorationSlotForItem. For example, study slot 2 reads
        // index 9.
        int typeAndSlot = (typeSlot + slot);
        return this.localDecorations[typeAndSlot];
    }

    public virtual void AssignWallpaper(int wallpaperID, DecorationTypes decorationType, int inScene)
    {
        // The same id is written to column inScene of both the wallpaper record and the floor
        // record, as using the item sets both the wall and the floor, and the restore uses each.
        this.dbWallpaper.UpdateValue(1, inScene, wallpaperID);
        this.dbWallpaper.UpdateValue(2, inScene, wallpaperID);
    }

    public virtual bool IsDecorationInScene(int itemID)
    {
        bool isInList = default(bool);
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.localDecorations);
        // Every element is compared, including index 0, and there is no early exit.
        while (enumerator.MoveNext())
        {
            object decorationID = enumerator.Current;
            if (UnityBuiltins.parseInt(decorationID.ToString()) == itemID)
            {isInList = true;}
        }
        return isInList;
    }

    public virtual void RemoveDecoration(int itemID)
    {
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.localDecorations);
        while (enumerator.MoveNext())
        {
            object decorationID = enumerator.Current;
            // Every occurrence of itemID is set to 0, not just the first.
            if (UnityBuiltins.parseInt(decorationID.ToString()) == itemID)
            {
                decorationID = 0;
                UnityRuntimeServices.Update(enumerator, decorationID);
            }
        }
        this.dbDecoration.UpdateEntry(this.localDecorations);
    }

    public virtual int GetWallpaperID(RoomTypes roomType)
    {
        return this.dbWallpaper.GetValueInt(1, (int)roomType);
    }

    public virtual int GetFloorID(RoomTypes roomType)
    {
        return RuntimeServices.UnboxInt32(this.dbWallpaper.GetValue(2, (int)roomType));
    }

    // Constructors
    public DecorationControlDB() { }
}
