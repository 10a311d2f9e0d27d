// Stand-in for NGUI's UISpriteData: one sprite's name and size inside an atlas.
public class UISpriteData
{
	public string name = "Sprite";
	public int width = 0;
	public int height = 0;
}
