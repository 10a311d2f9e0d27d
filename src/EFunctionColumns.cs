/// <summary>
/// UI上功能列的枚举
/// 顺序与UIData到Function.xml中的顺序一致
/// </summary>
public enum EFunctionColumns : byte
{
	/// <summary>
	/// Members after Zero count up by one, so values follow declaration order: Task is 1 and
	/// AskRolesInfo is 24.
	/// </summary>
	Zero = 0,//未知功能
	Task,
	SecretSociety,
	Answers,
	TreasureHouse,
	DenseVolume,
	Knight,
	HallOfFame,
	Memoirs,
	RiversAndLakesRoad,
	Lobby,
	MartialArtsDocumentary,
    GiftInterface,
    SurpriseGifts,
    TheFifteenthDay,
    DrawCard,
    Store,
	Achievement,
	EditorialTeam,
	/// <summary>
	/// Reserved1 and Reserved2 still take values 19 and 20, so removing them would shift Activity
	/// and every later member.
	/// </summary>
	Reserved1,
	Reserved2,
	Activity,
	CastellanGuard,
	ManorGuard,
	AskRolesInfo,
	// Names the screens use for columns above.
	Mission = Task,
	/// <summary>
	/// Each alias shares its target's value, so ToString on such a value may return either name.
	/// </summary>
	MysteryScroll = DenseVolume,
	Leaderboard = HallOfFame,
	Town = Lobby,
	Feats = Achievement,
	RolesInfo = Knight,
	Bag = TreasureHouse
}
