/// <summary>
/// Wraps a RewardData array, sized by the second constructor and null otherwise.
/// </summary>
public class IndianaRewardDataBar
{
    public IndianaRewardDataBar()
    { }

    public IndianaRewardDataBar(int iInitNum)
    { this.RewardList = new RewardData[iInitNum]; }
    public RewardData[] RewardList;
}
