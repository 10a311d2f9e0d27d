/*
 * Tracks the current world event and whether it has been shown. UpdateEventData reads the id and
 * an OLE date end time. From the second update on, an end time later than the stored one and still
 * ahead of server time marks the event as not yet shown.
 */
using UnityEngine;

public class WorldRandomEventData
{
  public ushort EventID;
  public System.DateTime EventEndTime;

  public bool IsInit = false;
  public bool IsEventShowed = true;

  public WorldRandomEventData() { }
  public void UpdateEventData(ref Packet iPacket)
  {
    EventID = iPacket.Get<ushort>(0);
    System.DateTime iEventEndTime = System.DateTime.FromOADate(iPacket.Get<double>(0));

    bool IsTimeDiff = EventEndTime < iEventEndTime;
    bool IsInBeforeNowTime = Singleton<Role>.Inst.serverDateTime < iEventEndTime;

    if (IsInit && IsTimeDiff && IsInBeforeNowTime)
      IsEventShowed = false; //特別判別事件是否走玩一輪，或時間抓錯遊戲內時間會不正常，因此判斷為現實時間

    IsInit = true;
    EventEndTime = iEventEndTime;
  }
}
