/*
 * Opens the tutorial panel at the entry chosen by a serialized ID.
 */
using UnityEngine;

public class MOpenTutorial : MonoBehaviour {

    [SerializeField]
    private byte m_ID;

    public void OnClick_OpenUI()
    {
        UIs.OpenUI<UITutorial>(m_ID);
    }
}
