/// <summary>
/// Force of a role: 1 is the player side (a friend fights on it too), 2 the enemy; Max counts the camps.
/// </summary>
public enum ERoleCamp : byte
{
	Player = 1,
	Friend = 1,
	Enemy = 2,
	Max = 3
}
