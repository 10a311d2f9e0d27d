/// <summary>
/// 宝石属性类型  
/// </summary>
public enum EGemType
{
    /// <summary>
    /// Values are sparse fixed ids; nothing is defined at zero.
    /// </summary>
    Power=2,    //力
    Agi=3,  //身
    Str=4,  //意
    Qimai=5,    //气脉
    Potential=6,//潜能
	Dex = 13,//灵
	Dodge = 14,//闪
	Cri = 16,//暴
    DefCri = 18,//坚
    Speed = 21//灵动      
}
