// The numbers UIBag.OnUseBtnClicked compares a hero's pill's effects[1].kind with (9 opens UITeamHero, 10 UIPermanentRed)
public enum EAddWarriorExpItem : ushort
{
	AddExp = 9,
	Permanent = 10
}
