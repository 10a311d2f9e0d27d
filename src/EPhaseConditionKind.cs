/// <summary>
/// 阶段的跳转类型
/// </summary>
public enum EPhaseConditionKind
{
    /// <summary>
    /// Success is zero, so an unset condition reads as success.
    /// </summary>
    Success = 0, //直接跳转到成功的阶段
    Fail = 1,    //直接跳转到失败的阶段
    Continue = 2,//直接跳转到第一条需要继续的阶段
    Branch = 3,   //选择分支
}
