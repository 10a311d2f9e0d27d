/// <summary>
/// 通知邮件发送状态
/// </summary>
public enum EFailMailState : byte
{
    /// <summary>
    /// 超时时取消竞价发送的邮件
    /// </summary>
    OverTime = 1,
    /// <summary>
    /// 背包已满接收邮件时发送的失败邮件
    /// </summary>
    BagFull = 2,
}
