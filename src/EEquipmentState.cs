//使用该枚举 0必须保留
public enum EEquipmentState
{
	//原始状态 
	Zero = 0,
	//勇士的道具提示
	PropsWarrioHintSet = 0x1,
	//强化状态
	Strengthen = 0x2,
    /// <summary>
    /// 拼合状态
    /// </summary>
    MergeInfo = 0x3
}
