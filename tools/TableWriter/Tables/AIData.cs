using System.Collections;
using System.Linq;
using System.Reflection;

public static partial class Tables
{
    // AIManager.LoadAIData: no count in front; records back to back, each a u32 that it skips, the id,
    // then a u32 count of behaviours (Consts.AI_Cond_Max_Num conditions of Consts.AI_Paras_Num values each).
    static void AIDataTable()
    {
        Table("AIData", ReadAIData, @"
            _skip:u32 ID:u16 Behaviors:#u32*{CDGroup:u8 CDTime:u16 Probability:u8
            Conds:2*{CondKind:u8 Paras:3*u16} Action:{ActionKind:u8 Paras:3*u16}}", @"
", false);
    }

    // LoadAIData keeps the records in AIManager only, and loads once: emptied first, read back from there.
    static AIData[] ReadAIData(byte[] bytes)
    {
        IDictionary loaded = (IDictionary)typeof(AIManager).GetField("m_AIDatas", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        loaded.Clear();
        AIManager.LoadAIData(bytes);
        return loaded.Values.Cast<AIData>().ToArray();
    }
}
