/// <summary>
/// Unity layers that taps are cast against.
/// </summary>
public enum ELayer : byte
{
	Default = Consts.Unity_Layer_Default,
	Role = Consts.Unity_Layer_Role,
	// the layer that the world map puts what a tap may reach on (stages open to the role, events, the boss), as the plant objects
	Guild = Consts.Unity_Layer_PlantObject
}
