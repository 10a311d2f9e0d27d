/*
 * Shows a posed 3D model, either the first hero of the player's team or an NPC given by ID, and
 * lights the weapon particle that matches the model's weapon. InitData stores the kind before
 * setting m_ModelID, whose setter builds the Appearance for that kind, starts the body load and
 * picks the particle. DestoryModel removes the model and turns that particle off.
 */
using UnityEngine;

public class MStageInfo3DModle : MonoBehaviour
{
    public enum EType
    {
        Player,
        NPC,
    }
    EType m_Type;
    EType m_AppearanceType;

    byte m_ParitcleIndex;

    #region 模型
    [SerializeField]
    GameObject m_ModelRoot;
    Appearance m_Appearance;
    ModelController m_ModelController;
    byte m_Star;
    ushort ModelID;

    [SerializeField]
    GameObject[] m_ParitcleAy = new GameObject[4]; 
    #endregion

    /// <summary>
    /// 武將ID
    /// </summary>
    public ushort m_ModelID
    {
        get
        {
            return ModelID;
        }
        set
        {
            ModelID = value;

            if (ModelID > 0)
            {
                // The Appearance is rebuilt when the kind changes, because the Hero or Monster
                // kind is fixed at construction.
                if (m_Appearance == null || m_AppearanceType != m_Type)
                {
                    m_Appearance = new Appearance(0, m_Type == EType.Player ? EModelKind.Hero : EModelKind.Monster, ModelID);
                    m_AppearanceType = m_Type;
                }

                m_Appearance.m_DataIndex = ModelID;
                m_Appearance.star = m_Star;

                // The animator controller is chosen by the Appearance's gender.
                m_Appearance.AnimControllerName = (m_Appearance.gender == EGender.Boy) ? "Animator_00010" : "Animator_00011";

                if (m_ModelController == null)
                {
                    m_ModelController = m_ModelRoot.AddComponent<ModelController>();
                }

                m_ModelController.enabled = true;

                // Loads the body in the Pose motion for 3D use; the last argument is 1 for the
                // player hero and 2 for an NPC.
                CoroutineMgr.StartCoroutineEx(m_ModelController.UpdateBody(
                    m_ModelController.transform,
                    m_Appearance,
                    EModelUseKind.User3D,
                    EModelMotionKind.Pose,
                    m_Type == EType.Player ? 1 : 2));

                SetWeaponParitcle();
            }
            else if (ModelID == 0 && m_ModelController != null && m_ModelController.m_Model != null)
            {
                ModelID = 0;
                m_ModelController.Clear();
                m_ModelController.enabled = false;
                Destroy(m_ModelController.m_Model);
            }
        }
    }

    public void InitData(EType iType, ushort iNpcID = 0, ETeamIndex iTeam = ETeamIndex.Stage)
    {
        gameObject.SetActive(true);

        ushort iHeroID = 0;
        m_Type = iType;

        if (iType == EType.Player)
        {
            #region 找到武將ID
            // The player's model comes from the first hero in the chosen team's deploy data. Its
            // star is stored before the ID because the setter reads m_Star.
            iHeroID = (ushort)Singleton<Warrior>.Inst.m_DeploySaveData.teamInfo[(int)iTeam].HeroIDAy[0];
            WarriorSaveData iData = Singleton<Warrior>.Inst.GetWarriorByID(iHeroID);
            m_Star = iData.star;
            m_ModelID = iData.npcId; 
            #endregion
        }
        else
        {
            m_ModelID = iNpcID;
        }
    }

    void SetWeaponParitcle()
    {
        // All four particles are turned off first so that only one stays lit. The weapon value is
        // 1-based, so weapon 3 lights index 2.
        for (int i = 0; i < 4; i++)
        {
            m_ParitcleAy[i].SetActive(false);
        }

        m_ParitcleIndex = (byte)((byte)m_Appearance.weapon - 1);
        m_ParitcleAy[m_ParitcleIndex].SetActive(true);
    }


    public void DestoryModel()
    {
        m_ModelID = 0;
        // Turns off the particle chosen by the last SetWeaponParitcle call.
        m_ParitcleAy[m_ParitcleIndex].SetActive(false);
    }
}
