/*
 * On destruction in play mode, returns its effect data through Effect.RestoreData when isTrigger
 * is set and Effect.ObjExsist holds.
 */
using UnityEngine;

public class EffectReferenceHelper : MonoBehaviour
{
    public bool isTrigger = true;
    public Effect.EffectData data;
	void OnDestroy()
    {
        if (isTrigger && Application.isPlaying && Effect.ObjExsist)
        {
            Effect.RestoreData(data);
        }
    }
}
