public enum EModelMotionKind
{
    /// <summary>
    /// Idle is zero, so an unset motion reads as idle.
    /// </summary>
    Idle = 0,   //待机
    Walk = 1,   //行走
    Show = 2,   //演示
    Drink = 3,   //喝药
    Attack = 4, //攻击
    Pose = 5,   //造型中使用
	Indiana=6,   //探宝使用
    RookieGuide = 7,//新手引导使用
}
