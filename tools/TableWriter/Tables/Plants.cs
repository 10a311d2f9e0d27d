/*
 * Builds one binary placement file per stage. Plants passes each stage's row text to Plant, whose
 * builder for Raw parses every non-blank line into a PlantObjectData and packs them after the
 * stage id and row count. Stage 1 places the twelve lobby NPCs (NpcStageData 2001-2012), while
 * stages 102, 1011 and 1021 set start points, enemy points and fighters.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static partial class Tables
{
    // The placements PLANT_%06d (Data.LoadPlantData): the stage id, a count, then each PlantObjectData,
    // all through Packet as PlantController.WritePlantData writes them. A row: kind phase parameter
    // model x y z (hundredths of a unit) and the turn about y in degrees. An Npc's parameter is its
    // NpcStageData id.
    static void Plants()
    {
        Plant(1, @"
StartPoint 1 0 """" 0 0 0 0
Npc 1 2001 """" 300 0 500 180
Npc 1 2002 """" -300 0 500 180
Npc 1 2003 """" -1000 0 1000 180
Npc 1 2004 """" -500 0 1000 180
Npc 1 2005 """" 0 0 1000 180
Npc 1 2006 """" 500 0 1000 180
Npc 1 2007 """" 1000 0 1000 180
Npc 1 2008 """" -1000 0 1500 180
Npc 1 2009 """" -500 0 1500 180
Npc 1 2010 """" 0 0 1500 180
Npc 1 2011 """" 500 0 1500 180
Npc 1 2012 """" 1000 0 1500 180
");
        // Stage 102 has two phases, each with its own StartPoint.
        Plant(102, @"
StartPoint 1 0 """" 0 0 0 0
EnemyPoint 1 0 """" 0 0 1500 180
Npc 1 1001 """" -150 0 250 180
Npc 1 1001 """" 150 0 250 180
Npc 1 1002 """" 0 0 450 180
StartPoint 2 0 """" 0 0 0 0
Npc 2 1001 """" -150 0 6000 180
Npc 2 1001 """" 150 0 6000 180
");
        Plant(1011, @"
StartPoint 1 0 """" 0 0 0 0
EnemyPoint 1 0 """" 0 0 1500 180
Npc 1 1001 """" -200 0 1000 180
Npc 1 1001 """" 0 0 1200 180
Npc 1 1001 """" 200 0 1000 180
Npc 2 1002 """" 0 0 1400 180
");
        Plant(1021, @"
StartPoint 1 0 """" 0 0 0 0
EnemyPoint 1 0 """" 0 0 1500 180
Npc 1 1002 """" -200 0 1000 180
Npc 1 1002 """" 200 0 1000 180
");
    }

    static void Plant(uint id, string rows)
    {
        Raw(PlantController.Plant_Id_To_Name(id), () =>
        {
            // Trimming and dropping empty lines removes the verbatim literal's leading and
            // trailing line breaks, so the count written below is the number of real rows.
            string[] lines = rows.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
            Packet packet = new Packet();
            // The id and the row count are cast to ushort, so only their low 16 bits are written.
            packet.Add((ushort)id);
            packet.Add((ushort)lines.Length);
            foreach (string line in lines)
            {
                // Columns split on single spaces, so a model name cannot hold a space. For
                // example, "Npc 1 2001 "" 300 0 500 180" gives an empty model at (300, 0, 500),
                // turned 180 degrees.
                string[] v = line.Split(' ');
                // InvariantCulture keeps '.' as the decimal mark on any machine; positions are
                // parsed as float, then truncated to int.
                Func<int, float> f = i => float.Parse(v[i], CultureInfo.InvariantCulture);
                packet.Add(new PlantObjectData
                {
                    kind = (EPlantObject)Enum.Parse(typeof(EPlantObject), v[0]),
                    phase = int.Parse(v[1]),
                    parameter = int.Parse(v[2]),
                    model = v[3].Trim('"'),
                    position = new HEVector3((int)f(4), (int)f(5), (int)f(6)),
                    rotation = Quaternion.Euler(0, f(7), 0),
                });
            }
            // Only the first Length bytes of Packet's buffer are returned.
            return packet.GetData().Take(packet.Length).ToArray();
        });
    }
}
