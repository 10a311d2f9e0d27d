/// <summary>
/// 邮件种类
/// </summary>
public enum EMail : byte
{
    /// <summary>
    /// None is implicitly zero; following members count upward from it.
    /// </summary>
    None,
    /// <summary>
    /// 包裹
    /// </summary>
    Package,
    /// <summary>
    /// 服务器邮件(已废弃，暂时保留）
    /// </summary>
    ServerMail,
    /// <summary>
    /// 本地邮件
    /// </summary>
    LocalMail
}

public enum EMailSender : byte
{
    System=0,
    Player=1,
}

public enum EMailState : byte
{
	//未读
	Unread = 0,
	//已读未领取
	ReadNonGain = 1,
	//已读已领取
	ReadGain = 2,
	//不可见，此处不可见指客户端不处理该值，由服务器进行逻辑删除
	Invisible = 3,
	UnRead = Unread
}
