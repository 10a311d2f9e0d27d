/*
 * Holds inspector references to the parts of one list entry: icons, reward frame, count and name
 * labels, reset and link-or-reward buttons, and markers; it has no behaviour of its own.
 */
using UnityEngine;

public class MMissionElement : MonoBehaviour
{
	public GameObject Obj;
	public UISprite Sprite_MissionIcon;
	public UIItemFrame ItemFrame_Reward;
	public GameObject Sprite_RewardIcon;
	public UILabel Label_Rewardnumber;
	public UILabel Label_Fraction;
	public UILabel Label_MissionCount;
	public UILabel Label_MissionProject;
	public UILabel Label_Reset;
	public UILabel Label_LinkOrReward;
	public GameObject Button_Reset;
	public GameObject Butto_LinkOrReward;
	public GameObject Hint_RewqrdIcon;
	public UISprite UISprite_Backplane;
	public UISprite UISprite_NEWMark;
}
