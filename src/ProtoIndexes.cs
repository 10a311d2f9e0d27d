/// <summary>
/// Main (S_, C_) and sub (I_) kinds of the item protocols, each as the handler that reads its
/// answer: VIP info 2/40 and VIP award 2/41 (Protocol_RecQueryVipInfo, Protocol_RecGetVipAward),
/// gem on 5/65 and off 5/66 (Protocol_RecEquipGem, Protocol_RecOffGem), using an item 6/31
/// (Protocol_RecUseItem, which calls the use-item callback). Found by name, as no registered
/// handler reads their answers: set and take off equipment 5/63 and 5/64, gem colour and level
/// 5/68 and 5/69, making a suit 5/71, free subs beside the gem requests of the bag kind 5.
/// </summary>
public enum ProtoIndexes : byte
{
	S_QUERY_VIP_INFO = 2,
	I_QUERY_VIP_INFO = 40,
	S_SET_EQUIP = 5,
	I_SET_EQUIP = 63,
	S_OFF_EQUIP = 5,
	I_OFF_EQUIP = 64,
	S_OP_GEM = 5,
	I_OP_GEM = 65,
	S_OFFGEM = 5,
	I_OFFGEM = 66,
	C_GEM = 5,
	C_GEM_COLOR_UP = 68,
	C_GEM_LV_UP = 69,
	C_EQUIP_ENHANCE = 5,
	C_ENHANCE_MAKE_SUIT = 71,
	S_QUERY_INFO = 2,
	I_QUERY_GET_VIP_AWARD = 41,
	S_USE_ITEM = 6,
	I_USE_ITEM = 31
}
