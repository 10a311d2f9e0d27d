/// <summary>
/// Kind byte of the Steel game protocol: 1 open, 2 score and reward, 5 deduct an attack.
/// </summary>
public enum EProtocolKind : byte
{
	GAME_OPEN = 1,
	GET_REWARD,
	RESET,
	ENTER_RANKING_CONDITION,
	ADD_ATTACK_TIME
}
