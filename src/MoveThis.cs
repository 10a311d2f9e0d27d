/*
 * Moves the object every frame by the per-axis speeds in units per second, along its own local
 * axes, because Translate defaults to self space.
 */
using UnityEngine;

public class MoveThis : MonoBehaviour
{
	public float translationSpeedX = 0f;
	public float translationSpeedZ = 0f;
    public float translationSpeedY = 1f;
    
    // Update is called once per frame
	void Update()
    {
        this.transform.Translate(new Vector3(translationSpeedX, translationSpeedY, translationSpeedZ) * Time.deltaTime);
	}
}
