/// <summary>
/// NPC颜色，配合Npc语言文件
/// </summary>
public enum ENpcColor : byte
{
    //白 NPC颜色文本3
    white = 0,
    //紫 NPC颜色文本1
    purple = 1,
    //金 NPC颜色文本2
    gold = 2,
    //红 NPC颜色文本4
    red = 3 
}
