/*
 * Keeps a list of effect data objects bound to this component and releases them together. Attach
 * takes an effect once, marks this component as its owner and, when targetLayer is the show-only
 * layer, moves the effect's child transforms onto that layer. Deattach drops only effects this
 * component owns, and destruction marks every held effect dead before detaching it.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Security.Cryptography;

public class AttachedEffects : MonoBehaviour
{
	public List<Effect.EffectData> attaches = new List<Effect.EffectData>();
	public int targetLayer;
    void OnDestroy()
    {
        DeattachAll();
    }
    public void DeattachAll()
    {
        int count = attaches.Count;
        // Walks backward because Deattach removes each entry from attaches, which would shift
        // later indices in a forward loop.
        for (int i = count - 1; i >= 0; i--)
        {
            attaches[i].IsDead = true;
            Deattach(attaches[i]);
        }
    }

    public void Attach(Effect.EffectData effect)
    {
        if (!effect.IsAttached)
        {
            attaches.Add(effect);
            effect.owner = this;
            effect.IsAttached = true;

            if (targetLayer == Consts.Unity_Layer_OnlyShow)
            {
                foreach (Transform tr in effect.transform)
                {
                    tr.gameObject.layer = Consts.Unity_Layer_OnlyShow;
                }
            }
        }
    }
    public void Deattach(Effect.EffectData effect)
    {
        if (effect.owner == this)
        {
            attaches.Remove(effect);
            effect.IsAttached = false;
            effect.owner = null;
        }
    }
}
