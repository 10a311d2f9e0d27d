/*
 * Holds the game's shared constants and static lookup tables: build and project settings, Unity
 * tag and layer numbers, per-feature gameplay limits, text, item and flag ids, colors, spawn
 * positions and precomputed Animator parameter hashes. Other code reads these members directly
 * through Consts, and Role_LvMax is the one member here that computes its value on each read, from
 * the Data singleton's level table. Many arrays are parallel tables read at the same index (reward
 * step, sale tier, rarity), so an entry added to one needs matching entries in the others. Static
 * readonly members are built once, when the class is first used.
 */
using UnityEngine;
using System;

public partial class Consts
{
	//============Wulin2專案設定============
	public const ushort Project_Version = 107;
	public const ushort Project_Area = 2;
	/// <summary>
	/// Packs area and version into one number: 2 * 10000 + 107 = 20107. The split holds only while
	/// Project_Version stays below 10000; a larger version would spill into the area digits.
	/// </summary>
	public const uint Project_Version_CheckCode = (uint)(Project_Area * 10000 + Project_Version);
	public const string Product_Name = "武林2";
	public const string Project_Name = "WL";
    public const string Project_Email = "support@mail.example";
    public const string Bundle_ID = "com.jaldarex.wulin_formal.android";
	public const string AutoPackage_FTP_Address = "192.168.38.135";
	public const string Project_FTP_Address = "wx2patch.example";
	public const string ReleaseVersion = "1.0.7";
	public const string GAME_LOADPATH = "https://play.google.com/store/apps/details?id=com.jaldarex.wulin_formal.android";
	/// <summary>
	/// One entry per backup slot, matching Deploy_Backup_Max = 3, so slot 0 has no level
	/// requirement and slots 1 and 2 need levels 19 and 21. readonly stops the array reference from
	/// being replaced, but any code can still overwrite its elements.
	/// </summary>
	public readonly static byte[] Deploy_Backup_RequireLv = new byte[] { 0, 19, 21 }; // 出陣武將等級需求
	/// <summary>
	/// Holds three ids, the same count as Mission_RewardFlag_Max, so a loop bounded by that
	/// constant reads every entry.
	/// </summary>
	public readonly static ushort[] Mission_RewardFlagId = new ushort[]{ 2506, 2507, 2508 };
	/// <summary>
	/// Five ascending thresholds, the same count as Achievement_Rank_Max. For example, a value of
	/// 50 reaches the first three entries (0, 15 and 45) but not 80.
	/// </summary>
	public readonly static byte[] AchievementRank_Require = new byte[] { 0, 15, 45, 80, 120 };
	public const byte GAME_MOBILE_VERSION = 1; 
	public const string FacebookId = "<FACEBOOK_APP_ID>";
	public const string FacebookName = "WL2";   
	//======================================

	// 簽名檔-------------------------
	public const string KEY_STORE_NAME 	= "/06.AndroidKey/wl_release.keystore";
	public const string KEY_STORE_PASS 	= "<KEY_STORE_PASSWORD>";
	public const string KEY_ALIAS_NAME	= "wx2";					//key-store -v -list 查詢出來的alias名稱
	public const string KEY_ALIAS_PASS	= "<KEY_ALIAS_PASSWORD>";
	//-------------------------------

	// cooperation
	public const string ToolTitle 		= "WL Tools";

	//Unity設定屬性-----------------
	public const string Project_MainScene = "Assets/01.Scenes/Main.unity";
	public const string Project_EnCrypt_Key = "<ENCRYPT_KEY>";
	public const string Project_EnCrypt_IV = "<ENCRYPT_IV>";

	public const int Bundle_Version_Code = 5;

	public const byte Project_WaitServerResponseTime = 15; // 等待伺服器回應時間

	public const string Project_FTP_Account = "WL_FTP";
	public const string Project_FTP_Password = "<FTP_PASSWORD>";
	//------------------------------

	//----Unity Tag 定義---------------
	public const string Unity_Tag_Player = "Player";
	/// <summary>
	/// These strings must match the tag names defined in the Unity project, letter case included,
	/// because Unity compares tags by exact name.
	/// </summary>
	public const string Unity_Tag_Stage = "Stage";
	public const string Unity_Tag_StageMap = "StageMap";
	public const string Unity_Tag_StageObject = "StageObject";
	public const string Unity_Tag_OcclusionHide = "OcclusionHide";
	//---------------------------------

	//----Unity Layer 定義--------------
	public const int Unity_Layer_Default = 0;
	/// <summary>
	/// Unity layer numbers run from 0 to 31, and layer masks use one bit per layer (1 &lt;&lt;
	/// layer). For example, Unity_Layer_Role = 8 gives the mask 256. Layers 0, 1, 2, 4 and 5 are
	/// Unity's built-in Default, TransparentFX, Ignore Raycast, Water and UI layers.
	/// </summary>
	public const int Unity_Layer_TransparentFX = 1;
	public const int Unity_Layer_IgnoreRaycast = 2;
	public const int Unity_Layer_Water = 4;
	public const int Unity_Layer_UI = 5;
	public const int Unity_Layer_Role = 8;
	public const int Unity_Layer_Refraction = 9;
	public const int Unity_Layer_EventTrigger = 10;
	public const int Unity_Layer_PlantObject = 11;
	public const int Unity_Layer_OnlyShow = 12;
	public const int Unity_Layer_UIRole = 13;
	public const int Unity_Layer_BOSSHide = 14;
	public const int Unity_Layer_NPCRole = 15;
	public const int Unity_Layer_MiniMap = 20;
	public const int Unity_Layer_Wall = 29;
	public const int Unity_Layer_Floor = 30;
	/// <summary>
	/// 31 is the highest layer number Unity allows, so this is the last bit a 32-bit layer mask can
	/// hold.
	/// </summary>
	public const int Unity_Layer_TextureMerge = 31;
	//---------------------------------

	//----遊戲一Phone共用的遊戲常量設定
	public const byte Game_Account_Max = 1; // 記錄玩家最後一次登錄的帳號
	public const byte Game_Account_Server_Max = 2; // 記錄最後一次登入時的 TW: 區服號(0:台灣) CN: 區服號(11:xx 請參考.csv中ServerId欄位的數值) JP: 區服號(0:日本)
	public const byte Game_FunctionHotKey_Max = 3; // 功能熱鍵

	// 目錄設定
	public const string FilePath_Plant = "PLANT/";
	/// <summary>
	/// Directory names end in a slash. Joining FilePath_Scene, FileName_Scene, an id and
	/// FileExtension_Stage by plain concatenation therefore gives a path such as
	/// SCENE/SCENE_12.bytes.
	/// </summary>
	public const string FilePath_Scene = "SCENE/";
	/// <summary>
	/// Has the same value as FilePath_Scene, so the iOS path and the general path resolve to the
	/// same directory.
	/// </summary>
	public const string FilePath_Scene_IOS = "SCENE/";
	public const string FilePath_LightMap = "LightMap/";
	public const string FilePath_Model = "MODEL/";

	// 檔案名稱
	public const string FileName_Plant = "PLANT_";
	public const string FileName_Scene = "SCENE_";
	public const string FileName_Seq = "SEQ_";
	public const string FileExtension_Stage = ".bytes";

	// 動畫常數
	public const string Animation_ClipName_Idle = "idle";
	/// <summary>
	/// Callers should use these keys rather than the literal clip names.
	/// </summary>
	public const string Animation_ClipName_Walk = "walk";
	public const string Animation_ClipName_Run = "run";
	public const string Animation_ClipName_Jump = "jump_pose";
	
	// NPC相關
	public const byte Npc_ActiveSkill_Max = 5; // 使用技能欄數
	public const byte Npc_PassiveSkill_Max = 2; // 被動技能欄數
	public const byte Npc_Relation_Max = 3; // NPC關連度數量
	public const byte Npc_Loot_Max = 8; // 擊殺掠奪
	public const byte Npc_RelationWith_Max = 3; //NPCs
	public const byte Npc_RelationAttr_Max = 2; //關連番號

