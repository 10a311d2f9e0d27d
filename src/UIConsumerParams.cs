/// <summary>
/// Carries two uint arguments, which are set together in the constructor.
/// </summary>
public class UIConsumerParams
{
	public uint params1;
	public uint params2;

	public UIConsumerParams(uint _params1, uint _params2)
	{
		this.params1 = _params1;
		this.params2 = _params2;
	}
}
