/// <summary>
/// Extends a mail header with its kind, slot index, sender name, body, reward and attached item.
/// The full constructor copies the header fields of info one by one, so a new MailSaveData field
/// stays unset here until it is added. The empty constructor sets only this class's own fields and
/// leaves the header at its defaults.
/// </summary>
public class MailConetent : MailSaveData
{
	public EMail kind;
	public byte index;
	public string name;
	public string content;
	public RewardData reward;
	public ItemSaveData itemSaveData;

	public MailConetent()
	{
		this.kind = EMail.None;
		this.index = 0;
		this.name = string.Empty;
		this.content = string.Empty;
		this.reward = new RewardData();
		this.itemSaveData = new ItemSaveData();
	}

    public MailConetent(EMail kind, byte index, MailSaveData info, string name, string content, RewardData rewards, ItemSaveData itemSaveData)
	{
        this.mailId = info.mailId;
        this.stateFlag = info.stateFlag;
		this.senderKind = info.senderKind;
		this.title = info.title;
		this.year = info.year;
		this.month = info.month;
		this.day = info.day;
		this.hour = info.hour;
		this.minute = info.minute;
		this.second = info.second;
		this.kind = kind;
		this.index = index;
		this.name = name;
		this.content = content;
		this.reward = rewards;
		this.itemSaveData = itemSaveData;
	}
}
