public partial class Consts
{
	/// <summary>
	/// Layers that roles and their helpers are made on.
	/// </summary>
	public enum EAIGroupID
	{
		Default = Unity_Layer_Default,
		Player = Unity_Layer_Role
	}
}
