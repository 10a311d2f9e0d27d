/// <summary>
/// Five dice outcomes numbered 0 to 4, with GetHit first and NormalAttack last.
/// </summary>
public enum EGuildChallengeDiceResult
{
    GetHit = 0,
    MoveStep,
    ChangeEnemy,
    SkillAttack,
    NormalAttack     
}
