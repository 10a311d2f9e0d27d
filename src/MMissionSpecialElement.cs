/*
 * Holds inspector references for one special list entry, plus its reward data, collider and a
 * byte-sized reward status.
 */
using UnityEngine;

public class MMissionSpecialElement : MonoBehaviour
{
	public enum RewardStatus : byte
	{
		Undone,
		Conform,
		Complete,
	}

	public GameObject Obj;
	public UISprite Sprite_BackgroundColor_1;
	public UISprite Sprite_BackgroundColor_2;
	public UISprite Sprite_ObjIcon;
	public UILabel Label_ObjName;
	public UILabel Label_Fraction;
	public RewardData RewardData;
	public BoxCollider Collider;
	public RewardStatus Status;
}
