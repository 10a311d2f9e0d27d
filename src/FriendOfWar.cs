/// <summary>
/// A stage's helper entry: the npc id and the attribute it adds.
/// </summary>
public struct FriendOfWar
{
	public ushort m_ID;
	public AttributeEffect m_AttrEffect;
}
