/*
 * Plays one fixed sound each time Unity reports a particle collision on this object.
 */
using UnityEngine;

public class DropCupSound : MonoBehaviour
{
	void OnParticleCollision(GameObject other)
    {
        Audio.PlaySound(20024);
    }
}