	//戰鬥
	public const byte Skill_Status_Max = 3; // 技能狀態欄項數量
	public const byte Skill_Attribute_Max = 3; // 技能參數狀態欄項數量
	public const byte Skill_Effect_Max = 6; // 技能效果數量
	public const byte Skill_Hit_Max = 3; // 技能攻擊集合數量(ps.忍術技能有氣絕攻擊)
	public const byte Skill_Animation_Max = 10; // 姿勢欄項總數
	public const byte Skill_Description_Paras_Num = 4; // 技能描述參數數量
	public const byte Status_Attribute_Max = 3; // 技能參數
	public const byte Status_Effect_Max = 2; // 狀態欄效果數量
	public const int MaxStatusNum = 40; // 狀態欄位數量
	public const byte SkillNumberPerHero = 6; // battle skill slots: Common, Special, Active1-4 (FightUnit keeps 6 skill CDs)
	/// <summary>
	/// For NPCs the count adds up as 1 + Npc_ActiveSkill_Max (5) + Npc_PassiveSkill_Max (2) = 8. A
	/// change to either of those constants no longer matches this value unless it is updated too.
	/// </summary>
	public const byte SkillNumberPerCharacter = 8; // skill columns of a character: NPC 1+5+2, hero Common+Special+6 SkillIDs
	
	// 道具
	public const byte Item_Model_Max = 5; // 武器相同部位組合法數量
	public const byte FiveElement_RandEffect_Max = 2; // 一般武器轉換5屬性效果最大數
	public const byte Item_SpecialEffect_Max = 2; // 特色武器效果最大數
	public const byte Item_CostLvDown = 10; // 道具換算倉庫Lv. WxID = (userLv - itemLv) / 10 (最大值7)
	public const byte Gear_Retention = 17; // 寶物最多附屬名數
	public const int CashItemDataDataByte = 80;

	#region 寶物
	public const ushort ItemDataMinIndex = 10000;// 寶物道具資料編號起點
	/// <summary>
	/// Together with Gear_CashGearSourceMin this gives the range 1000 to 1500 for the source value.
	/// </summary>
	public const ushort Gear_CashGearSourceMax = 1500; //官方商城裝備來源 max
	public const ushort Gear_CashGearSourceMin = 1000; //官方商城裝備來源 min
	public const byte Item_ParametersMax = 3; // 道具的說明參數數量
	public const byte Gear_Use_Gem_Max = 3; //閃卡狀態寶石數量
	#endregion

	// 幸運袋
	public const byte LuckyBag_Item_Max = 20; // 記錄InfoY1參數數量
	public const byte LuckyBag_ItemParameter_Max = 2; // 記錄InfoY2參數數量
	public const ushort LuckyBag_PreviewNoBtn = 1000; // 幸運袋無按鈕的區塊

	// 運鏢
	public const byte TransportUI_Open_Lv = 32; // 開啟運鏢的等級
	public const byte Tansport_Reward_Count = 5; // 顯示最大數量
	public const byte Tansport_Enemy_Count = 4; // 顯示最大數量
	public const byte Tansport_Member_Count = 4; // 顯示最大數量

	// 公會
	public const byte CreatGuildLvLimit = 15; // 創立公會需求等級
	public const byte GuildMaxLv = 10;// 公會最高等級
	public const byte ApplyGuildLimitLv = 9;//顯示可以申請的幫派等級

	// 揹包定數
	public const byte Bag_OverSpace = 30;
	
	// 關卡
	public const byte Stage_TownAchieveReward_Max = 3; // 鄉鎮成就獎勵最大值
	public const byte Stage_Achieve_Max = 3; // 成就獎勵最大值
	public const byte Stage_ShowReward_Max = 4; // 秀完整關卡獎勵最大值
	public const byte Stage_CommonReward_Max = 2; // 平時獎勵的最大值
	public const byte Stage_PassReward_Max = 5; // 關卡獎勵最大值
	public const byte Stage_DungeonReward_Max = 4; // 地城獎勵最大值
	public const byte Stage_Teammate_Max = 2; // 隊伍玩家最大值(將自己排除後)
	public const byte Stage_GeneralHpBar_Max = 5; // 大血條最大值
	public const byte Stage_PhaseCondition_Max = 4; // 通關條件最大值
	public const byte Stage_PhaseFlag_Max = 4; // PhaseFlagId最大值
	/// <summary>
	/// Dungeon_Pass_ItemId and Activity_Pass_ItemId below share the value 31078, so a lookup by
	/// item id cannot tell those two apart.
	/// </summary>
	public const ushort Stage_Pass_ItemId = 31043; // 關卡道具編號
	public const ushort Dungeon_Pass_ItemId = 31078; // 地城出口道具編號
	public const ushort Activity_Pass_ItemId = 31078; // 活動出口道具編號

	// 武將類
	public const ushort Warrior_NpcId_Max = 500; // 武將NPC參照用上限
	public const byte Warrior_Gear_Max = 6; // 武將可裝備武器數量
	public const byte Warrior_Gem_Max = 6; // 寶石鑲嵌位置總數	
	public const byte Warrior_Skill_Max = 7; // 技能格數量
	public const byte Warrior_PillsUsed_Max = 15; // 修練丹數量
	public const byte Warrior_Spare_Max = 20; // 備用武將上限
	public const byte Warrior_FightingSkill_Max = 3; // 上陣武將的技能欄數
	public const byte Warrior_Star_Min = 1; // 資質星數下限
	public const byte Warrior_Star_Max = 5; // 資質星數上限
	public const byte GodUpStar = (byte)EHeroRank.God; // star from which a hero takes its GodUp model and material
	public const byte Warrior_Relation_Max = 3; // 武將關連度數量
	public const byte Warrior_Hotkey_RequireLv = 40; // 武將皮影戲設定開啟等級
	public const byte Warrior_Hotkey_Max = 3; // 武將皮影戲功能熱鍵
	public const byte Warrior_ChaseDistance_Max = 18; //定點副本隨從距離
	public const ushort Warrior_LevelUp_ItemId = 31042; // 武將提升道具編號
	public const byte Warrior_LevelUp_ItemCount = 5; // 武將提升道具編號
	public const byte Warrior_MaxExtraUse = 10; //修練後武將技能及裝備信息可使用的上限次數
	public const byte Warrior_MaxSource = (byte)9; // 武將祖傳上限
	public const byte Warrior_MinEnhanceLV = 11; // 屬性強化最低等級需求
	public const byte Warrior_FlyLv_Max = 30; // 飛行武將義氣上限
	public const byte Warrior_ItemRecord_Max = 40; // 收集物產品記錄上限
	public const byte Warrior_SaveByte_Max = 60; // 收集物產品記錄上限

	// 出陣陣容
	public const byte Deploy_Max = 5; // 出陣人數最大值
	/// <summary>
	/// The limits add up: Deploy_Guard_Max (2) + Deploy_Backup_Max (3) = Deploy_Max (5).
	/// </summary>
	public const byte Deploy_Guard_Max = 2; // 常駐人數最大值
	public const byte Deploy_Backup_Max = 3; // 出陣陣形最大值

	// 任務
	public const byte Mission_SpecialMissionData_Max = 3; // 課金任務資料最大值
	/// <summary>
	/// Has the same value as Mission_DailyMission_Max on the next line, but the two are separate
	/// constants, so a change to one leaves the other as it is.
	/// </summary>
	public const byte Mission_DailyMissionCount = 10; // 每日任務數量
	public const byte Mission_DailyMission_Max = 10; // 每日任務資料最大值
	public const byte Mission_SpecialReset_Max = 8; // 可重置的特別任務數量
	public const byte Mission_iparameter_Max = 3; // 任務領獎iparameter參數最大值
	public const byte Mission_RewardFlag_Max = 3; // 任務領獎Flag最大值

	// 共用
	public const byte Reward_Parameter_Max = 2; // 獎勵項目數量

	// 交流
	public const byte Social_Mail_Reward_Max = 5; // 郵件獎勵數量
	public const byte Social_Gift_GetReward_Max = 6; // 禮物得到獎勵數量
	public const byte Social_Gift_SendReward_Max = 4; // 禮物送出獎勵數量
	public const byte Social_Gift_SendCount_Max = 10; // 禮物次數最大上限
	public const byte Social_Mail_Save_Max = 50; // 郵件上限
	public const byte Social_Assist_Max = 5; // 共鬥武將最多數

	// 諸活動
	public const byte Activity_Reward_Max = 4; // 獎勵最大數
	public const byte Activity_Parameter_Max = 5; // 參數最大數
	public const byte Activity_Stage_Max = 3; // Id Stage最大數
	public const byte Activity_Ambush_Point_Max = 4; // 伏兵活動數據點最大數
	public const byte Activity_UseDonationBox_Max = 3; // 每人最多能使用募款箱3次
	public const byte Activity_BlackBoard_Challenge_Max = 10; // 每人最多只能挑戰10次榜單
	public const byte Activity_TimesSave_Max = 50; // 記錄次數存取的最大上限
	public const byte Activity_PublicEnemy_Enhance_Max = 10; // 討伐軍強化上限
	public const byte Activity_ArathiBasin_Player_Max = 3; // 戰場資訊玩家數
	public const byte Activity_ArathiBasin_Resource_Max = 20; // 戰場最大佔領數
	public const byte Activity_EndlessTowner_Warrior_Max = 5; // 無限塔武將限定數量

