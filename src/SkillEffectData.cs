/// <summary>
/// SimpleSkillEffect keeps the particle, sound and hide settings of a SkillEffect plus a playOnce
/// choice. SkillCameraEffect reads five camera switches from flag positions 1 to 5.
/// </summary>
public class SimpleSkillEffect
{
	public ParticlePart particlePart;
	public ushort particleId;
	public ushort soundId;
	public bool ignoreHide;
	public bool playOnce;

	/// <summary>
	/// playOnce comes from the caller, not from effect.
	/// </summary>
	public SimpleSkillEffect(SkillEffect effect, bool playOnce)
	{
		particlePart = effect.particlePart;

		particleId = effect.particleId;

		soundId = effect.soundId;

		ignoreHide = effect.ignoreHide;

		this.playOnce = playOnce;
	}
}

public struct SkillCameraEffect
{
	public byte flag;

	public bool emit { get { return Function.GetFlag(flag, 1); } }
	public bool color { get { return Function.GetFlag(flag, 2); } }
	public bool littleShake { get { return Function.GetFlag(flag, 3); } }
	public bool bigShake { get { return Function.GetFlag(flag, 4); } }
	public bool pause { get { return Function.GetFlag(flag, 5); } }
}
