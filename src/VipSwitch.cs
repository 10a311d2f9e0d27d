/*
 * Lists byte-sized switches for VIP, prepaid channels, pinnacle and monthly offers, their got
 * states and a save-point activity.
 */
using UnityEngine;

public enum VipSwitch : byte
{
	None,
	Vip,
	Perpaid_Android,
	Perpaid_IOS,
	Perpaid_MyCard,
	perpaid_HK,
	Pinnacle,
	Pinnacle_Left,
	Pinnacle_Right,
	Monthly,
	Monthly_Left,
	Monthly_Right,
	Monthly_Left_Get,
	Monthly_Right_Get,
	Pinnacle_Get,
	SavePointActivity,
	Perpaid_HK_9Card,
}
