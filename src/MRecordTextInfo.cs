/*
 * Holds a reference to the shadow label paired with a background text character.
 */
using UnityEngine;

public class MRecordTextInfo : MonoBehaviour {

    public UILabel         m_Label_Shadow;
}
