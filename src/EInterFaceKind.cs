/// <summary>
/// 界面经过排序，左列为主要，右列为功能。
/// 各界面功能设定：
/// 出现UIBox的，为私有背包，对应<logic name="Zero">里Type = 100时的设定
/// 出现UIEquip的，为装备界面,对应<logic name="Zero">里Type = 8时的设定
/// 出现UISell的，为回收界面,对应<logic name="Zero">里Type = 48时的设定
/// 具体参考数据表。
/// </summary>
public enum EInterFaceKind : byte
{
	/// <summary>
	/// Nothing.
	/// </summary>
	None = 0,
	/// <summary>
	/// UIBox
	/// </summary>
	UIBag = 1,
	/// <summary>
	/// UIActivityToken
	/// </summary>
	UIActivity_Limit = 3,
	/// <summary>
	/// UIQuest
	/// </summary>
	UIMission = 4,
	/// <summary>
	/// UIMysteriousManuscript
	/// </summary>
	UIMysteryScroll = 5,
	/// <summary>
	/// UIPuzzle
	/// </summary>
	UIPuzzle = 6,
	/// <summary>
	/// UICashCenter
	/// </summary>
	UIMall = 7,
	/// <summary>
	/// UIPachinko_Main
	/// </summary>
	UIGashapon = 8,
	/// <summary>
	/// UICity
	/// </summary>
	City = 9,
	/// <summary>
	/// UIWelfare
	/// </summary>
	UIWelfare = 10,
	/// <summary>
	/// UISociety
	/// </summary>
	UISociety = 11,
	/// <summary>
	/// UIMap
	/// </summary>
	UIWorldMap = 12,
	/// <summary>
	/// UIEquip_Refining
	/// </summary>
	UIMyRoles_Wash = 13,
	/// <summary>
	/// UITransport
	/// </summary>
	UITransport = 14,
	/// <summary>
	/// UIArena_Warriors
	/// </summary>
	UIArena_Hall = 15,
	/// <summary>
	/// UIGemInlay
	/// </summary>
	UIMyRoles_Gem = 16,
	/// <summary>
	/// UITown
	/// </summary>
	Town = 17,
	/// <summary>
	/// UIRoleMoreInfo
	/// </summary>
	UIRoleMoreInfo = 18,
	/// <summary>
	/// UIRecord
	/// </summary>
	UIRecord = 19,
	/// <summary>
	/// UIActivity_Game
	/// </summary>
	UIActivity_Game = 20,
	/// <summary>
	/// UIActivity_Melee
	/// </summary>
	UIActivity_Melee = 21,
	/// <summary>
	/// UITenshaDan
	/// </summary>
	UITenshaDan = 22,
	/// <summary>
	/// UIEnchanting
	/// </summary>
	UIEnchanting = 23,
	/// <summary>
	/// 直购界面
	/// </summary>
	DirectPurchaseWarriorFeatures = 24,
	/// <summary>
	/// 武侠轨迹
	/// </summary>
	UIFeats = 25,
	/// <summary>
	/// 好友
	/// </summary>
	UIFriends = 26,
	/// <summary>
	/// 今日之选
	/// </summary>
	UICheckBox = 27,
	/// <summary>
	/// 惊喜礼包界面
	/// </summary>
	UIWelfare_Surprise = 28,
	/// <summary>
	/// 转账
	/// </summary>
	UIDeposit = 29,
    /// <summary>
    /// 排行榜
    /// </summary>
    UILeaderboard = 30,
    Formation = 2,
    MallNpc = UIMall,
    UIArena = UIArena_Hall,
    Direct_Purchase_Store = DirectPurchaseWarriorFeatures
}
