/*
 * Holds an NPC's appearance and stats and parses them from a packet. AnalysePacket reads the
 * appearance object, then a one-byte count and that many ushort status ids, then an HEVector3
 * position in hundredths, converted to Unity units. If any read throws, it returns false with null
 * data and list and a zero position.
 */
using System.Collections.Generic;
using UnityEngine;

public class NpcAppearanceData
{
    public uint plantId;
    public ushort npcStageId;
    public ushort npcId;
    public uint maxHp;
    public uint currentHp;
    public ushort moveSpeed;
    public byte force;
    public ushort level;
    public uint ownerId;
    public byte star;
    public bool invalid;

    public static bool AnalysePacket(Packet packet, out NpcAppearanceData appearanceData, out List<ushort> statusList, out Vector3 position)
    {
        try
        {
            appearanceData = packet.Get<NpcAppearanceData>(new NpcAppearanceData());

            statusList = new System.Collections.Generic.List<ushort>();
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
