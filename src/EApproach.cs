/// <summary>
/// 趋近类型
/// </summary>
public enum EApproach : byte
{
	//无（直接开始技能）
	Immediately = 0,
	//逻辑淡入
	Fade = 1,
	//走到
	Stand = 2,
	//上跳
	UpJump = 3,
	//后退跳
	BackJump = 4
}
