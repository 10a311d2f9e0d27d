/// <summary>
/// 道具状态
/// </summary>
public enum EPermanentRedState : byte
{
    //无需要要提示的道具描述
	Zero = 0,
    //硬性提示的道具
	Five = 1, 
    //通用提示
    Basis = 2,   
}
