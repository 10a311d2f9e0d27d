/// <summary>
/// Main (S_, C_) and sub (I_) kinds of the item protocols; using an item is 5/58, as Protocol_005_058.
/// </summary>
public enum ProtoIndexes : byte
{
	S_QUERY_VIP_INFO,
	I_QUERY_VIP_INFO,
	S_SET_EQUIP,
	I_SET_EQUIP,
	S_OFF_EQUIP,
	I_OFF_EQUIP,
	S_OP_GEM,
	I_OP_GEM,
	S_OFFGEM,
	I_OFFGEM,
	C_GEM,
	C_GEM_COLOR_UP,
	C_GEM_LV_UP,
	C_EQUIP_ENHANCE,
	C_ENHANCE_MAKE_SUIT,
	S_QUERY_INFO,
	I_QUERY_GET_VIP_AWARD,
	S_USE_ITEM = 5,
	I_USE_ITEM = 58
}