	// 達成
	public const byte Achievement_Parameter_Max = 4; // 領獎參數數量
	public const byte Achievement_Reward_Max = 2; // 達成獎勵數量
	public const byte Achievement_Rank_Max = 5; // 達成稱號最大數量(不含初期1種稱號)
	/// <summary>
	/// Sizes are in bytes. If the flags are stored one per bit, 125 bytes hold 1000 flags, and the
	/// Role_*_Flag_MaxByte values below give 240, 104 and 280 flags.
	/// </summary>
	public const byte Achievement_Flag_MaxByte = 125; // 達成資料旗標最大數量

	// 排行榜
	public const byte Leaderboard_Winner_Max = 3; // 排行榜得獎者最大數
	public const byte Leaderboard_Kind_Max = 9; // 排行榜最大種類

	// 角色
	public const byte Role_WorldChatRequireLv = 10; // 角色等級顯示的等級需求
	public const byte Role_WorldChatRequireMoney = 100; // 角色等級顯示的等級需求
	public const byte Role_TransformFury_Max = 50; // 角色變身怒氣最大數量
	public const byte Role_TransformLv_Max = 4; // 角色變身等級最大數量
	public const ushort Role_CreateRole_StageId = 101; // 捏角色場景編號
	public const byte Role_Weapon_Max = 4; // 持有武器種類
	public const byte Role_Career_Max = 3; // 職業數量
	public const float Role_Height = 3.5f; // 角色高度
	public const float Role_Radius = 0.8f; // 角色半徑
	public const float Role_WalkSpeed = 5.0f; // 角色走路速度
	public const byte Role_Animator = 101; // 角色動畫用的precode
	public const byte Role_HairStyle_Max = 5; // 濾鏡，SWF的髮型數量
	public const byte Role_Warrior_Max = 100; // 角色持有武將的最大數量
	public const byte Role_BagItem_Max = 100; // 角色擁有的揹包內道具的最大上限
	public const byte Role_Common_Flag_MaxByte = 30; // 角色遊戲通常狀態旗標最大數量
	public const byte Role_Activity_Flag_MaxByte = 13; // 角色活動狀態旗標最大數量
	public const byte Role_Dungeon_Flag_MaxByte = 35; // 角色活動狀態旗標最大數量
	public const byte Role_ChatMessage_Max = 50; // 角色聊天訊息最大存放容量
	public const ushort Role_CookieEneger = 20; // 發餅乾，加EP20
	public const ushort Role_StaminaMax = 999; // SP最大值
	public const ushort Role_EnegerMax = 999; // EP最大值

	// 角色最高等級
	public static byte Role_LvMax
	{
		// The value is not cached: each read asks the Data singleton for lvData's row count, so it
		// follows whatever the level table holds at that moment.
		get
		{
			// The cast to byte keeps only the low 8 bits, so the result equals the row count only
			// while the table has at most 255 rows. A table of 256 rows would read as 0.
			return (byte)Singleton<Data>.Inst.lvData.Count;
		}
	}

	// 寶石倉庫
	public const byte Gembag_Max = 220; // 寶石倉庫max

	// 武器檔案
	public const byte GetItemBox_Max = 20; // 取得道具提示 最大顯示個數

	// 酒館
	public const byte Inn_OpenLv = 32; // 開啟後有玩美醬刷新，但是不能交心
	public const byte Inn_TitleMaxLv = 3; // 頭銜最大等級
	public const byte Inn_WineMax = 3; // 酒菜最大次數
	public const byte Inn_EatMax = 3; // 食物最大次數
	public const byte Inn_TalkOptions_Max = 4;// 聊天可獲得的選項數量
	public const byte Inn_GiftOptions_Max = 3; // 酒館送禮可獲得選項
	public const byte Inn_InnCustomMax = 50;// 上限50筆，自訂最大只有49否則會當機
	public const byte Inn_MaxFeelLv = 10; // 同伴最大好感等級
	public const byte Inn_MaxCharmLv = 4; // 同伴最大魅力等級
	public const byte Inn_OpenEquipBeauty = 5; // 同伴裝備的第5格需要解開寶石力量

	// 交流所
	public const byte Guild_ApplyMax = 5; // 設定加入家族上限(小於10否則會當機)
	public const ushort Guild_CreatMoney = 10000; // 創立公會花費
	public const byte Guild_GuildNameMax = 7; // 幫派名稱上限
	public const byte Guild_ShortInfoMax = 20; // 幫派簡介
	public const byte Guild_AnnceMax = 40; // 幫派性質以及公告上限字數
	public const byte Guild_DailyMissionLv = 23; // 公會每日任務等級
	public const ushort Guild_MoneyGetDevelope = 100; // 錢給會貢數量
	public const ushort Guild_MoneyGetContributioin = 100; // 錢給個人貢獻
	public const ushort Guild_MoneyGetGuildMoney = 750; // 錢給公會建設
	public const ushort Guild_GoldGetDevelope = 100; //現金給會貢數量
	public const ushort Guild_GoldGetContributioin = 1000; // 現金給個人貢獻
	public const ushort Guild_GoldGetGuildMoney = 1500; // 現金給公會建設
	public const byte Guild_ActivityByteMax = 2; // 一次活動最多紀錄領獎個數(這個關聯MenuAction BYTE數量限制)
	public const int Guild_DoubleLocationMoney = 500; // 另一個地點花費
	public const ushort Guild_SelfMaxDistance = 1000;//可移動最遠距離
	/// <summary>
	/// Unlike the other guild limits this is a double, so comparisons against it are made in
	/// floating point.
	/// </summary>
	public const double Guild_GuildMaxDistance = 30000d;//公會建造距離上限
	/// <summary>
	/// X, Y and length each have their own ratio, so the two axes can be rescaled independently.
	/// With 1000, a UI distance of 1 stands for 1000 map units.
	/// </summary>
	public const int LocaiontScale_X = 1000; // 地圖與管理界面的比值(X方向)
	public const int LocaiontScale_Y = 1000; // 地圖與管理界面的比值(Y方向)
	public const int LocaiontScale_Length = 100; // 地圖與管理界面的比值(長度)

	// 主選單
	public const int LoginAward_MaxMoney = 900000000; //登入餘額上限

	// 救援存檔點
	public const byte SavePointActivity_LuckyBagMax = 10; // 最多送10次

	// 關羽活動
	public const byte Activity_DropCup_Count = 99; // 最大及格次數

	//運鏢
	public const ushort TransportItemLocation = 1000; // 1000才決得物品的起點(非陣容list)

	//個人排行榜活動
	public const byte Activity_SingletransportRank_Max = 3;//個人排行榜最大類別
	/// <summary>
	/// Three thresholds in ascending order, one per category of Activity_SingletransportRank_Max.
	/// Activity_SingletransportRankString on the next line holds the text id for each category at
	/// the same index.
	/// </summary>
	public readonly static ushort[] Activity_SingletransportRankCount = new ushort[] { 0, 50, 100 }; // 個人排行榜名次門檻
	public readonly static uint[] Activity_SingletransportRankString = new uint[] { 38583, 38584, 38585 }; // 個人排行榜文字ID

	// 3DUI
	public const byte ShowUI_3DModel_Max = 4; // 顯示3DUI中的模型上限
	public const float WIDTH_SCALE3D = 105f; // base scale of a model in the 3D UI

	// 市集(分享市集)
	public const int Market_AddGoodsMinMoney = 5000; // 上架物品最低售價

	// 拍賣
	public const int Auction_MaxAddGoodsMoney = 999999999; // 最大上架金額

	// 武器檔案
	public const int Width_Original = 170; // 其他名稱不變
	public const int Width_Second = 150; // 第二個變長，
	public const int Width_Third = 130; // 第三個最長

	// 上下線
	public const byte Clip_Num = 6; // 收到クリップ(6)分鐘拆開
	public const byte Clip_Max = 100; // 收到クリップ最大數量(100)

	// Task
	public const byte Fight_Num = 4; // 每天戰鬥次數
	public const byte Max_Fight_Count = 200; // 累計的戰鬥次數上限
	// 寶石合成所
	public const int Composite_Lv_Limit = 40; // 開啟寶石合成所等級

