/*
 * Plain records. FriendComeSave pairs a name with a time value and two amounts. InnInfoData holds
 * inn counters, per-slot counts, DateTime entries keyed by byte and a BeautySlot list.
 */
using System;
using System.Collections.Generic;

public class FriendComeSave
{
    public string name;
    public double time;
    public uint develope;
    public uint money;
}

public class InnInfoData
{
    public byte Level;
    public byte TitleLevel;
    public uint Develope;
    public byte GetCustomCount;
    public ushort[] WineCount;
    public ushort[] EatCount;
    public byte HotSpringCount;
    public Dictionary<byte, DateTime> HotSpring;
    public List<BeautySlot> EquipBeauty;
    public byte CostHotSpringCount;
    public byte VisitFriendCount;

    /// <summary>
    /// WineCount and EatCount get three slots each, and both collections start empty.
    /// CostHotSpringCount and VisitFriendCount keep their default of 0.
    /// </summary>
    public InnInfoData()
    {
        this.Level = 0;
        this.TitleLevel = 0;
        this.Develope = 0;
        this.GetCustomCount = 0;
        this.WineCount = new ushort[3];
        this.EatCount = new ushort[3];
        this.HotSpringCount = 0;
        this.HotSpring = new Dictionary<byte, DateTime>();
        this.EquipBeauty = new List<BeautySlot>();
    }
}
