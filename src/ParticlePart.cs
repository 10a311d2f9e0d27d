/// <summary>
/// Packs eight attachment points, Body through RightFoot, into one byte at flag positions 1 to 8,
/// read and written through Function. Because it is a struct, a setter changes only the copy it
/// runs on. Write through a field or a local, as with SimpleSkillEffect.particlePart, not through a
/// property that returns it.
/// </summary>
public struct ParticlePart
{
	public byte flag;
	public bool Body { get { return Function.GetFlag(this.flag, 1); } set { flag = Function.SetFlag(flag, 1, value); } }
	public bool Head { get { return Function.GetFlag(this.flag, 2); } set { flag = Function.SetFlag(flag, 2, value); } }
	public bool Weapon { get { return Function.GetFlag(this.flag, 3); } set { flag = Function.SetFlag(flag, 3, value); } }
	public bool Floor { get { return Function.GetFlag(this.flag, 4); } set { flag = Function.SetFlag(flag, 4, value); } }
	public bool LeftHand { get { return Function.GetFlag(this.flag, 5); } set { flag = Function.SetFlag(flag, 5, value); } }
	public bool RightHand { get { return Function.GetFlag(this.flag, 6); } set { flag = Function.SetFlag(flag, 6, value); } }
	public bool LeftFoot { get { return Function.GetFlag(this.flag, 7); } set { flag = Function.SetFlag(flag, 7, value); } }
	public bool RightFoot { get { return Function.GetFlag(this.flag, 8); } set { flag = Function.SetFlag(flag, 8, value); } }
}