	// 道具圖的按鈕定義
	public const byte ITEM_EFFECT_IDX = 2; // 道具功能

	//拉霸
	public const byte Vip_Fight_Ten_Lv = 2; // 拉霸VIP何等開啟連續十次功能
	public const ushort Max_Fight_ItemId = 31065; // 戰鬥限制解除券
	public const byte Gashapon_AdjunctItem_Max = 2; // 最多裝備道具的欄位數

	//Hero Monkey Story 跑動旗標設定
	//Flags
	//存檔用旗標管理類
	public const int MAX_NUMBER_FLAGS_INFINITY = 3000; // ex.主腳本、劇情
	public const int MAX_SAVENUMBER_FLAGS_INFINITY = 376; // 存檔用
	public const int MAX_NUMBER_FLAGS_TEMPORARY = 350; // ex.小遊戲
	public const int MAX_SAVENUMBER_FLAGS_TEMPORARY = 44; // 存檔用
	public const int MAX_SAVENUMBER_FLAGS_PUZZLE = 900; // ex.解謎活動

	//左回転と右回転の線分情報
	private const float LineStandardDistant = 1.0f;
	/// <summary>
	/// Sixteen points on the edge of a square with half-width LineStandardDistant. They run from
	/// (0, 1) right along the top, down the right side, left along the bottom and back up, with a
	/// point at 0.4 of each half-edge. In terms such as 0.4f*+LineStandardDistant the + is a unary
	/// plus, so the value is simply 0.4 times the distance.
	/// </summary>
	public readonly static Pos[] PosOfLine = new Pos[] {
		new Pos(0*+LineStandardDistant, 1*+LineStandardDistant),
		new Pos(0.4f*+LineStandardDistant, 1*+LineStandardDistant),
		new Pos(1*+LineStandardDistant, 1*+LineStandardDistant),
		new Pos(1*+LineStandardDistant, 0.4f*+LineStandardDistant),
		new Pos(1*+LineStandardDistant, 0*+LineStandardDistant),
		new Pos(1*+LineStandardDistant, -0.4f*+LineStandardDistant),
		new Pos(1*+LineStandardDistant, -1*+LineStandardDistant),
		new Pos(0.4f*+LineStandardDistant, -1*+LineStandardDistant),
		new Pos(0*+LineStandardDistant, -1*+LineStandardDistant),
		new Pos(-0.4f*+LineStandardDistant, -1*+LineStandardDistant),
		new Pos(-1*+LineStandardDistant, -1*+LineStandardDistant),
		new Pos(-1*+LineStandardDistant, -0.4f*+LineStandardDistant),
		new Pos(-1*+LineStandardDistant, 0*+LineStandardDistant),
		new Pos(-1*+LineStandardDistant, 0.4f*+LineStandardDistant),
		new Pos(-1*+LineStandardDistant, 1*+LineStandardDistant),
		new Pos(-0.4f*+LineStandardDistant, 1*+LineStandardDistant)	
	};
	/// <summary>
	/// Stated separately from PosOfLine.Length, so it has to be kept equal to the 16 entries above
	/// by hand.
	/// </summary>
	public const int LengthOfPosLine = 16;

	//GetTresureData定数
	public const int Max_TresureCount = 10;
	public const int Max_BonusCount = 2;
	public const int Max_ShareTresureCount = 3;

	// 效果存取
	public const byte SpecialWeapons_Effect_Num = 8; // 特色武器最大屬性數
	public const byte Enchanting_Effect_Groups = 10; // 一般附魔組數
	public const byte Enchanting_Effect_Num = 4; // 一般附魔組詞條數量
	public const byte Item_Effect_Max = 5; // 道具效果數量
	public const byte Item_Tip_Num = 10; // 道具TIP共10個位置

	// 道具強化
	public const byte Purify_Weights_Max = 5; // 最多使用裝備5次
	public const byte Purify_WashPractice_Value = 148; // 角色等級表PractiseValue

	//武將共通
	public const byte Role_HotKey_Max = 3; // 武將的功能熱鍵數量

	//武將技
	public const byte Skill_HotKey_Max = 4; // 技能熱鍵

	//神秘卷軸
	public const byte Skill_Scroll_Max = 3; // 神秘卷軸技能最大數量
	public const byte MysteryScroll_OpenLv = 2; // 神秘卷軸可以開啟的最低等級
	public const byte MysteryScroll_OpenResetLv = 4; // 至少要刷新的等級
	public const byte MysteryScroll_FreeForResetLv = 20; // 20級以下免費刷新
	public const byte MysteryScroll_CostPerPoint = 100; // 刷新一次扣100點
	/// <summary>
	/// Six entries, the same count as MysteryScroll_Kind. Neighbouring values differ by 4.
	/// </summary>
	public readonly static ushort[] MysteryScroll_Series_Final = new ushort[] { 364, 368, 372, 376, 380, 384 };	// 神秘卷軸技能最終形態
	public const byte MysteryScroll_TabCount = 4; // 神秘卷軸技能分頁按鈕數量
	public const byte MysteryScroll_Kind = 6; // 獲得技術名，技之/刀操/力鬥/氣魄/知略/武勳
	public const byte MysteryScroll_Active = 3; // 技全開啟所必須的技術名種類數
	public const byte MysteryScroll_Level = 4; // 技之開啟，刀操開啟，力鬥開啟，知略開啟，各武將等轄層數
	/// <summary>
	/// Read together with MysteryScroll_CollectEffect and MysteryScroll_CollectEffectSecond at the
	/// same index. All three hold five entries, so for example index 2 pairs the goal 18 with
	/// effect 20955 and 15 seconds.
	/// </summary>
	public readonly static byte[] MysteryScroll_CollectGoal = { 8, 12, 18, 24, 30 }; // 神秘卷軸防禦技集點獎勵
	public readonly static uint[] MysteryScroll_CollectEffect = { 20953, 20954, 20955, 20956, 20957 }; // 防禦技集點獎勵
	public readonly static byte[] MysteryScroll_CollectEffectSecond = { 5, 10, 15, 20, 25 }; // 防禦技集點獎勵秒數
	/// <summary>
	/// A Color32 assigned to a Color field converts its 0-255 channels to Unity's 0-1 floats. For
	/// example, 66 becomes 66 / 255 ≈ 0.259.
	/// </summary>
	public readonly static Color MysteryScroll_DarkGray = new Color32(66, 66, 66, 255); // 深灰色
	public readonly static Color MysteryScroll_Red = new Color32(229, 39, 39, 255); // 神秘卷軸紅色
	public readonly static string MysteryScroll_GreenPlus = "ICON_079"; // 綠色加號
	public readonly static string MysteryScroll_GrayPlus = "ICON_079_2"; // 灰色加號

	// 武將回憶錄
	public readonly static Color RecordUnlockColor = new Color32(236, 186, 144, 255);
	public readonly static Color RecordUnlockEffectColor = new Color32(118, 61, 50, 255);
	public const byte RecordOpenLv = 7;	// 開放等級
	public const byte RecordDialogMax = 25;	// 回憶錄對話數量
	public const byte RecordWarriorStoryMax = 4;	// 武將故事數量上限
	public const ushort RecordOpenShareFunction = 1238;	// 開放分享功能的旗標編號

