/*
 * Queues obtained heroes in a shared singleton queue and opens the get-hero screen when it is not
 * already showing; that screen later dequeues and displays each entry in turn.
 */
using System.Collections.Generic;

public class GetHero : Singleton<GetHero>
{
  public Queue<GetHeros> m_Heros = new Queue<GetHeros>();

  /// <summary>
  /// 增加要得到的物品
  /// </summary>
  /// <param name="iID">物品ID</param>
  /// <param name="iNum">物品數量</param>
  /// <param name="iType">物品是否已經有了</param>
  /// <returns>true:有寫入物品, false:物品不存在</returns>
  public bool AddHero(ushort iID, ushort iNum, EGetHero iType = EGetHero.None)
  {
    GetHeros tGetHeros = new GetHeros(iID, iNum, iType);
    if (tGetHeros.type == EGetHero.None) return false;
    m_Heros.Enqueue(tGetHeros);
    if (m_Heros.Count != 0)
    {
      // When the screen is already loaded and visible the new entry just waits in the queue until
      // the screen's next dequeue.
      if (UIs.GetUI<UIGetHero>() == null || !UIs.Visible<UIGetHero>())
      {
        UIs.OpenUI<UIGetHero>();
      }
    }

    return true;
  }
}
