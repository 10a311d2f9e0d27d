/*
 * Carries a hero's appearance data and parses it from a packet. Name, gender, hero id and rank
 * live in a SimpleAppearanceData object, and the AppearanceData properties of the same names
 * forward to it. An instance built around a shared SimpleAppearanceData therefore writes through
 * to that object.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimpleAppearanceData
{
    //For KBE
    public string name = string.Empty;
    public EGender gender;
    public ushort heroID;
    public byte heroRank;
}

public class AppearanceData
{
    public SimpleAppearanceData simpleAppearance = new SimpleAppearanceData();
    public ushort achievementId;
    public string guildName = string.Empty;
    public uint maxHp;
    public uint currentHp;
    public ushort moveSpeed;
    public byte force;
    public ushort level;

    public AppearanceData() { }
    public AppearanceData(SimpleAppearanceData simpleAppearance)
    {
        this.simpleAppearance = simpleAppearance;
    }

    public string name
    {
        get
        {
            return simpleAppearance.name;
        }
        set
        {
            simpleAppearance.name = value;
        }
    }
    public EGender gender
    {
        get
        {
            return simpleAppearance.gender;
        }
        set
        {
            simpleAppearance.gender = value;
        }
    }
    public ushort heroID
    {
        get
        {
            return simpleAppearance.heroID;
        }
        set
        {
            simpleAppearance.heroID = value;
        }
    }
    public byte heroRank
    {
        get
        {
            return simpleAppearance.heroRank;
        }
        set
        {
            simpleAppearance.heroRank = value;
        }
    }


    /// <summary>
    /// Reads the appearance, then the status ids, then the position, in that order. Any exception
    /// is caught and reported as false, with null data and list and a zero position, so callers
    /// must check the result first. The position arrives in hundredths and is converted to Unity
    /// units.
    /// </summary>
    public static bool AnalysePacket(Packet packet, out AppearanceData appearanceData, out List<ushort> statusList, out Vector3 position)
    {
        try
        {
            appearanceData = packet.Get<AppearanceData>(new AppearanceData());

            statusList = new System.Collections.Generic.List<ushort>();
            // A one-byte count allows at most 255 status ids, each read as a ushort.
            byte statusCount = packet.Get<byte>((byte)0);
            for (int i = 0; i < statusCount; ++i)
            {
                statusList.Add(packet.Get<ushort>((ushort)0));
            }

            position = packet.Get<HEVector3>(HEVector3.zero).vector3;

            return true;
        }
        catch
        {
            appearanceData = null;
            statusList = null;
            position = Vector3.zero;

            return false;
        }
    }
}
