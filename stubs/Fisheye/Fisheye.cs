// Stand-in for Unity's Fisheye image effect (Standard Assets): keeps its strengths; the engine stand-in renders nothing.
using UnityEngine;

public class Fisheye : MonoBehaviour
{
	public float strengthX = 0.05f;
	public float strengthY = 0.05f;
}
