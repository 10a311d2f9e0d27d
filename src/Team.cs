/// <summary>
/// Singleton that sorts hero IDs by sect. SectKind walks Data.m_HeroData with keys 1 to Count.
/// Heroes whose Sect is in e_AtkCityUse go to m_AtkCityFireAy, and heroes whose Sect is in
/// e_BattleWLUse go to m_BattleWL_FireAy, with the first array checked first. The lists are built
/// once; if either already exists the method returns. m_FireAy is a separate list, and FireAyReset
/// only empties it.
/// </summary>
public class Team : Singleton<Team>
{
    public System.Collections.Generic.List<ushort> m_AtkCityFireAy; //可派去襲城的火槍手英雄
    public System.Collections.Generic.List<ushort> m_BattleWL_FireAy; //可派去守擂的火槍手英雄
    public System.Collections.Generic.List<ushort> m_FireAy = new System.Collections.Generic.List<ushort>();
    public ESect[] e_AtkCityUse = { ESect.ShingTianMen, ESect.FengYunGu, ESect.WuJiYiGung, ESect.DuLungJiau };
    public ESect[] e_BattleWLUse = { ESect.ShiuanJianMen, ESect.Other };

    public void FireAyReset()
    {
        m_FireAy.Clear();
    }

    /// <summary>
    /// 做出火槍手ID List
    /// </summary>
    public void SectKind()
    {
        if (m_AtkCityFireAy != null || m_BattleWL_FireAy != null)
        {
            D.Log("已經有資料"); return;
        }

        int count = Singleton<Data>.Inst.m_HeroData.Count;
        m_AtkCityFireAy = new System.Collections.Generic.List<ushort>();
        m_BattleWL_FireAy = new System.Collections.Generic.List<ushort>();
        for (int i = 0; i < count; i++) //火槍手ID累加
        {
            if (System.Array.IndexOf(e_AtkCityUse, (ESect)Singleton<Data>.Inst.m_HeroData[(byte)(i + 1)].Sect) >= 0)
            {
                m_AtkCityFireAy.Add((ushort)(i + 1));
            }
            else if (System.Array.IndexOf(e_BattleWLUse, (ESect)Singleton<Data>.Inst.m_HeroData[(byte)(i + 1)].Sect) >= 0)
            {
                m_BattleWL_FireAy.Add((ushort)(i + 1));
            }
        }
    }
}
