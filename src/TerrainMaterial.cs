/*
 * Declares a component with no fields or behavior of its own beyond MonoBehaviourEx.
 */
using UnityEngine;

public class TerrainMaterial : MonoBehaviourEx {
}
