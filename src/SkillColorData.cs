/*
 * Holds four UI colors for a skill: background, cloud, top label and side label, all set by the
 * constructor.
 */
using UnityEngine;

public class SkillColorData
{
	public Color Color_BG;
    public Color Color_Cloud;
    public Color Color_LabelTop;
    public Color Color_LabelSide;

    public SkillColorData(Color iBG, Color iCloud, Color iLabelTop, Color iLabelSide)
    {
        this.Color_BG = iBG;
        this.Color_Cloud = iCloud;
        this.Color_LabelTop = iLabelTop;
        this.Color_LabelSide = iLabelSide;
    }
}
