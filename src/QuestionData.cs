/*
 * Holds one quiz question with its answer byte and open byte.
 */
using UnityEngine;

public struct QuestionData
{
	public ushort Id;
	public string question;
	public byte ans;
	public byte open;
}
