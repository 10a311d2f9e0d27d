/*
 * Describes one stage from the stage table: identity, map position, prerequisite signs, costs,
 * rewards and battle settings. A flag byte's bits are exposed as named read-only properties.
 * GetLeaveStageProtocol turns the stage type into the protocol index used to report leaving the
 * stage.
 */
using UnityEngine;

public struct StageData
{
    public ushort m_ID;
    public uint m_Name;
    public ushort m_StageBranchId;
    public byte m_StageType;
    public byte m_Area;
    public byte m_StagePreface;
    public byte m_HardLevel;

    public ushort m_PosX;
    public ushort m_PosY;

    public byte m_StageTypeToBigorSmall;

    public ushort m_StageSign;
    public ushort m_PreposStageSignOne;
    public ushort m_PreposStageSignTwo;
    public ushort m_StageSignCount;
    public byte m_WhatNumberIsBigStage;

    public byte m_ChallengCount;

    public uint m_StorySummary;

    [myatt(3)]
    public FriendOfWar[] m_ArrayFriendOfWar;
    public ushort m_StageLevel;

    public ushort m_LevelOfEnter;

    public ushort m_Energy;
    public ushort m_LimitTime;

    public byte m_FirstPresentType;
    public uint m_FirstPresentId;
    public uint m_FirstPresentValue;

    [myatt(2)]
    public RewardData[] m_BonusRewardData;

    [myatt(3)]
    public RewardData[] m_ArrayShareTresure;

    [myatt(10)]
    public StageTresure[] m_ArrayTresureInfo;
    //1:是否有撤退，離開此關卡按鈕 2:此關卡角色死亡是否會離開 3:此關卡等級是與玩家相同等級 4:boss死亡必須漁場動畫 5:戰鬥開始固定劇情
    //6:此關卡完成是否需要回到主畫面 7:此關卡等級是否要加20級以及要修正戰力
    public byte m_DeathFlag;


    //描述此精英關卡
    public uint m_LoadingTip;
    public uint m_AdviceLevel;
    public byte m_PkSetting;//(建議)PK勝率
    public byte m_expertSetting;//(建議)修為等級
    public byte m_InternalHanggingSetting;//(預設)自動掛機時間
    public byte m_MaxDistantOfClose;//(預設)自動靠近距離
    public byte m_BattleUIInfo;
    public ushort m_BUFF;

    public ushort m_BossTextrue;//Boss貼圖：連續貼100次，整個圖貼滿
    public ushort m_DialogueID;//劇情
    public uint m_TroopHealthPoints;//走馬燈血條

    /// <summary>
    /// Each property passes m_DeathFlag to Function.GetFlag with index n, matching item n in the
    /// list above m_DeathFlag; the flags cannot be set through these properties.
    /// </summary>
    public bool m_LeaveLimit {get{return Function.GetFlag( m_DeathFlag, 1 );}}
    public bool m_IsDeathToLeave {get{return Function.GetFlag( m_DeathFlag, 2 );}}
    public bool m_StageLVppositePlayerLv {get{return Function.GetFlag( m_DeathFlag, 3 );}}
    public bool m_BossDeathMovie {get{ return Function.GetFlag( m_DeathFlag, 4 );}}
    public bool m_BattleStartMOvie {get{return Function.GetFlag( m_DeathFlag, 5 );}}
    public bool m_StageResultEffect {get{return Function.GetFlag( m_DeathFlag, 6 );}}
    public bool m_LvAddAndCorrect {get{return Function.GetFlag( m_DeathFlag, 7 );}}

    /// <summary>
    /// The protocol that reports the end of a stage of this type, the one each entry to such a
    /// stage names; other types report none.
    /// </summary>
    public ProtocolIndex GetLeaveStageProtocol()
    {
        // m_StageType is cast to EStage; any type not listed returns ProtocolIndex.None, which
        // callers must handle.
        switch ((EStage)m_StageType)
        {
            case EStage.Quest: return new ProtocolIndex(10, 59);
            case EStage.Activity_AtkCity: return new ProtocolIndex(20, 62);
            case EStage.Activity_BattleWL: return new ProtocolIndex(20, 67);
            case EStage.ChipPlunder: return new ProtocolIndex(6, 59);
            case EStage.WorldRandomEvent: return new ProtocolIndex(10, 62);
            case EStage.Arena: return new ProtocolIndex(31, 2);
            default: return ProtocolIndex.None;
        }
    }
}
