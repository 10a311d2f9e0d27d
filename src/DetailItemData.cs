/// <summary>
/// Groups stage data with a from-mall flag and a mall type, both defaulting to none.
/// </summary>
public class DetailItemData
{
    public StageData m_StageData;
    public bool m_IsFromMall = false;
    public EMallType m_MallType = EMallType.None;
}
