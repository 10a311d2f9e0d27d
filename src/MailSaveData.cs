/// <summary>
/// A mail header whose send time is split into byte fields. sendTime treats the year as years after
/// 2000. A field combination that is not a valid time, such as month 0, makes the DateTime
/// constructor throw.
/// </summary>
public class MailSaveData
{
    public uint mailId;                     // 信件ID
    public byte stateFlag;                  // 信件狀態旗標
    public EMailSender senderKind;          // 寄件人種類
    // Date
    public byte year;                       // 年
    public byte month;                      // 月
    public byte day;                        // 日
    public byte hour;                       // 時
    public byte minute;                     // 分
    public byte second;                     // 秒
    public string title = string.Empty;     // 標題

    public System.DateTime sendTime
    {
        get
        {
            return new System.DateTime(2000 + year, month, day, hour, minute, second);
        }
    }
}
