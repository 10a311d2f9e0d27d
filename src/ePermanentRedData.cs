/*
 * A MonoBehaviour whose only data is one public serialized integer.
 */
using UnityEngine;

//紅點參數
public class ePermanentRedData : MonoBehaviour
{
    public int m_Inxd;
}
