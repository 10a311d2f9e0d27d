using UnityEngine;

/// <summary>
/// The game's behaviour base.
/// </summary>
public class MonoBehaviourEx : MonoBehaviour
{
}