	/// <summary>
	/// Index equals the digit value, so ChineseNumber[7] is the numeral for 7.
	/// </summary>
	public readonly static string[] ChineseNumber = new string[]{ "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
	/// <summary>
	/// Index i holds the unit for the 10^i place. Index 0 is empty for the ones place, 4 is 萬
	/// (10^4) and 8 is 億 (10^8).
	/// </summary>
	public readonly static string[] ChineseUnit = new string[]{ "", "十", "百", "千", "萬", "十萬", "百萬", "千萬", "億" };

	//拉霸推銷
	public readonly static byte[] Sale_TriggerLv = new byte[] { 26, 34, 42 };    // 推銷8抽，推銷80抽，推銷300抽
	/// <summary>
	/// These three sale tables and Sale_TriggerLv line up by index: entry 0 of each belongs to the
	/// same offer. The offer at index 0, for example, is tied to level 26, lucky bag 681, flag
	/// 1243, purchase id 63 and text id 622287.
	/// </summary>
	public readonly static ushort[] Sale_LuckyBagID = new ushort[] { 681, 682, 683 };    // 推銷8抽，推銷80抽，推銷300抽用的幸運袋ID
	public readonly static ushort[] Sale_PurchaseFlag = new ushort[] { 1243, 1244, 1245 };   // 推銷8抽，推銷80抽，推銷300抽是否已購買的旗標ID
	public readonly static byte[] Sale_PurchaseID = new byte[] { 63, 64, 65 };   // 推銷8抽，推銷80抽，推銷300抽是否已購買的旗標ID
	public readonly static uint[] Sale_TotalWorthTextID = new uint[] { 622287, 622288, 622289 };   // 推銷8抽，推銷80抽，推銷300抽的文字ID
	public readonly static string Sale_Button_Buy = "button_004_N";
	public readonly static string Sale_Button_AlreadyBuy = "button_005_N";
	public const byte Sale_InclusionCount = 8;  // 顯示幾種內容物

	//交流所 公會戰
	public const byte GuildChallenge_OpenGuildLv = 2;   // 第幾級的公會可以使用公會戰功能
	public const byte GuildChallenge_PlayerInBattleMax = 6; // 最大戦鬥人數
	public const byte GuildChallenge_PlayerInGuildMax = 100;    // 一個公會可容納最大人數
	/// <summary>
	/// 900 seconds is a 15-minute battle.
	/// </summary>
	public const int GuildChallenge_TotalBattleTime = 900; // 一場戰鬥時間(秒)
	/// <summary>
	/// At one refresh every 15 seconds, a 900-second battle sees 60 updates of the sign-up list.
	/// </summary>
	public const float GuildChallenge_DataUpdateTime = 15.0f; // 每15秒更新一次 公會戰報名列表資料
    public const byte GuildChallenge_BuffPersentPerBuff = 3;    // 每個Buff多恢復多少%
	public const byte GuildChallenge_ResurrectionTime = 60; // 死後返城時間
	public readonly static string GuildChallenge_WinnerSprite = "ICON_141";
	public readonly static string GuildChallenge_LoserSprite = "ICON_142";
	public readonly static string GuildChallenge_AllowEnterScene = "button_004_N";  // 允許進入戰鬥場景
	public readonly static string GuildChallenge_DenyEnterScene = "button_4or5_D";
	public readonly static string GuildChallenge_PlayerSelfFrame = "button_007_D";  // 選擇玩家自己本身
	public readonly static string GuildChallenge_OtherPlayerFrame = "button_007_N"; // 選擇玩家自己本身
    public readonly static Color GuildChallenge_RedIcon = new Color32(236, 52, 52, 255);    // 紅色透明icon色碼
    public readonly static Color GuildChallenge_BlueIcon = new Color32(0, 87, 255, 255);    // 藍色透明icon色碼
	/// <summary>
	/// Six stage ids, the same count as GuildChallenge_PlayerInBattleMax, while
	/// GuildChallenge_BattleSceneCenter holds only two centers.
	/// </summary>
	public readonly static ushort[] GuildChallenge_BattleStageID = new ushort[] {54116, 54117, 54118, 54119, 54120, 54121};  // 公會戰各各場景編號
	public readonly static Vector3[] GuildChallenge_BattleSceneCenter = new Vector3[] { new Vector3(76.25f, 0.05f, 41.25f), new Vector3(51.0f, 0.05f, 39.0f)}; // 公會戰場景中心座標
	/// <summary>
	/// Six spawn points per side, one per player of GuildChallenge_PlayerInBattleMax. Side A
	/// alternates x between 57.5 and 62.5 while z steps by 2.5, and side B does the same around x
	/// 90 and 95.
	/// </summary>
	public readonly static Vector3[] GuildChallenge_Scene01_SpawnPositionA = new Vector3[] { new Vector3(57.5f, 0.05f, 40.0f), new Vector3(62.5f, 0.05f, 42.5f), new Vector3(57.5f, 0.05f, 45.0f), new Vector3(62.5f, 0.05f, 47.5f), new Vector3(57.5f, 0.05f, 50.0f), new Vector3(62.5f, 0.05f, 52.5f) }; // 公會戰場景01出生座標群
	public readonly static Vector3[] GuildChallenge_Scene01_SpawnPositionB = new Vector3[] { new Vector3(90.0f, 0.05f, 30.0f), new Vector3(95.0f, 0.05f, 32.5f), new Vector3(90.0f, 0.05f, 35.0f), new Vector3(95.0f, 0.05f, 37.5f), new Vector3(90.0f, 0.05f, 40.0f), new Vector3(95.0f, 0.05f, 42.5f) }; // 公會戰場景01出生座標群
	/// <summary>
	/// The y values 105 and -75 are 180 degrees apart, so if applied as Euler rotations the two
	/// sides start facing each other.
	/// </summary>
	public readonly static Vector3 GuildChallenge_Scene01_SpawnDirectionA = new Vector3(0, 105.0f, 0);   // 公會戰場景01出生時的方向
	public readonly static Vector3 GuildChallenge_Scene01_SpawnDirectionB = new Vector3(0, -75.0f, 0);   // 公會戰場景01出生時的方向

    /// <summary>
    /// Each point is the previous one moved by (3, 0, 3), so the six players stand on a diagonal
    /// line. Side B uses the same step from (56, 0.05, 24).
    /// </summary>
    public readonly static Vector3[] GuildChallenge_Scene02_SpawnPositionA = new Vector3[] { new Vector3(36.0f, 0.05f, 44.0f), new Vector3(39.0f, 0.05f, 47.0f), new Vector3(42.0f, 0.05f, 50.0f), new Vector3(45.0f, 0.05f, 53.0f), new Vector3(48.0f, 0.05f, 56.0f), new Vector3(51.0f, 0.05f, 59.0f) }; // 公會戰場景01出生座標群
    public readonly static Vector3[] GuildChallenge_Scene02_SpawnPositionB = new Vector3[] { new Vector3(56.0f, 0.05f, 24.0f), new Vector3(59.0f, 0.05f, 27.0f), new Vector3(62.0f, 0.05f, 30.0f), new Vector3(65.0f, 0.05f, 33.0f), new Vector3(68.0f, 0.05f, 36.0f), new Vector3(71.0f, 0.05f, 39.0f) }; // 公會戰場景01出生座標群
    /// <summary>
    /// As in scene 01, the y angles 135 and -45 differ by 180 degrees, giving the two sides
    /// opposite headings.
    /// </summary>
    public readonly static Vector3 GuildChallenge_Scene02_SpawnDirectionA = new Vector3(0, 135.0f, 0);   // 公會戰場景01出生時的方向
    public readonly static Vector3 GuildChallenge_Scene02_SpawnDirectionB = new Vector3(0, -45.0f, 0);   // 公會戰場景01出生時的方向

	// 武將
	public const byte Hero_Rank_Num = 5; // 武將階級數量
	public const byte Hero_Skill_Max_Num = 6; // 武將技能最大數量
	public const byte Hero_RelationWith_Max = 3; // 武將關連對象數量
	public const byte Hero_RelationAttr_Max = 2; // 武將關連屬性數量
	public const byte Hero_Relation_Max = 2; // 武將關連數量
	public const byte Hero_Voice_Max = 2; // 武將語音數量
	public const byte Hero_Captain_Effect_Max = 2; // 隊長效果數量

	// 武將武力
	public readonly static int AI_Paras_Num = 3;
	public readonly static int AI_Cond_Max_Num = 2;

	// 武將(目前NPC也是)故事
	public readonly static int[ , ] HeroCaptionEffectIndex = new int [ , ] { { 0, -1 }, { 1, -1 }, { 2, -1 }, { 3, 4 }, { 5, 6 } };
	public readonly static uint[] HeroFeatureStrIndex = new uint[] { 0, 20059, 20060, 20061 };

	// Animator控制器名稱清單（Mecanim）
	public readonly static string[] AnimControllerNames = new string[] {"Animator_00001", "Animator_00001", "Animator_00002", "Animator_00004", "Animator_00005",
        "Animator_00006", "Animator_00007", "Animator_00008", "Animator_00009", "Animator_00010", "Animator_00011", "Animator_00012", "Animator_00013", "Animator_00014",
        "Animator_00015", "Animator_00016", "Animator_00017", "Animator_00018", "Animator_00019", "Animator_00020", "Animator_00021", "Animator_00022", "Animator_00023",
        "Animator_00024", "Animator_00025", "Animator_00026", "Animator_00027", "Animator_00028", "Animator_00029", "Animator_00030"};
	/// <summary>
	/// Animator.StringToHash runs once here, when the class initializes, so per-frame Animator
	/// calls pass an int instead of hashing a string each time. Each name must match the
	/// controller's parameter name exactly, case included, or the hash finds no parameter.
	/// </summary>
	public static readonly int MecanimT_Choose = Animator.StringToHash("Choose");	// 武將選擇時曲子
	public static readonly int MecanimT_Create = Animator.StringToHash("Create");	// 武將創建時曲子
	public static readonly int MecanimT_JumpUp = Animator.StringToHash("JumpUp");	// 武將創建時跳起
	public static readonly int MecanimT_JumpRoll = Animator.StringToHash("JumpRoll");	// 武將創建時翻滾
	public static readonly int MecanimT_Drink = Animator.StringToHash("Drink");	// 酒館喝酒
	public static readonly int MecanimT_Pose = Animator.StringToHash("Pose");	// Pose
	public static readonly int MecanimF_PoseIndex = Animator.StringToHash("PoseID");	// PoseID
	public static readonly int MecanimT_Indiana = Animator.StringToHash("Indiana");	// 寶箱
	public static readonly int MecanimF_IndianaID = Animator.StringToHash("IndianaID");	// 寶箱
	public static readonly int MecanimT_Rookie = Animator.StringToHash("Rookie");	// 新手
	public static readonly int MecanimF_RookieID = Animator.StringToHash("RookieID");	// 新手
	public static readonly int MecanimB_RookieTalk = Animator.StringToHash("RookieTalk");	// 新手對話中
	public static readonly int MecanimT_SeqStart = Animator.StringToHash("SeqStart");	// 對話表演
	public static readonly int MecanimT_SeqEnd = Animator.StringToHash("SeqEnd");	// 對話表演
	public static readonly int MecanimF_SeqIndex = Animator.StringToHash("SeqIndex");	// 表演ID
	public static readonly int MecanimB_DeadRoll = Animator.StringToHash("DeadRoll");	// 死亡滾動
	public static readonly int MecanimB_DeadNormal = Animator.StringToHash("DeadNormal");	// 跌倒
	public static readonly int MecanimT_Hit = Animator.StringToHash("Hit");	// 跌倒
	public static readonly int MecanimT_Show = Animator.StringToHash("Show");	// 基本動畫，秀出，ps.一般攻撃一開始的姿勢
	public static readonly int MecanimB_Dizzy = Animator.StringToHash("Dizzy");	// 基本動畫一直昏眩
	public static readonly int MecanimB_Assault = Animator.StringToHash("Assault");	// 基本動畫一直隨意之衝撃
	public static readonly int MecanimB_Whirlwind = Animator.StringToHash("Whirlwind"); // 基本動畫一直旋風
	public static readonly int MecanimT_Attack = Animator.StringToHash("Attack");	// 一般攻撃或技
	public static readonly int MecanimT_SpellEnd = Animator.StringToHash("SpellEnd");	// 強去技能倒數計數完，施展技，技發動完畢       
	public static readonly int MecanimT_AttackStop = Animator.StringToHash("AttackStop");	// 謂一戰闘正中，在施展強去技能前，可以連續一般攻撃，此為停止連續一般攻撃指令
	public static readonly int MecanimF_AttackFront = Animator.StringToHash("AttackFront");	// 一般攻撃前趨1-5(強去技能或技前置動畫可自訂)
	public static readonly int MecanimF_AttackBehind = Animator.StringToHash("AttackBehind");	// 一般攻撃後牽1-5(強去技能或技前置動畫可自訂)
	public static readonly int MecanimT_Idle = Animator.StringToHash("Idle");	// 基本動畫idle
	public static readonly int MecanimB_Run = Animator.StringToHash("Run");	// 基本動畫idle
	public static readonly int MecanimT_Walk = Animator.StringToHash("Walk");	// 基本動畫idle
	public static readonly int MecanimF_Speed = Animator.StringToHash("Speed");	// 士氣
	public static readonly int MecanimF_IdleKind = Animator.StringToHash("IdleKind");	// 武將idle動畫選擇
	public static readonly int MecanimF_WeaponKind = Animator.StringToHash("WeaponKind");	// 騎馬武將戰鬥設定
	public static readonly int MecanimF_DeadKind = Animator.StringToHash("DeadKind");	// 死亡動畫選擇

    public static readonly ushort m_NpcD_BMSword_PlayerID = 5030;
    public static readonly ushort m_NpcD_BWSword_PlayerID = 5031;
    public static readonly ushort m_NpcD_BMPlayerID = 60001;   // 暗殺者男
    public static readonly ushort m_NpcD_BWPlayerID = 60002;   // 暗殺者女
    public static readonly ushort m_NpcD_UMPlayerID = 60003;   // 無字書男
    public static readonly ushort m_NpcD_UWPlayerID = 60004;   // 無字書女

    public static readonly ushort m_Audio_MDead = 40001;   // 死亡聲音(男)
    public static readonly ushort m_Audio_WDead = 40002;   // 死亡聲音(女)

    /// <summary>
    /// The channels (255, 60, 88) differ from every Unity_Color_* value below.
    /// </summary>
    public static readonly Color m_Color_Red = new Color32(255, 60, 88, 255);

	//==============Unity色碼================
	public static readonly Color Unity_Color_White = new Color32(255, 255, 255, 255); // 純白色
	/// <summary>
	/// Written as Color32 bytes and stored as Color, so the values are converted to 0-1 floats at
	/// initialization. For example, 247 becomes about 0.969.
	/// </summary>
	public static readonly Color Unity_Color_TextWhite = new Color32(247, 242, 212, 255); // 文字顏色白
	public static readonly Color Unity_Color_Black = new Color32(0, 0, 0, 255); // 純黑色
	public static readonly Color Unity_Color_TextBlack = new Color32(20, 10, 5, 255); // 文字顏色黑
	public static readonly Color Unity_Color_MiniMapBlue = new Color32(29, 119, 255, 255); // 小地圖顏色
	public static readonly Color Unity_Color_Blue = new Color32(52, 112, 202, 255); // 文字顏色藍
	public static readonly Color Unity_Color_Green = new Color32(179, 224, 187, 255); //  文字顏色綠
	public static readonly Color Unity_Color_SkyBlue = new Color32(152, 217, 250, 255); // 文字顏色天空藍
	public static readonly Color Unity_Color_Purple = new Color32(188, 165, 255, 255); // 文字顏色紫
	public static readonly Color Unity_Color_Gold = new Color32(252, 225, 98, 255); // 文字顏色金
	public static readonly Color Unity_Color_DarkBlue = new Color32(69, 255, 240, 255); // 文字顏色深藍
	public static readonly Color Unity_Color_Pink = new Color32(255, 120, 235, 255); // 文字顏色粉紅
	public static readonly Color Unity_Color_Yellow = new Color32(238, 250, 41, 255); // 文字顏色亮黃
	public static readonly Color Unity_Color_Orange = new Color32(255, 155, 7, 255); // 文字顏色亮橘
	public static readonly Color Unity_Color_Gray = new Color32(150, 150, 150, 255); // 文字顏色灰
	public static readonly Color Unity_Color_Brown = new Color32(139, 109, 79, 255); // 文字顏色灰
	public static readonly Color Unity_Color_TextChoose = new Color32(248, 232, 156, 255); // 文字選擇色
	public static readonly Color Unity_Color_TextNotChoose = new Color32(166, 153, 128, 255); // 文字未選擇色
	public static readonly Color Unity_Color_TagChoose = new Color32(255, 255, 255, 255); // 標籤選擇色
	public static readonly Color Unity_Color_TagNotChoose = new Color32(120, 120, 120, 255); // 標籤未選擇色
	public static readonly Color Unity_Color_Skin = new Color32(248, 232, 156, 255); // 9宮格遊戲說明顏色，混合武將顏色
	public static readonly Color Unity_Color_Difficulty1 = new Color32(255, 243, 243, 255); // 關卡難度
	public static readonly Color Unity_Color_Difficulty2 = new Color32(255, 105, 105, 255);
	public static readonly Color Unity_Color_Difficulty3 = new Color32(246, 0, 0, 255);
	public static readonly Color Unity_Color_DarkOrange = new Color32(235, 140, 45, 255); // 滑動條
	public static readonly Color Unity_Color_DarkerOrange = new Color32(179, 107, 34, 255); // 滑動條
	
	//====================新UI色碼======================
	public static readonly Color32 UILightColor_White = new Color32(247, 242, 212, 255); // 白色
	/// <summary>
	/// Unlike the Color fields above, these stay Color32, keeping byte channels that callers can
	/// read without float conversion.
	/// </summary>
	public static readonly Color32 UILightColor_Yellow = new Color32(238, 235, 128, 255); // 黃色
	public static readonly Color32 UILightColor_Model = new Color32(255, 241, 216, 255); // ModelTexture的色碼
	public static readonly Color32 UILightColor_CreateRole = new Color32(255, 223, 193, 255); // CreateRole模型的色碼

	//==========Local UI Frame Manager============
	public const string FilePath_UI = "UI";
    public const string FilePath_UseAtlas = "UseAtlas";
	public const string FilePath_Font = "Font";

	// atlas和相同图集合并
	public readonly static string[] NGUIAtlasName = new string[] { "A01", "A02", "Item", "Npc", "Skill", "title", "BattleAtlas" };
	/// <summary>
	/// -1 lies outside any valid array index, so it can stand for "no index" without clashing with
	/// a real position.
	/// </summary>
	public const int INDEX_NONE = -1;

	// 稀有度顏色
	public readonly static UnityEngine.Color[] Unity_Rare_ColorAy = new UnityEngine.Color[]
	{
		new Color32(25, 25, 25, 255), // 超灰
		new Color32(25, 25, 25, 255), // 灰
		new Color32(65, 200, 115, 255), // 绿
		new Color32(95, 180, 255, 255), // 蓝
		new Color32(168, 100, 255, 255), // 紫
		new Color32(250, 190, 0, 255), // 橙
		new Color32(250, 200, 50, 255) // 金
	};

	/// <summary>
	/// Seven entries, parallel to Unity_Rare_ColorAy and Rare_InsertColorAy, so all three are read
	/// with the same rarity index.
	/// </summary>
	public readonly static UnityEngine.Color[] Unity_Outline_ColorAy = new UnityEngine.Color[]
	{
		new Color32(255, 255, 255, 255), // 超灰
		new Color32(255, 255, 255, 255), // 灰
		new Color32(70, 97, 74, 255), // 绿
		new Color32(66, 111, 140, 255), // 蓝
		new Color32(68, 47, 87, 255), // 紫
		new Color32(145, 115, 40, 255), // 橙
		new Color32(129, 106, 65, 255) // 金
	};

	/// <summary>
	/// TEAM_MEMBER_NUM further down also holds 3, but it is a separate byte constant.
	/// </summary>
	public const int MaxTeamMemberNum = 3;

	public const byte BLUE_ITEM_SELL_EXTRA = 10;
	public const byte PURPLE_ITEM_SELL_EXTRA = 30;

	public const uint ITEM_RARE_WORD_BASE_NUM = 1020;
	public const uint TRADE_SEARCH_TEXT_BASE_NUM = 700000; // [交易所搜尋關鍵字用] 模式(* 38~43), 大明武將換MasterId(44~52) 完整ID接53起跳
	public const byte TEAM_MEMBER_NUM = 3; // 選定要看的team ID

	// 修行
	public const byte TRAINNING_VALUE_COUNT = 8;

	// 煉功
	public const byte Material_Num = 4;

	// 體力恢復值0~4表示item1~5恢復值、走路體力、精力Lobby5次、PVP5次、VIP10次
	public const byte Recover_Physica = 5;

	// 精力
	public const byte Recover_Energy = 10;

	// 精力&體力只有解謎用
	public const byte Indiana_Material_Num = 6;

	/// <summary>
	/// Neither const nor readonly, so any code can replace this array or change its elements, and
	/// every reader sees the change.
	/// </summary>
	public static ushort[] Item_RedID = new ushort[]{ 33042, 33043, 33044, 33045, 33046, 33047, 33048, 33049, 33050, 33051, 33052, 33053, 33054, 33055, 33056 };

	// Time Defines
	public const float UI_Animation_Delay_Time = 0.15f;

	/// <summary>
	/// Combined with the minute and second constants below this gives 24 * 60 * 60 = 86400 seconds
	/// per day.
	/// </summary>
	public const int TimeDefine_HoursPerDay = 24;
	/// <summary>
	/// A plain static field, not const, so code can change the refresh hour at runtime and all
	/// later reads see the new value.
	/// </summary>
	public static byte DAILY_REFRESH_HOUR = 5;
	public const int TimeDefine_MinutesPerHour = 60;
	public const int TimeDefine_SecondsPerMinute = 60;

	// 基本屬性
	public const int Base_Attribute_Num = 5; // 基本屬性數量
	public const int Base_Attribute_Start_TextIndex = 1002; // 基本屬性文字起始ID
	public const int Beginning_TextIndex = 2251; // 開場文字ID
	public const ushort Hero_Shard_Base_Index = 42000; // 武將碎片編號起點

	// 武將資料
	public const byte WARRIORBAFDATA_COUNT = 6;
	public const byte INTENSIFY_VALUE_COUNT = 2;
	public const byte EFFECT_IDX_COUNT = 5;
	public const byte GEM_ID_COUNT = 3;
	public const byte GEM_YUBI_COUNT = 14;
	public const byte INTENSIFY_LV_NUM = 101;
	public const int BattleSkillMaxNum = 6;

	// 裝備
	public const ushort EQUIPMENT_MERGE_NUM = 6;
	public const ushort EQUIPMENT_STRENGTHEN_NUM = 8;

	// 黑市與購買記錄
	public const byte BlackGoods_Base = 6;
	public const byte BlackGoods_Max = 8;
	public const byte BuyRecord_Max = 60;
	public const byte VIPBuyRecord_Max = 20;
	public const int MAX_BUY_NUM = 255;
	public const ushort SECRETSHOP_ITEM_STARTID = 61000; // 神秘商店道具編號起點

	// 快速戰鬥
	public const byte QUICK_BATTLE_LV = 9;
	public const byte QUICKMORE_BATTLE_LV = 15;

	// 解謎編號
	public const ushort FIRST_PUZZLE_ID = 102;
	public const ushort CITY_PUZZLE_ID = 2;
	public const ushort MAIN_PUZZLE_ID = 1;
	public const ushort CITY_UINPC_MAX = 6;
	public const ushort MAIN_UINPC_MAX = 12;

	// 鏡頭與經驗顯示
	public const float CmeraTargetHight = 1.7f;
	public const float Show_Exp_Time = 1.8f;

	// 共用文字ID
	public const uint TEXT_ID_OK = 111;
	public const uint TEXT_ID_CANCEL = 112;
	public const uint TEXT_ID_CLOSE = 116;
	public const uint TEXT_ID_DEL = 117;
	public const uint TEXT_ID_USE = 201;
	public const uint TEXT_ID_ATTRIBUTE_BEGIN = 5000;
	public const uint TEXT_ID_SECOND = 20893;

	public const int FB_BIND_FLAG = 1211; // Facebook綁定旗標
	/// <summary>
	/// Adding the offset to an id moves it into a separate range, for example id 5 becomes
	/// 200000005. A uint holds up to about 4.29 billion, so ids below that minus the offset still
	/// fit.
	/// </summary>
	public const uint PlantNPCIDOffset = 200000000; // 場景NPC編號偏移

	// 新手引導
	public const byte _ROOKIE_GUIDE_CHECKVALUE_MAX = 2;
	public const byte _ROOKIE_GUIDE_CONDITION_MAX = 3;
	public const byte _ROOKIE_GUIDE_DIALOG_MAX = 3;

	// 一般顏色
	public static readonly string TEXTColor_Red  = "[ff5555]"; // 新設定紅色
	/// <summary>
	/// Like TEXTColor_Red above, a bracketed six-digit hex color in which each pair of digits is
	/// one of red, green and blue. 3470ca is (52, 112, 202), the same as Unity_Color_Blue.
	/// </summary>
	public static readonly string TEXTColor_Blue = "[3470ca]"; // 新設定藍色

	// 新道具稀有度色碼，ItemData InsertColor1
	public static readonly string[] Rare_InsertColorAy = new string[]
	{
		"[191919]", 		// 超灰
		"[191919]",			// 灰
		"[41c873]",			// 綠
		"[5fb4ff]",			// 藍
		"[a864ff]",			// 紫
		"[FFBE00]", 		// 橙
		"[FFBE00]",			// 金
	};

	//新道具稀有度色碼, itemData InsertColor2
	public static readonly string[] InsertColorAy = new string[]
	{
		"[FFFFFF]",		// 白
		"[FBF9D1]",		// 暖米
		"[02F9F6]",		// 藍
		"[737371]",		// 灰
		"[FF140C]",		// 紅
		"[6CFF00]",		// 綠
		"[E52727]"		// 紅
	}; 

	// 稀有塗黑到金
	public static readonly int[] Hero_Upgrade_Require_Shards = { 10, 30, 60, 100, 150 };
	/// <summary>
	/// Uses the same bracketed hex format as Rare_InsertColorAy. 41c873 is (65, 200, 115), matching
	/// the green entry of Unity_Rare_ColorAy.
	/// </summary>
	public static readonly string[] Hero_Tier_ColorCode = { "[FCFAD2]", "[FCFAD2]", "[41c873]", "[5fb4ff]", "[a864ff]", "[FFBE00]" };

	// 武將武器的攻擊按鈕秒速
	public static readonly int[] WeaponAttackSpeed = { 1, 60, 54, 48, 48 };

	// 新創大廳顏色
	public readonly static UnityEngine.Color[] Achievement = new UnityEngine.Color[]
	{ 
		new Color32(53, 38, 20, 255), 	// 灰 (0)
		new Color32(255, 255, 255, 255),	// 白 (1)
		new Color32(179, 224, 187, 255), 	// 綠 (2)
		new Color32(152, 217, 250, 255), 	// 天空藍 (3)
		new Color32(188, 165, 255, 255), 	// 紫 (4)
		new Color32(252, 225, 98, 255), 	// 黃 (5)
	};

	/// <summary>
	/// Only three entries, against six in Achievement above, so an index above 2 is out of range
	/// here.
	/// </summary>
	public readonly static UnityEngine.Color[] Achievement_Title = new UnityEngine.Color[]
	{ 
		new Color32(54, 34, 23, 255), 	// 灰 (0)
		new Color32(48, 70, 116, 255),	// 藍 (1)
		new Color32(109, 20, 77, 255), 	// 綠 (2)
	};

	// 寶箱優先順序
	public static readonly int[] FREEBOX_FLAGS = new int[] { 1241, 1240, 1242 }; // 體力寶箱，精力寶箱，交流寶箱

	// 因為升級問題，換場景的時候如果有用到以下這些類，reload場景後UI會壞掉。所以要先關掉。ReconnectController設定所有UI關掉時的例外
	public readonly static System.Type[] UILevelUpExceptionUI = new System.Type[] { typeof(UIBattle), typeof(UIStageAward), typeof(UIStageInfo), typeof(UIIndiana) };

	// 透明模型參數
	public static readonly CombineModelParas TransparentModel = new CombineModelParas("Mesh_Woman_36", "Avatar_Woman_36@1", ESkeleton.Woman);

	//=================Local Item===================
	// 同伴顏色設計
	public static readonly Color Color_BtnLabel_Normal = Color.white;
	/// <summary>
	/// The same color as Unity_Color_Brown and IndianaType_Deselected_LabelColor, though each is a
	/// separate field.
	/// </summary>
	public static readonly Color Color_BtnLabel_Disabled = new Color32(139, 109, 79, 255);

	// 解謎
	public static readonly Color IndianaType_Selected_LabelColor = new Color32(255, 255, 255, 255);
	public static readonly Color IndianaType_Deselected_LabelColor = new Color32(139, 109, 79, 255);

	// Menu
	public static readonly byte FunctionColumns_Length = 10;
	/// <summary>
	/// Seven horizontal plus three vertical entries make 10, the value of FunctionColumns_Length on
	/// the line above.
	/// </summary>
	public static readonly byte[] Lobby_Horizontal = new byte[] { 7, 2, 1, 17, 4, 18, 6 };	// Lobby 水平方向
	public static readonly byte[] Lobby_Vertical = new byte[] { 9, 0, 0 };	// Lobby 垂直方向
	/// <summary>
	/// Declared with an explicit size of 7, so the initializer must list exactly seven values or
	/// the code does not compile.
	/// </summary>
	public static readonly byte[] Multiplayer_Horizontal = new byte[7] { 7, 2, 1, 17, 4, 18, 6 };	// Multiplayer 水平方向
	public static readonly byte[] Multiplayer_Vertical = new byte[] { 9, 10, 0 };	// Multiplayer 垂直方向
	public static readonly byte[] Puzzle_Horizontal = new byte[7] { 1, 5, 4, 6, 0, 0, 0 };	// Puzzle 水平方向
	public static readonly byte[] Puzzle_Vertical = new byte[3] { 0, 0, 0 };	// Puzzle 垂直方向

	// 解謎
	public static readonly ushort[] FIRST_PUZZLE_Skill_Show = new ushort[] { 264, 265, 313, 314 }; // 第一次解謎技能解說

	// 解謎活動
	public static byte USE_HELPPLAYER_REQUIRE_LEVEL = 5;

	// UCharacter hero text index
	public static readonly uint[] TEXT_IDAY_NEED_LV = new uint[3] { 0, 2119, 2120 };

	/// <summary>
	/// Three entries, like TEXT_IDAY_NEED_LV and USE_ITEMID_PHYSICAL, which are declared with the
	/// same explicit size.
	/// </summary>
	public static readonly ushort[] PUZZLE_STAGE_CHECK_LV = new ushort[3] {1031, 1032, 1033 };

	// UCharacter use item ids
	public static readonly ushort[] USE_ITEMID_PHYSICAL = new ushort[3] { 33009, 33010, 33011 };

	// Use energy
	public static byte USE_ENERGY_REQUIRE_LEVEL = 16;

	// Max values
	public static ushort PHYSICAL_ENERGY_MAX_NUM = 999;

	/// <summary>
	/// Like the other static readonly arrays, the reference cannot be replaced, but the item ids
	/// inside can still be changed at runtime.
	/// </summary>
	public static readonly ushort[] Permanent_EnergyRestore_Item_Array =new ushort[]{ 33012, 33013, 33014 };
	public static readonly ushort[] Permanent_ExpPill_Item_Array = new ushort[]{ 33003, 33004, 33005, 33006 };

	/// <summary>
	/// Three ascending level requirements, read at the same index as PUZZLE_LEVEL_BGCOLOR on the
	/// next line.
	/// </summary>
	public readonly static byte[] PUZZLE_LEVEL_NEED_LV = new byte[3] { 1, 8, 17 };
	/// <summary>
	/// Built from 0-1 float channels directly rather than Color32 bytes. For example, 0.58
	/// corresponds to about 148 on the 0-255 scale.
	/// </summary>
	public readonly static Color[] PUZZLE_LEVEL_BGCOLOR = new Color[3] { new Color(0.58f, 0.58f, 0.58f, 1), new Color(0.78f, 0.58f, 0.58f, 1), new Color(0.39f, 0.58f, 0.58f, 1) };

	// 背景音樂
    public readonly static ushort BGMusic_Login = 7001;
    public readonly static ushort BGMusic_CreateRole = 7002;
    public readonly static ushort BGMusic_Lobby = 7008;

	// 設定模型的黑暗貼圖沒亮度
	public static readonly int Quality_MaskShadow = 6;
	/// <summary>
	/// Quality_MaskShadow, Quality_ShortShadow and Quality_LongShadow hold the consecutive values
	/// 6, 7 and 8.
	/// </summary>
	public static readonly int Quality_ShortShadow = 7;
	public static readonly int Quality_LongShadow = 8;

	// 技能顏色
	public static readonly SkillColorData[] m_SkillColorAy = new SkillColorData[]
	{
		null,
		new SkillColorData(new Color32(255, 218, 122, 122), new Color32(236, 52, 79, 255), new Color32(118, 5, 12, 255), new Color32(255, 86, 86, 255)),
		new SkillColorData(new Color32(255, 218, 122, 122), new Color32(65, 123, 238, 255), new Color32(60, 1, 98, 255), new Color32(41, 193, 255, 255)),
		new SkillColorData(new Color32(255, 218, 122, 122), new Color32(255, 255, 255, 255), new Color32(64, 25, 2, 255), new Color32(253, 248, 177, 255)),
		new SkillColorData(new Color32(255, 218, 122, 122), new Color32(150, 255, 207, 255), new Color32(64, 25, 2, 255), new Color32(7, 184, 104, 255)),
		new SkillColorData(new Color32(255, 218, 122, 122), new Color32(238, 65, 212, 255), new Color32(75, 5, 90, 255), new Color32(255, 101, 238, 255)),
		new SkillColorData(new Color32(255, 218, 122, 122), new Color32(255, 191, 54, 255), new Color32(49, 38, 4, 255), new Color32(255, 230, 32, 255))
	};
} // Consts
