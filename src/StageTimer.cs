/*
 * Runs delayed callbacks tied to a stage kind and, optionally, a stage id. One shared coroutine,
 * started by StartTimer, wakes every updateInterval seconds, copies Time.time into time and scans
 * the pending list. Entries whose kind and stage match the current Stage and whose due time has
 * passed are fired and then removed. SetDelegate measures delays from the last polled time, so
 * StartTimer should run before callbacks are queued.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class StageTimer
{
    public class StageTimerData
    {
        public System.Action trigger;         
        public double triggerTime;            
        public EStage stageKind;    
        public ushort stageid;      

        public StageTimerData(System.Action d, double time,EStage kind,ushort id)
        {
            trigger = d;
            triggerTime = time;
            stageKind = kind;
            stageid = id;
        }
    };
    public static Coroutine coroutine;

    public StageTimer()
    {  
    }

    static float updateInterval = 0.3f;
    //记录上一帧时的stageid，如果本帧stageid与其不同，则切换了关卡
    static ushort preframeStageId = 0;
    static List<StageTimerData> dataStacks = new List<StageTimerData>();    //delegate stack

    public static double time = 0;

    public static void StartTimer()
    {
        // The null check keeps repeated StartTimer calls from starting a second polling loop,
        // though each call still refreshes time.
        if (coroutine == null)
        {
            coroutine = CoroutineMgr.StartCoroutineEx(UpdateTime()).coroutine;
        }

        time = Time.time;
    }
    static IEnumerator UpdateTime()
    {
        while(true)
        {
            yield return new WaitForSeconds(updateInterval);
            time = Time.time;
            // 切换关卡
            if (preframeStageId != Singleton<Stage>.Inst.stageId)
            {
                preframeStageId = Singleton<Stage>.Inst.stageId;
            }

            UpdateDelegate();
        }
    }

    public static void Clear()
    {
        dataStacks.Clear();
    }

    //When Update
    static void UpdateDelegate()
    {
        if (dataStacks.Count == 0)
            return;

        List<StageTimerData> removelist = new List<StageTimerData>();

        for (int i = 0; i < dataStacks.Count; i++)
        {
            // Entries for another stage kind are kept, not dropped, and stay until the kind
            // matches or Clear is called.
            if (dataStacks[i].stageKind != Singleton<Stage>.Inst.kind) // 关卡类型需一致
            {
                continue;
            }

            // A stageid of 0 matches any stage of the right kind.
            if (dataStacks[i].stageid != 0 && dataStacks[i].stageid != Singleton<Stage>.Inst.stageId)
            {
                continue;
            }

            // Due entries fire at the first poll after their time, so they can run up to about 0.3
            // seconds late.
            if (dataStacks[i].triggerTime < time)
            {
                dataStacks[i].trigger();
                removelist.Add(dataStacks[i]);
            }
        }
        // Removal waits until the scan ends so the indexed loop is not shifted while it runs.
        for (int i = 0; i < removelist.Count; i++)
        {
            dataStacks.Remove(removelist[i]);
        }
    }

    public static void SetDelegate(System.Action dele, double triggerTime, EStage kind, ushort stageid = 0)
    {
        // The delay is added to the last polled time. Example: time 10.2 and triggerTime 2 store
        // 12.2, which fires on the first poll where time passes 12.2.
        StageTimerData ato = new StageTimerData(dele, time + triggerTime, kind,stageid);
        dataStacks.Add(ato);
    }
}
