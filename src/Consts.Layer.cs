public partial class Consts
{
	/// <summary>
	/// Unity layers by name.
	/// </summary>
	public enum Layer
	{
		Ui3d = Unity_Layer_UIRole
	}
}
