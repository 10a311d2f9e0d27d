/// <summary>
/// CompositeColnum groups one row's UI widgets, and CompositeClipData pairs an id and a count with
/// six clip bytes.
/// </summary>
public class CompositeColnum
{
	public UIEventTrigger eventTrigger;
	public UILabel label_Name;
	public UISprite sprite_BG;
	public UISprite sprite_ICON;
}

public class CompositeClipData
{
	public ushort id;
	public byte num;
	public byte[] clip = new byte[6];
}
