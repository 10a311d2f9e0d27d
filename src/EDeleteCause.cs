/// <summary>
/// Npc删除的原因
/// </summary>
public enum EDeleteCause
{
  /// <summary>
  /// Dead is zero and therefore the default cause.
  /// </summary>
  Dead = 0,  
  NPCStageFlag,
  Disappear
}
