/*
 * Holds one name group's surname and single or double given names for boys and girls, plus a
 * combine flag.
 */
using UnityEngine;

public struct RandomNameData
{
	public byte groupIndex;
	public bool combineName;
	public string lastName;
	public string firstNameBoySingle;
	public string firstNameGirlSingle;
	public string firstNameBoyDouble;
	public string firstNameGirlDouble;
}
