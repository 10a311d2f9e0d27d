using System;

/// <summary>
/// Flags enum; combine members with bitwise OR and test them with bitwise AND.
/// </summary>
[Flags()]
public enum EHintFunc : uint
{
	/// <summary>
	/// None is zero and matches no single bit; each member below uses one bit from 0 through 17, so
	/// ToUse | TryOn is 0x6000.
	/// </summary>
	None = 0,
	/// <summary>
	/// 出售
	/// </summary>
	Sell = 1,
	/// <summary>
	/// 拍卖
	/// </summary>
	Auction = 1 << 1,
	/// <summary>
	/// 进化
	/// </summary>
	Evolution = 1 << 2,
	/// <summary>
	/// 鉴定
	/// </summary>
	Identify = 1 << 3,
	/// <summary>
	/// 使用道具
	/// </summary>
	UseItem = 1 << 4,
	/// <summary>
	/// 装备道具
	/// </summary>
	Equip = 1 << 5,
	/// <summary>
	/// 宝石升级
	/// </summary>
	GemLevelUp = 1 << 6,
	/// <summary>
	/// 捉下
	/// </summary>
	OffEquip = 1 << 7,
	/// <summary>
	/// 宝石镶嵌
	/// </summary>
	EquipGem = 1 << 8,
	/// <summary>
	/// 宝石捉下
	/// </summary>
	OffGem = 1 << 9,
	/// <summary>
	/// 装备作成
	/// </summary>
	MakeSuit = 1 << 10,
	/// <summary>
	/// NPC商品寄送
	/// </summary>
	MailItem = 1 << 11,
	/// <summary>
	/// 红包界面打开
	/// </summary>
	LuckyBagView = 1 << 12,
	/// <summary>
	/// 钱币兑换、安宁符文和萃灵符文等的的背包--御用
	/// </summary>
	ToUse = 1 << 13,
	/// <summary>
	/// 试用
	/// </summary>
    TryOn = 1<<14,
    /// <summary>
    /// 移动道具到现金位置的标志
    /// </summary> 
    MoveToCashPlace = 1 << 15,
	/// <summary>
	/// 移除试用装备
	/// </summary>
	ReMoveTryOn = 1 << 16,
    /// <summary>
    /// 宝石拆解
    /// </summary>
    GemDismantle = 1 << 17
}
