/// <summary>
/// The times (Time.time, 0 when unset) at which the current attack hits, ends and starts moving.
/// </summary>
public class AttackTime
{
	public float Hit;
	public float End;
	public float MoveBegin;
}
