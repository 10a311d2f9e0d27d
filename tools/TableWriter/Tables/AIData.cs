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
# _skip ID Behaviors(count) then each: CDGroup CDTime Probability Conds(2 x CondKind Paras(3)) Action(ActionKind Paras(3))
# CastRoleSkill's first parameter is the index into the role's active skills.
# a hero's: its first two skills (BattleSkills' Active1 and Active2) when they are ready, else the normal attack
0 1 3 Behaviors.0.Probability=100 Behaviors.0.Action.ActionKind=CastRoleSkill Behaviors.0.Action.Paras.0=2 Behaviors.1.Probability=100 Behaviors.1.Action.ActionKind=CastRoleSkill Behaviors.1.Action.Paras.0=3 Behaviors.2.Probability=100 Behaviors.2.Action.ActionKind=CastRoleSkill Behaviors.2.Action.Paras.0=0
0 2 2 Behaviors.0.CDTime=4000 Behaviors.0.Probability=50 Behaviors.0.Action.ActionKind=CastRoleSkill Behaviors.0.Action.Paras.0=0 Behaviors.1.CDGroup=1 Behaviors.1.CDTime=6000 Behaviors.1.Probability=30 Behaviors.1.Conds.0.CondKind=HPRate_Self Behaviors.1.Conds.0.Paras.0=50 Behaviors.1.Action.ActionKind=CastRoleSkill Behaviors.1.Action.Paras.0=1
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
