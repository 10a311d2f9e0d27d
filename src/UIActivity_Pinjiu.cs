/*
 * Runs a timed two-team wine-serving minigame inside an NGUI screen: a queue of wine icons slides
 * along a path, and the player taps a team to hand it the wine at the head of the queue.
 * UIActivity_Pinjiu owns the clock and the state machine: Update advances m_Time, the State setter
 * launches WaitForSecondForState, and that coroutine calls PinjiuGame's GameReady, GameStart,
 * GameOverHalfTime, ToGame and GameEnd. PinjiuGame keeps the score and combo counts, DrinkWineTeam
 * holds the seated NPCs and the wine each one wants, and AutoGiveWine holds and animates the wine
 * queue. The shared m_ArrayTextrue is filled in OnLoadComplete and must exist before any wine kind
 * is set. At the end, the score and the best combo are sent to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UIActivity_Pinjiu : UIController
{
    public static UIActivity_DrinkWineData m_Data = new UIActivity_DrinkWineData();
    public static readonly string[] m_StrArrayStr = { "BG_1101", "BG_1102", "BG_1103", "BG_1104" };//圖片路徑
    /// <summary>
    /// One off-screen texture holder per entry of m_StrArrayStr, filled in OnLoadComplete. Wine
    /// kind k (1 to 4) copies its image from index k - 1, so the kind numbers and this array's
    /// order must match.
    /// </summary>
    public static UITexture[] m_ArrayTextrue = new UITexture[m_StrArrayStr.Length];//圖片
    /// <summary>
    /// Seconds of the ready phase, counted on m_Time; play time starts when m_Time reaches this
    /// value.
    /// </summary>
    private const int m_ReadyTime = 3; //準備時間
    /// <summary>
    /// Length of play in seconds. Half of it (20) marks the switch to the four-wine menu at m_Time
    /// 23, and the bar reads ceil(40 × remaining fraction).
    /// </summary>
    private const int m_OneRoundTime = 40; //遊戲時間

    /// <summary>
    /// Two seated NPCs, each with a speech icon that shows the wine they want.
    /// </summary>
    public class DrinkWineTeam
    {        
        /// <summary>
        /// One seat: an empty Ui3d GameObject that carries the NPC model and, as a child, the
        /// wanted-wine icon.
        /// </summary>
        public class PersonalInfo
        {
            public ModelController m_Model;//模型

            public int m_WineKind;//酒的種類            
            public UITexture m_SpriteWine;//需求酒的圖片

            public GameObject Self;
            /// <summary>
            /// Takes the given icon by reparenting it under the new seat object, which also removes
            /// it from its old parent's children.
            /// </summary>
            public PersonalInfo(GameObject iWineIcon)
            {
                Self = new GameObject();
                Self.layer = (int)Consts.Layer.Ui3d;
                Self.transform.localRotation = new Quaternion(0, -180, 0, 0);
                m_SpriteWine = iWineIcon.GetComponent<UITexture>();
                m_SpriteWine.transform.parent = this.Self.transform;
            }

            /// <summary>
            /// Only kinds 1 to 4 are accepted, since each one indexes m_ArrayTextrue at kind - 1.
            /// Anything else shows an error message and leaves the previous kind and image in
            /// place.
            /// </summary>
            public void SetWindKind(int iKind)
            {
                if (iKind > 4 || iKind < 1)
                {
                    UIs.AddCenterMessage("錯誤,請檢查", false);
                    return;
                }

                m_WineKind = iKind;
                m_SpriteWine.mainTexture = m_ArrayTextrue[m_WineKind - 1].mainTexture;
            }
           
            /// <summary>
            /// Loads the NPC model onto this seat and places the wine icon above its head. The seat
            /// is scaled up by a skeleton-dependent size while the icon gets the inverse scale, so
            /// the icon's size stays the same for every skeleton. Example for a Man skeleton: size
            /// 105 / 1.05 = 100, icon scale 0.01, height 4 × 0.01 × WIDTH_SCALE3D.
            /// </summary>
            public void InitMen(ushort iNpcID, bool iFinal, Vector3[] iTeamPos)
            {
                Appearance ModelAppearance = new Appearance(0, EModelKind.Npc, iNpcID);
                CoroutineMgr.StartCoroutineEx(m_Model.UpdateBody(Self.transform, ModelAppearance, EModelUseKind.User2D, EModelMotionKind.Idle, 1));
                var art1 = ModelAppearance.m_CombineModelParas;
                float v3Y = 4;
                float v3X = 0;
                float iNPCSIZE = 105f;
                float VectorSize = 1;

                // m_Model sits on Self, whose local position is the seat taken from iTeamPos, so
                // this is true only for the team's first seat, whose icon is set a little lower.
                if(m_Model.transform.localPosition == iTeamPos[0])
                {
                    v3Y = 3.5f;
                }

                if (art1.m_Skeleton == ESkeleton.Man)
                {
                    iNPCSIZE = iNPCSIZE / 1.05f;
                }
                else if (art1.m_Skeleton == ESkeleton.Woman)
                {
                    iNPCSIZE = iNPCSIZE / 1f;
                }
                else if (art1.m_Skeleton == ESkeleton.Big)
                {
                    iNPCSIZE = iNPCSIZE / 1.2f;
                }
                       
                // iFinal puts the icon to the right of the head, otherwise to the left; GameReady
                // passes true only for the last NPC it places.
                if (iFinal)
                {
                    v3X = 0.6f;
                }
                else
                {
                    v3X = -0.6f;
                }

                // Dividing by the seat scale cancels the parent's scale for the icon; the offsets
                // are then multiplied by VectorSize × WIDTH_SCALE3D.
                VectorSize /= iNPCSIZE;
                v3Y *= VectorSize / (1f / Consts.WIDTH_SCALE3D);
                v3X *= VectorSize / (1f / Consts.WIDTH_SCALE3D);
                Self.LocalScale(new Vector3(iNPCSIZE, iNPCSIZE, iNPCSIZE));
                m_SpriteWine.LocalScale(new Vector3(VectorSize, VectorSize, VectorSize));
                m_SpriteWine.transform.localPosition = new Vector3(v3X, v3Y, 3);
            }
        }

        public GameObject Self;//團隊本身
        /// <summary>
        /// Its two-slot length drives every team loop below and the seat count used by MenActive.
        /// </summary>
        public PersonalInfo[] m_Men = new PersonalInfo[2];//擁有的人員(為了方便起初 這邊先這樣寫死)

        /// <summary>
        /// Builds the seats. Each pass takes GetChild(0) of the icon parent; because the
        /// PersonalInfo constructor reparents that child away, the next pass gets the following
        /// one. The icon parent therefore needs at least as many children as there are seats.
        /// </summary>
        public DrinkWineTeam(Vector3[] iTeamPos, GameObject iWineIcon)
        {
            Self = new GameObject();
            Self.layer = (int)Consts.Layer.Ui3d;
            for (int i = 0; i < m_Men.Length; i++)
            {
                m_Men[i] = new PersonalInfo(iWineIcon.transform.GetChild(0).gameObject);
                m_Men[i].Self.name = (i + 1).ToString();
                m_Men[i].Self.transform.parent = Self.transform;
                m_Men[i].Self.transform.localPosition = iTeamPos[i];
                // The model controller lives on the seat object itself, which InitMen relies on
                // when it compares the model's position to a seat position.
                m_Men[i].m_Model = m_Men[i].Self.AddComponent<ModelController>();
            }
        }

        /// <summary>
        /// Plays the drink animation only on visible seats whose wanted kind equals iWine; hidden
        /// seats are skipped even if they match.
        /// </summary>
        public void DrinkWine(int iWine)
        {
            for (int i = 0; i < m_Men.Length; i++)
            {
                if (m_Men[i].Self.activeSelf)
                {
                    if (m_Men[i].m_WineKind != iWine)
                    {
                        continue;
                    }
                    m_Men[i].m_Model.Animator.SetTrigger(Consts.MecanimT_Drink);
                }
            }
        }
    }

    /// <summary>
    /// Owns the queue of wine icons. The head is the wine on offer; the rest wait along a path of
    /// points and slide forward each time the head is served.
    /// </summary>
    public class AutoGiveWine
    {
        /// <summary>
        /// One wine icon with its kind and two path indices: m_CurrentPath is the point it is
        /// moving through now, and m_PathTarget is the point where it must stop.
        /// </summary>
        public class WineInfo
        {
            public UITexture m_Sprite;
            public int m_WineKind;
            public TweenScale m_TweenScale;
            public int m_PathTarget;
            public int m_CurrentPath;

            /// <summary>
            /// The tween starts as a zero-length 0.6 to 0.6 scale, so its first finish runs
            /// TweenCallBack, which turns it into the growth animation.
            /// </summary>
            public WineInfo(UITexture iSp)
            {
                m_Sprite = iSp;
                m_TweenScale = m_Sprite.gameObject.AddComponent<TweenScale>();
                m_TweenScale.from = new Vector3(m_SamllSize, m_SamllSize, m_SamllSize);
                m_TweenScale.to = new Vector3(m_SamllSize, m_SamllSize, m_SamllSize);
                m_TweenScale.duration = 0f;
                m_TweenScale.style = UITweener.Style.Once;
                m_TweenScale.SetOnFinished(new EventDelegate.Callback(TweenCallBack));
            }

            public void SetWineKind(int iKind)
            {
                m_WineKind = iKind;
                m_Sprite.mainTexture = m_ArrayTextrue[m_WineKind - 1].mainTexture;
            }

            /// <summary>
            /// When the tween finishes, the icon named "1" is snapped to full size. The tween is
            /// then set to grow from 0.6 to 1.1 over 0.4 seconds, which MoveWine replays whenever
            /// this icon becomes the head.
            /// </summary>
            private void TweenCallBack()
            {
                if (m_Sprite.name == "1")
                {
                    m_Sprite.LocalScale(Vector3.one);
                }
                m_TweenScale.from = new Vector3(m_SamllSize, m_SamllSize, m_SamllSize);
                m_TweenScale.to = new Vector3(m_BigSize, m_BigSize, m_BigSize);
                m_TweenScale.duration = 0.4f;
                m_TweenScale.RemoveOnFinished(new EventDelegate(TweenCallBack));
            }
        }

        public GameObject Self;//區塊本身
        private int[] m_Menu;//選單資料環
        private Vector3[] m_PosArray;//路線
        public bool m_IsSport;//是否開始移動
        /// <summary>
        /// Static, so it is shared by every AutoGiveWine. For queue position i, it holds the index
        /// in m_PosArray of the path point named i + 1.
        /// </summary>
        private static int[] m_AllPathTarget;//總路線
        public Queue<WineInfo> m_QueueWineInfo = new Queue<WineInfo>();
        /// <summary>
        /// Index 1 (fully opaque) is for the head wine; index 0 (half transparent) is for the wines
        /// that are waiting.
        /// </summary>
        private Color[] m_Color = { new Color(1, 1, 1, 0.5f), new Color(1, 1, 1, 1) };

        /// <summary>
        /// Reads the layout from the given object: its child "Path" holds the route points, and
        /// every other child is a wine icon. Path children named "1", "2", … in sibling order
        /// become queue stop points, and all Path children, named or not, become route positions.
        /// Example: Path children A, 1, B, 2 give a four-point m_PosArray and stop indices 1 and 3.
        /// </summary>
        public AutoGiveWine(GameObject iGbj)
        {
            Self = iGbj;
            m_AllPathTarget = new int[Self.transform.childCount - 1];//設定陣列數目, 要Child -1 是因為要扣除 "Path"
            var go = Self.FindChild("Path");
            m_PosArray = new Vector3[go.childCount];
            int iCount = 1;
            for (int i = 0; i < go.childCount; i++)
            {
                if (go.GetChild(i).name == iCount.ToString())
                {
                    m_AllPathTarget[iCount - 1] = i;
                    iCount++;
                }
                m_PosArray[i] = go.GetChild(i).transform.localPosition;
            }
            // The route is only data, so its marker objects are hidden.
            go.gameObject.SetActive(false);

            for (int i = 0; i < Self.transform.childCount; i++)
            {
                if (Self.transform.GetChild(i).name == go.name)
                {
                    continue;
                }
                // Wines are renamed to their sibling index + 1; TweenCallBack treats the one named
                // "1" specially.
                Self.transform.GetChild(i).name = (i + 1).ToString();
                m_QueueWineInfo.Enqueue(new WineInfo(Self.transform.GetChild(i).GetComponent<UITexture>()));
            }
        }

        private static readonly float m_SamllSize = 0.6f;
        private static readonly float m_BigSize = 1.1f;

        /// <summary>
        /// Sets the menu used for all later random draws. With iReset, every wine is placed on its
        /// own stop point in queue order, given a random kind from the menu and checked against
        /// earlier wines for long runs. Without it, the queued wines keep their kinds and places.
        /// In both cases the head is shown full size and opaque.
        /// </summary>
        public void Init(int[] imenu,bool iReset)
        {
            m_Menu = imenu;
            WineInfo[] work = m_QueueWineInfo.ToArray();
            if (iReset)
            {
                for (int i = 0; i < m_QueueWineInfo.Count; i++)
                {
                    m_IsSport = false;
                    work[i].m_CurrentPath = m_AllPathTarget[i];
                    work[i].SetWineKind(imenu[Random.Range(0, imenu.Length)]);
                    work[i].m_Sprite.LocalPostion(m_PosArray[work[i].m_CurrentPath]);

                    CheckSameWine(i);
                }
            }
            m_QueueWineInfo.Peek().m_Sprite.LocalScale(Vector3.one);

            SetApha();
        }

        /// <summary>
        /// Rerolls the wine at iIndex (queue order, head first) until it no longer repeats all the
        /// wines just before it. With four kinds it may not match the previous three; with two
        /// kinds, the previous two. Other menu sizes, and indices too small to look back, are left
        /// unchecked. Example with a two-kind menu and kinds 1, 1, ?: a third 1 is redrawn until it
        /// becomes 2.
        /// </summary>
        private void CheckSameWine(int iIndex)
        {
            WineInfo[] checkWine = m_QueueWineInfo.ToArray();
            if (iIndex > checkWine.Length - 1)
            {
                return;
            }

            if (m_Menu.Length == 4 && iIndex > 2)//四種菜單最多遞補3次
            {
                while (checkWine[iIndex].m_WineKind == checkWine[iIndex - 1].m_WineKind &&
                    checkWine[iIndex].m_WineKind == checkWine[iIndex - 2].m_WineKind && checkWine[iIndex].m_WineKind == checkWine[iIndex - 3].m_WineKind)
                {
                    checkWine[iIndex].SetWineKind(m_Menu[Random.Range(0, m_Menu.Length)]);
                }
            }
            else if (m_Menu.Length == 2 && iIndex > 1)//兩種選單
            {
                while (checkWine[iIndex].m_WineKind == checkWine[iIndex - 1].m_WineKind &&
                    checkWine[iIndex].m_WineKind == checkWine[iIndex - 2].m_WineKind)
                {
                    checkWine[iIndex].SetWineKind(m_Menu[Random.Range(0, m_Menu.Length)]);
                }
            }
        }

        /// <summary>
        /// Head opaque, others faded; run after any change to the queue order.
        /// </summary>
        private void SetApha()
        {
            WineInfo[] _WorkWineInfo = m_QueueWineInfo.ToArray();
            for (int i = 0; i < m_QueueWineInfo.Count; i++)
            {
                if (i == 0)
                {
                    _WorkWineInfo[i].m_Sprite.color = m_Color[1];
                }
                else
                {
                    _WorkWineInfo[i].m_Sprite.color = m_Color[0];
                }
            }
        }

        /// <summary>
        /// iIsActive true hides all wine icons; false shows them.
        /// </summary>
        public void HideWine(bool iIsActive)
        {
            WineInfo[] work = m_QueueWineInfo.ToArray();
            for (int i = 0; i < work.Length; i++)
            {
                work[i].m_Sprite.gameObject.SetActive(!iIsActive);
            }
        }

        /// <summary>
        /// Serves the head: it leaves the front, is reset to the last route point with a new random
        /// kind and small scale, and rejoins at the back, while the new head's tween replays its
        /// grow animation. Every wine then gets the stop point of its new queue position as its
        /// target, and the newly queued wine is checked for runs. m_IsSport lets MoveSport slide
        /// them over the next frames.
        /// </summary>
        public void MoveWine()
        {
            m_IsSport = true;
            WineInfo _HeadInfo = m_QueueWineInfo.Dequeue();
            _HeadInfo.m_TweenScale.enabled = false;

            m_QueueWineInfo.Peek().m_TweenScale.enabled = true;
            m_QueueWineInfo.Peek().m_TweenScale.ResetToBeginning();
            m_QueueWineInfo.Peek().m_TweenScale.PlayForward();
            _HeadInfo.m_Sprite.transform.localPosition = m_PosArray[m_PosArray.Length - 1];
            _HeadInfo.m_CurrentPath = m_AllPathTarget[m_AllPathTarget.Length - 1];
            _HeadInfo.SetWineKind(m_Menu[Random.Range(0, m_Menu.Length)]);
            _HeadInfo.m_Sprite.transform.localScale = new Vector3(m_SamllSize, m_SamllSize, m_SamllSize);
            m_QueueWineInfo.Enqueue(_HeadInfo);

            SetApha();
            SetTargetPath();
            CheckSameWine(m_QueueWineInfo.Count - 1);
        }

        private void SetTargetPath()
        {
           WineInfo[] _WorkWineInfo = m_QueueWineInfo.ToArray();
            for (int i = 0; i < m_QueueWineInfo.Count; i++)
            {
                _WorkWineInfo[i].m_PathTarget = m_AllPathTarget[i];
            }
        }

        /// <summary>
        /// Called each frame from Update during play. It moves every wine one step toward the route
        /// point just before its current one, and stops once all wines have reached their targets.
        /// </summary>
        public void MoveSport()
        {
            if (!m_IsSport)
            {
                return;
            }
            float _Speed = 0;
            int _MoveFinishCount = 0;

            WineInfo[] _work = m_QueueWineInfo.ToArray();

            for (int i = 0; i < _work.Length; i++)
            {
                // Speed comes from the x distance left to the target, in steps of 30 units, and
                // grows faster than linearly past 3. Example: 150 units left gives ceil(5) = 5,
                // then 5 × 5 / 1.5 ≈ 16.7 per frame; 60 units give 2. A wine already at the target
                // x gets 0 and stays put.
                _Speed = Mathf.Ceil((_work[i].m_Sprite.transform.localPosition.x - m_PosArray[_work[i].m_PathTarget].x) / 30);
                _Speed = _Speed > 3 ? _Speed * (Mathf.Abs(_Speed) / 1.5f) : _Speed;

                // Wines walk the route point by point toward lower indices; reaching the point
                // before the current one moves m_CurrentPath down by one.
                _work[i].m_Sprite.transform.localPosition = Vector3.MoveTowards(_work[i].m_Sprite.transform.localPosition, m_PosArray[_work[i].m_CurrentPath-1], _Speed);
            
                if (_work[i].m_Sprite.transform.localPosition == m_PosArray[_work[i].m_PathTarget])
                {
                    _MoveFinishCount++;
                }
                else if (_work[i].m_Sprite.transform.localPosition == m_PosArray[_work[i].m_CurrentPath - 1])
                {
                    _work[i].m_CurrentPath--;
                }
            }

            if (_MoveFinishCount == _work.Length)
            {
                m_IsSport = false;
            }
            else
            {
                m_IsSport = true;
            }
        }

        /// <summary>
        /// True when iKind equals the head wine's kind; the queue must not be empty.
        /// </summary>
        public bool GiveMeWine(int iKind)
        {
            if (iKind == m_QueueWineInfo.Peek().m_WineKind)
            {
                return true;
            }
            return false;
        }
    }

    private enum EGameState
    {
        Ready,//準備
        Start,//開始
        Game,//開始倒數遊戲
        OverHalfGame, //過半

        End,//結束
        Reward//獎勵
    }

    /// <summary>
    /// Game logic for one session: seats the NPCs, chooses menus, judges serves, counts combos and
    /// computes the score. GameReady must run before GameStart, since it fetches m_Pinjiu and the
    /// menu that GameStart uses.
    /// </summary>
    public class PinjiuGame
    {
        public const float m_3DY = -324f;
        public const float m_3DZ = -30f;
        private GameObject Self;//自己

        /// <summary>
        /// Possible first-half menus: five pairs of wine kinds, one chosen at random per game.
        /// </summary>
        private List<int[]> m_ListTwoWine = new List<int[]>();//兩款酒的清單

        private int[] m_Menu;//今日菜單

        private Vector3[] m_TeamOne = { new Vector3(-150, m_3DY, m_3DZ), new Vector3(-400, m_3DY - 20, m_3DZ) };//第一組人員座位
        private Vector3[] m_TeamTwo = { new Vector3(120, m_3DY, m_3DZ), new Vector3(400, m_3DY - 20, m_3DZ) };//第二組人員座位

        public DrinkWineTeam[] m_DrinkTeam = new DrinkWineTeam[2];

        public AutoGiveWine m_AutoGiveWine;

        /// <summary>
        /// Length of each finished combo streak. A streak is stored when a wrong serve breaks it or
        /// when the game ends.
        /// </summary>
        public List<int> m_ListCombo = new List<int>(); //combo清單(用來決定獎勵)

        private UIActivity_Pinjiu m_UIPinjiu;//pinjiu的ui
        private UIActivity_Pinjiu m_Pinjiu;

        private GameObject m_GbjTable;//桌子
        public GameObject m_GbjTimeInfo;//光效

        private int m_ComcboCount;//目前combo數
        private int m_GoodAnser;//正確點數
        private int m_BadAnser; //錯誤點數
        public bool m_IsOverHalf;//是否已經過半

        /// <summary>
        /// Four NPC IDs, one for each of the four seats; GameReady hands them out without repeats.
        /// </summary>
        private ushort[] m_HeroNpcId = { 25049, 25050, 25051, 25052 }; //hero npcid
        public List<ushort> m_ListHeroId = new List<ushort>();

        private ArtTween m_ClassTweenGood;
        private ArtTween m_classTweenWrong;
        private ArtTween m_ClassTweenCombo;

        private UILabel m_LabelComboCount;
        private Transform m_WineEffect;

        public int m_Score;//分數

        /// <summary>
        /// Groups all color, position and scale tweens under one feedback object, so they can be
        /// hidden, shown or replayed together.
        /// </summary>
        private class ArtTween
        {
            private GameObject Self;
            private TweenColor[] m_Color;
            private TweenPosition[] m_Pos;
            private TweenScale[] m_Scale;

            /// <summary>
            /// The object is activated before the lookup because GetComponentsInChildren without
            /// arguments skips inactive objects.
            /// </summary>
            public ArtTween(GameObject iGbj)
            {
                Self = iGbj;
                Self.SetActive(true);
                m_Color = iGbj.GetComponentsInChildren<TweenColor>();
                m_Pos = iGbj.GetComponentsInChildren<TweenPosition>();
                m_Scale = iGbj.GetComponentsInChildren<TweenScale>();
            }

            public void GameReady()
            {
                Self.SetActive(false);
            }

            public void GameStart()
            {
                Self.SetActive(true);
            }

            /// <summary>
            /// Shows the object if it is hidden, and restarts every tween from the beginning.
            /// </summary>
            public void Play()
            {
                if (!Self.activeSelf)
                {
                    Self.SetActive(true);
                }

                for (int i = 0; i < m_Color.Length; i++)
                {
                    m_Color[i].ResetToBeginning();
                    m_Color[i].PlayForward();
                }

                for (int i = 0; i < m_Pos.Length; i++)
                {
                    m_Pos[i].ResetToBeginning();
                    m_Pos[i].PlayForward();
                }

                for (int i = 0; i < m_Scale.Length; i++)
                {
                    m_Scale[i].ResetToBeginning();
                    m_Scale[i].PlayForward();
                }

            }
        }

        /// <summary>
        /// Finds the table, timer info, wine queue, feedback objects and the two team dialogs under
        /// the root by name, then builds the teams. Team i uses the seat positions of m_TeamOne or
        /// m_TeamTwo and the icon parent "Dialog" + (i + 1), and is parented under the root at its
        /// origin with unit scale.
        /// </summary>
        public PinjiuGame(GameObject iGbj)
        {
            this.Self = iGbj;
            Self.SetActive(true);

            int[] wine1 = { 1, 2 };
            int[] wine2 = { 2, 3 };
            int[] wine3 = { 1, 4 };
            int[] wine4 = { 2, 4 };
            int[] wine5 = { 3, 4 };
            m_ListTwoWine.Add(wine1);
            m_ListTwoWine.Add(wine2);
            m_ListTwoWine.Add(wine3);
            m_ListTwoWine.Add(wine4);
            m_ListTwoWine.Add(wine5);

            m_GbjTable = Self.FindChild("Texcture_Table").gameObject;
            m_GbjTimeInfo = Self.FindChild("TimeInfo").gameObject;
            m_AutoGiveWine = new AutoGiveWine(Self.FindChild("WineParent").gameObject);

            m_ClassTweenGood = new ArtTween(Self.FindChild("Art_Good").gameObject);
            m_classTweenWrong = new ArtTween(Self.FindChild("Art_Wrong").gameObject);
            m_ClassTweenCombo = new ArtTween(Self.FindChild("Art_Combo").gameObject);
            m_LabelComboCount = Self.FindChild("Art_Combo/Label").GetComponent<UILabel>();
            m_WineEffect = Self.FindChild("WineEffect");
            for (int i = 0; i < m_DrinkTeam.Length; i++)
            {
                if (i == 0)
                {
                    m_DrinkTeam[i] = new DrinkWineTeam(m_TeamOne, Self.FindChild("Dialog" + (i + 1)).gameObject);
                }
                else
                {
                    m_DrinkTeam[i] = new DrinkWineTeam(m_TeamTwo, Self.FindChild("Dialog" + (i + 1)).gameObject);
                    
                }
                m_DrinkTeam[i].Self.name = "Team" + (i + 1);
                m_DrinkTeam[i].Self.transform.parent = Self.transform;
                m_DrinkTeam[i].Self.transform.localScale = Vector3.one;
                m_DrinkTeam[i].Self.transform.localPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// Sets the shown combo to iCombo and adds iCombo to the good count at once, then plays the
        /// same good feedback as a correct serve.
        /// </summary>
        public void Combo(int iCombo)
        {
            m_ComcboCount = iCombo;
            m_GoodAnser += iCombo;
            m_LabelComboCount.text = m_ComcboCount.ToString();
            m_ClassTweenGood.Play();
            Effect.Play(5018, true, Consts.Unity_Layer_UI, m_WineEffect.transform, Vector3.zero, Vector3.zero, 1, 1, 1, 0, null);
            Audio.PlaySound(3007);
            UIs.AddCenterMessage(iCombo.ToString() + "Combo!!!!", false);
        }

        /// <summary>
        /// Before half time the menu is one random pair; after it, the menu is all four kinds.
        /// </summary>
        private void GetMenu()
        {
            if (!m_IsOverHalf)
            {
                m_Menu = m_ListTwoWine[Random.Range(0, m_ListTwoWine.Count)];
            }
            else
            {
                int[] TwoP = { 1, 2, 3, 4 }; //因為會遞補所以只有四種酒.此為全部的酒種類
                m_Menu = TwoP;
            }
        }

        /// <summary>
        /// Sum of an arithmetic series: the streak's first hit is worth 50 and each further hit 3
        /// more. Example: 4 hits give (50 + 59) × 4 / 2 = 218, that is 50 + 53 + 56 + 59. The
        /// product is always even, so the integer division loses nothing.
        /// </summary>
        public int GetComboScore(int iCombo)
        {
            int _Score = (50 + (50 + 3 * (iCombo - 1))) * iCombo / 2;
            return _Score;
        }

        /// <summary>
        /// Gives each seat in use a distinct wanted kind, drawn without replacement from the menu.
        /// Seats per team = menu length / 2: one per team with a two-kind menu, both with four, so
        /// every menu kind is wanted by exactly one NPC.
        /// </summary>
        public void WantToDrink()
        {
            int _Random = 0;
            List<int> _ListForWantDrink = new List<int>(m_Menu);
            for (int _WorkTeam = 0; _WorkTeam < m_DrinkTeam.Length; _WorkTeam++)
            {
                for (int _WorkMen = 0; _WorkMen < m_DrinkTeam[_WorkTeam].m_Men.Length; _WorkMen++)
                {
                    if (_WorkMen < m_Menu.Length / m_DrinkTeam.Length)
                    {
                        _Random = (Random.Range(0, 1000)) % _ListForWantDrink.Count;
                        m_DrinkTeam[_WorkTeam].m_Men[_WorkMen].SetWindKind(_ListForWantDrink[_Random]);
                        _ListForWantDrink.RemoveAt(_Random);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// iTeam is 1-based. A serve is right if at least one visible NPC of that team wants the
        /// head wine. A right serve raises the combo and good count and makes the matching NPCs
        /// drink; a wrong one raises the bad count and closes the current streak into m_ListCombo.
        /// The head is moved on afterwards either way.
        /// </summary>
        public void GiveWine(int iTeam)
        {
            int _WantWineKind = -1;
            int _CountSuccess = 0;
            for (int t = 0; t < m_DrinkTeam[iTeam - 1].m_Men.Length; t++)
            {
                if (!m_DrinkTeam[iTeam - 1].m_Men[t].Self.activeSelf)
                {
                    continue;
                }

                if (m_AutoGiveWine.GiveMeWine(m_DrinkTeam[iTeam - 1].m_Men[t].m_WineKind))
                {
                    _CountSuccess++;
                    // Read before MoveWine below, so it is still the served wine.
                    _WantWineKind = m_AutoGiveWine.m_QueueWineInfo.Peek().m_WineKind;
                }               
            }
            
            if (_CountSuccess > 0)
            {
                m_ComcboCount++;
                m_GoodAnser++;
                m_ClassTweenCombo.Play();
                m_DrinkTeam[iTeam - 1].DrinkWine(_WantWineKind);
                m_LabelComboCount.text = m_ComcboCount.ToString();
                m_ClassTweenGood.Play();
                Effect.Play(5018, true, Consts.Unity_Layer_UI, m_WineEffect.transform, Vector3.zero, Vector3.zero, 1, 1, 1, 0, null);
                Audio.PlaySound(3007);
            }
            else
            {
                m_classTweenWrong.Play();
                m_BadAnser++;              
                Effect.Play(5019, true, Consts.Unity_Layer_UI, m_WineEffect.transform, Vector3.zero, Vector3.zero, 1, 1, 1, 0, null);
                if (m_ComcboCount != 0)
                {
                    m_ListCombo.Add(m_ComcboCount);
                }
                m_ComcboCount = 0;
                Audio.PlaySound(10021);
            }
            m_AutoGiveWine.MoveWine();
        }

        /// <summary>
        /// Shows or hides the first iIndex seats of every team: 1 means the first NPC only, 2 means
        /// both.
        /// </summary>
        public void MenActive(int iIndex, bool iIsActive)
        {
            for (int _WorkTeam = 0; _WorkTeam < m_DrinkTeam.Length; _WorkTeam++)
            {
                for (int _WorkMen = 0; _WorkMen < m_DrinkTeam[_WorkTeam].m_Men.Length; _WorkMen++)
                {
                    if (_WorkMen > iIndex - 1)
                    {
                        break;
                    }
                    m_DrinkTeam[_WorkTeam].m_Men[_WorkMen].Self.SetActive(iIsActive);
                }
            }
        }

        /// <summary>
        /// Resets everything for a new round. The four NPC IDs are dealt to the four seats at
        /// random without repeats, and the NPC that gets the last remaining ID (team two, second
        /// seat) is marked final. Counters, the combo list, feedback objects and wine visibility
        /// are reset, all seats are hidden, and the first-half menu is picked.
        /// </summary>
        public void GameReady()
        {
            m_ListHeroId.Clear();
            // Reseeds Unity's random generator from a new GUID so each game gets a different deal.
            Random.seed = System.Guid.NewGuid().GetHashCode();
         
            for (int iHeroCount = 0; iHeroCount < m_HeroNpcId.Length; iHeroCount++)
            {
                m_ListHeroId.Add(m_HeroNpcId[iHeroCount]);
            }

            int _RandomNpc = 0;

            Vector3[] _WorkVector;

            for (int _WorkTeam = 0; _WorkTeam < m_DrinkTeam.Length; _WorkTeam++)
            {
                for (int _WorkMen = 0; _WorkMen < m_DrinkTeam[_WorkTeam].m_Men.Length; _WorkMen++)
                {
                    _RandomNpc = Random.Range(0, m_ListHeroId.Count);

                    if (_WorkTeam == 0)
                    {
                        _WorkVector = m_TeamOne;
                    }
                    else
                    {
                        _WorkVector = m_TeamTwo;
                    }

                    if (m_ListHeroId.Count == 1)
                    {
                        m_DrinkTeam[_WorkTeam].m_Men[_WorkMen].InitMen(m_ListHeroId[_RandomNpc], true, _WorkVector);
                    }
                    else
                    {
                        m_DrinkTeam[_WorkTeam].m_Men[_WorkMen].InitMen(m_ListHeroId[_RandomNpc], false, _WorkVector);
                    }
                    m_ListHeroId.RemoveAt(_RandomNpc);
                }
            }

            // m_Pinjiu is only fetched here, so GameStart and ToGame depend on this having run
            // first.
            if (m_Pinjiu == null)
            {
                m_Pinjiu = UIs.GetUI<UIActivity_Pinjiu>();
            }
            m_Pinjiu.m_WhithBackGround.SetActive(true);

            m_Score = 0;
            m_ClassTweenCombo.GameReady();
            m_ClassTweenGood.GameReady();
            m_classTweenWrong.GameReady();
            m_ListCombo.Clear();
            m_ComcboCount = 0;
            m_GoodAnser = 0;
            m_BadAnser = 0;
            m_AutoGiveWine.HideWine(true);
            m_IsOverHalf = false;
            m_GbjTable.SetActive(false);
            m_GbjTimeInfo.SetActive(true);
            MenActive(2, false);
            GetMenu();
        }

        /// <summary>
        /// Runs when the ready phase ends: assigns wants, lays out the wine queue from scratch, and
        /// shows the table, the wines and the first NPC of each team.
        /// </summary>
        public void GameStart()
        {
            WantToDrink();
            m_AutoGiveWine.Init(m_Menu, true);
            m_Pinjiu.m_WhithBackGround.SetActive(false);
            MenActive(1, true);
            Audio.PlaySound(3032);
            m_AutoGiveWine.HideWine(false);
            m_GbjTable.SetActive(true);
            m_GbjTimeInfo.SetActive(true);
            Effect.Play(5024, false, Consts.Unity_Layer_UI, m_GbjTimeInfo.transform, Vector3.zero, Vector3.zero, 1, 1, 5, 0, null);
        }
        /// <summary>
        /// At half time the four-kind menu takes effect. The queue keeps its current wines but
        /// draws new ones from all four kinds, and both NPCs per team appear with fresh wants.
        /// </summary>
        public void GameOverHalfTime()//過半後
        {
            m_IsOverHalf = true;
            GetMenu();
            m_AutoGiveWine.Init(m_Menu, false);
            MenActive(2, true);
            WantToDrink();
        }

        /// <summary>
        /// Setting State starts the Game case, which does no work. It marks play as running, which
        /// SetBloodPersent requires before it can end the game.
        /// </summary>
        public void ToGame()
        {
            m_GbjTimeInfo.SetActive(false);
            m_Pinjiu.State = UIActivity_Pinjiu.EGameState.Game;
        }

        /// <summary>
        /// Final score = 200 per right serve − 250 per wrong serve + GetComboScore of each streak.
        /// Example: 10 right, 2 wrong, streaks 4 and 6 give 2000 − 500 + 218 + 345 = 2063. The list
        /// is sorted ascending, so its last entry is the best streak.
        /// </summary>
        public void GameEnd()
        {
            Audio.PlaySound(3036);
         
            m_Score = 200 * m_GoodAnser;
            m_Score -= 250 * m_BadAnser;
            m_GbjTimeInfo.gameObject.SetActive(true);

            if (m_ComcboCount != 0)
            {
                m_ListCombo.Add(m_ComcboCount);
            }
            if (m_ListCombo.Count != 0)
            {
                m_ListCombo.Sort();
                m_Pinjiu.m_Combo = m_ListCombo[m_ListCombo.Count - 1];
            }
            else
            {
                m_Pinjiu.m_Combo = 0;
            }

            for (int i = 0; i < m_ListCombo.Count; i++)
            {
                m_Score += GetComboScore(m_ListCombo[i]);
            }

            Effect.Play(5025, true, Consts.Unity_Layer_UI, m_GbjTimeInfo.transform, Vector3.zero, Vector3.zero, 1, 1, 3, 0, null);
        }
    }
    /// <summary>
    /// Every assignment, even of the same value, starts a WaitForSecondForState coroutine for the
    /// new state; Reward starts nothing.
    /// </summary>
    private EGameState State
    {
        get
        {
            return m_State;
        }
        set
        {
            m_State = value;
            switch (m_State)
            {
                case EGameState.Ready:
                    CoroutineMgr.StartCoroutineEx(WaitForSecondForState(m_ReadyTime));
                    break;

                case EGameState.Start:
                    CoroutineMgr.StartCoroutineEx(WaitForSecondForState(1));//遊戲中, 準備顯示菜單
                    break;

                case EGameState.Game:
                    CoroutineMgr.StartCoroutineEx(WaitForSecondForState(0));
                    break;
                case EGameState.OverHalfGame:
                    CoroutineMgr.StartCoroutineEx(WaitForSecondForState(0));
                    break;
                case EGameState.End:
                    CoroutineMgr.StartCoroutineEx(WaitForSecondForState(3));//結束狀態, 顯示得分, 玩家站開動作
                    break;
            }
        }
    }

    /// <summary>
    /// Carries out one state's work. The Ready case ignores iTime, because the ready delay comes
    /// from Update comparing m_Time to m_ReadyTime. Start waits iTime before moving to Game, and
    /// End waits iTime before hiding the NPCs, closing the UI stack and sending the results.
    /// </summary>
    private IEnumerator WaitForSecondForState(float iTime)
    {
        switch (State)
        {
            case EGameState.Ready:
                m_ClassPinjiuGame.GameReady();
                yield return null;
                break;

            case EGameState.Start:
                m_ClassPinjiuGame.GameStart();
                yield return new WaitForSeconds(iTime);
                m_ClassPinjiuGame.ToGame();
                break;

            case EGameState.Game:
                break;

            case EGameState.OverHalfGame:
                m_ClassPinjiuGame.GameOverHalfTime();
                m_ClassPinjiuGame.ToGame();
                break;

            case EGameState.End:
                m_ClassPinjiuGame.GameEnd();
                yield return new WaitForSeconds(iTime);
                m_ClassPinjiuGame.MenActive(2, false);
                UIs.ClearUIStack("UIActivity_Pinjiu");
                // Wrong serves can make the score negative, so it is clamped to 0 before being
                // sent as a uint.
                if (m_ClassPinjiuGame.m_Score < 0)
                {
                    m_ClassPinjiuGame.m_Score = 0;
                }
                Packet _Packet = Packet.GetTemp();
                uint _MaxCombo = 0;
                if (m_ClassPinjiuGame.m_ListCombo.Count > 0)
                {
                    // GameEnd sorted the list ascending, so the last entry is the longest streak.
                    _MaxCombo = (uint)m_ClassPinjiuGame.m_ListCombo[m_ClassPinjiuGame.m_ListCombo.Count - 1];
                }
                _Packet.Add((uint)m_ClassPinjiuGame.m_Score);
                _Packet.Add(_MaxCombo);
                ClientSocket.Send((byte)ECmdSP.ECMD_SP_ACTIVITY, (byte)SP_ActivityCMD.ECMD_SP_ACTIVITY_PAY_result, _Packet, true, true);//發送分數與最高combo
                break;
        }
    }

    /// <summary>
    /// Creates one texture holder per wine image under this UI, parked off screen at y 10000, and
    /// starts loading into it. It then builds the game from the m_Pinjiu root, plus a timer whose
    /// callback passes the used fraction of play time, (m_Time − 3) / 40, to SetBloodPersent.
    /// </summary>
    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();
        for (int i = 0; i < m_StrArrayStr.Length; i++)
        {
            GameObject _Parent = new GameObject((i + 1).ToString());
            _Parent.transform.parent = this.gameObject.transform;
            _Parent.LocalScale(Vector3.one);
            m_ArrayTextrue[i] = _Parent.AddComponent<UITexture>();
            m_ArrayTextrue[i].transform.localPosition = new Vector3(0, 10000, 0);
            TextureManager.Load(m_StrArrayStr[i], m_ArrayTextrue[i]);
        }

        m_ClassPinjiuGame = new PinjiuGame(m_Pinjiu);
        m_BoolEndTime = new GetEndTime(250);
        m_BoolEndTime.m_Func = () =>
        {
            SetBloodPersent((m_Time - m_ReadyTime) / m_OneRoundTime);
        };
    }

    private void TextrueCallBack(Texture iTexture, object iobj)
    {
    }

    /// <summary>
    /// Switches to the UI 3D render and lighting, closes the main and chat UIs, and restarts the
    /// round through UpdateUI. Depending on two role flags, it either starts right away, or pauses
    /// and sends a dialog request to the server with value 1 or 2. UIStarCallback and
    /// Dialogcallbakc continue from there.
    /// </summary>
    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);
        RenderSettingsController.SetRender(ERenderKind.UI3D, EQuality.None, eWeatherType.None);
        UIs.current.m_UILightController.SetUILight(m_Pinjiu.transform, 0.5f, 0, 200, 0.5f, Consts.UILightColor_Yellow);
        UIs.CloseUI<UIMain_interface>();
        UIs.CloseUI<UIChat>();
        UpdateUI();


        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 1208))//若為第一次進入
        {
            if (!Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)FlagIndex.PinJiuMessage))
            {
                Packet _Packet = Packet.GetTemp();
                _Packet.Add((byte)1);
                ClientSocket.Send((byte)ECmdSP.ECMD_SP_ACTIVITY, (byte)SP_ActivityCMD.ECMD_SP_ACTIVITY_PAY_dialog_ctrl, _Packet, true, true);
                m_GamePause = true;
            }
            else
            {
                Effect.Play((int)EffectConsts.GameStart, true, Consts.Unity_Layer_UI, m_ClassPinjiuGame.m_GbjTimeInfo.transform, Vector3.zero, Vector3.zero, 1, 1, 5, 0, null);
                Audio.PlaySound(3031); //game Start
                m_GamePause = false;
            }
        }
        else
        {
            m_WhithBackGround.SetActive(false);
            m_GamePause = true;
            Packet _Packet = Packet.GetTemp();
            _Packet.Add((byte)2);
            ClientSocket.Send((byte)ECmdSP.ECMD_SP_ACTIVITY, (byte)SP_ActivityCMD.ECMD_SP_ACTIVITY_PAY_dialog_ctrl, _Packet, true, true);
        }
    }

    private void Start()
    {
    }

    /// <summary>
    /// Unpauses the clock and plays the start effect and sound.
    /// </summary>
    public void UIStarCallback()
    {
        m_GamePause = false;
        Effect.Play((int)EffectConsts.GameStart, true, Consts.Unity_Layer_UI, m_ClassPinjiuGame.m_GbjTimeInfo.transform, Vector3.zero, Vector3.zero, 1, 1, 5, 0, null);
        Audio.PlaySound(3031); //game Start
    }

    /// <summary>
    /// Shows the background again and sends the same dialog request as the first branch of
    /// OnOpenUI.
    /// </summary>
    public void Dialogcallbakc()
    {
        m_WhithBackGround.SetActive(true);
        Packet _Packet = Packet.GetTemp();
        _Packet.Add((byte)1);
        ClientSocket.Send((byte)ECmdSP.ECMD_SP_ACTIVITY, (byte)SP_ActivityCMD.ECMD_SP_ACTIVITY_PAY_dialog_ctrl, _Packet, true, true);
    }

    /// <summary>
    /// Drives the clock only while not paused, not ended, and while the game root is active. Half
    /// time fires at m_Time 23 (3 + 40 − 20), and on that frame the else branch is skipped. After
    /// that, m_IsOverHalf keeps the first branch from firing again.
    /// </summary>
    private void Update()
    {
        if (m_GamePause || State == EGameState.End)
        {
            return;
        }
        if (m_Pinjiu.activeSelf)
        {
            m_Time += Time.deltaTime;//經過時間
            if (m_Time >= m_ReadyTime + m_OneRoundTime - (m_OneRoundTime / 2) && !m_ClassPinjiuGame.m_IsOverHalf)
            {
                State = EGameState.OverHalfGame;
            }
            else if (m_Time >= m_ReadyTime)
            {
                m_ChangeWineTime += Time.deltaTime;//換酒計時器
                if (State == EGameState.Ready)
                {
                    // The first frame past the ready time moves Ready to Start.
                    State = EGameState.Start;
                }
                m_ClassPinjiuGame.m_AutoGiveWine.MoveSport();
                // Ticks the end timer, whose callback updates the bar and can end the game.
                m_BoolEndTime.TimeisUP();
            }
        }
    }

    /// <summary>
    /// iValue is the used fraction of play time. Example: m_Time 13 gives 10 / 40 = 0.25, slider
    /// 0.75 and label ceil(30) = "30". The game ends only once m_Time passes 46 while State is
    /// Game; from m_Time 36, the label's warning tween starts once.
    /// </summary>
    private void SetBloodPersent(float iValue)
    {
        m_SliderTime.value = 1 - iValue;
        m_LabelTimePersent.text = Mathf.Ceil(m_OneRoundTime * m_SliderTime.value).ToString();

        if (m_Time > m_ReadyTime + m_OneRoundTime + 3)//遊戲結束
        {
            if (State == EGameState.Game)
            {
                m_LabelTimePersent.text = "0";
                m_LabelTimePersentTween.enabled = false;
                State = EGameState.End;
            }
        }
        else if (m_Time > m_ReadyTime + m_OneRoundTime - 7)//開始顯示flash
        {
            if (!m_LabelTimePersentTween.enabled)//播放一次
            {
                if (State != EGameState.End)
                {
                    m_LabelTimePersentTween.enabled = true;
                    m_LabelTimePersentTween.ResetToBeginning();
                    m_LabelTimePersentTween.PlayForward();
                }
            }
        }
    }

    public GameObject m_Pinjiu;
    public GameObject m_Blood;
    public UISlider m_SliderTime;
    public UILabel m_LabelTimePersent;
    public TweenPosition m_LabelTimePersentTween;

    private GetEndTime m_BoolEndTime;
    public int m_Combo; //取得的combo連擊數

    /// <summary>
    /// Seconds since UpdateUI, including the ready phase.
    /// </summary>
    private float m_Time;
    private float m_ChangeWineTime;//換菜單時間計數器

    public PinjiuGame m_ClassPinjiuGame;//快樂似神仙本身

    public GameObject m_WhithBackGround;

    private EGameState m_State;

    /// <summary>
    /// Stops Update's clock and blocks serving; set by the pause button and by the intro dialog
    /// flow.
    /// </summary>
    public bool m_GamePause;

    /// <summary>
    /// Starts a fresh round: clock to 0, state to Ready (which runs GameReady), label tween back to
    /// its start position, and the bar full with "40".
    /// </summary>
    public void UpdateUI()
    {
        m_Blood.SetActive(true);
        m_Pinjiu.SetActive(true);
        m_Time = 0;
        State = EGameState.Ready;
        m_LabelTimePersentTween.enabled = false;
        m_LabelTimePersentTween.transform.localPosition = new Vector3(m_LabelTimePersentTween.from.x, m_LabelTimePersentTween.from.y, 0);
        SetBloodPersent(0);
    }

    /// <summary>
    /// Destroys each NPC's model object and clears its controller, then asks the server for this
    /// activity's reward by its ID.
    /// </summary>
    public void GetReward()
    {
              
        for (int _WorkTeam = 0; _WorkTeam < m_ClassPinjiuGame.m_DrinkTeam.Length; _WorkTeam++)//Destroy所有模型, 清除所有貼圖
        {
            for (int _WorkMen = 0; _WorkMen < m_ClassPinjiuGame.m_DrinkTeam[_WorkTeam].m_Men.Length; _WorkMen++)
            {
                Destroy(m_ClassPinjiuGame.m_DrinkTeam[_WorkTeam].m_Men[_WorkMen].m_Model.Animator.gameObject);
                m_ClassPinjiuGame.m_DrinkTeam[_WorkTeam].m_Men[_WorkMen].m_Model.Clear();
            }
        }
        Packet _Packet = Packet.GetTemp();
        ushort l_Id = (ushort)Singleton<Data>.Inst.m_DactivityData[(byte)Data.EActivityKind.Pinjiu].Id;//活動ID
        _Packet.Add(l_Id);
        ClientSocket.Send((byte)ECmdSP.ECMD_SP_ACTIVITY, (byte)SP_ActivityCMD.ECMD_SP_ACTIVITY_PAY_reprice, _Packet, true, true);//發送得到獎勵
    }

    /// <summary>
    /// Freezes the clock and the warning tween and asks whether to quit; PauseCallBack handles the
    /// answer.
    /// </summary>
    public void OnClick_Pause()
    {
        if (State == EGameState.End)
        {
            return;
        }
        m_GamePause = true;
        m_LabelTimePersentTween.enabled = false;
        UIs.OpenUI<UICheckBox>(Text.Get(370), Text.Get(368), Text.Get(369), Text.Get(112), string.Empty, new UICheckBox.CheckCallback(PauseCallBack));
    }

    /// <summary>
    /// Destroys the models as GetReward does, then replaces this UI with the main and chat UIs.
    /// </summary>
    public void CloseUI()
    {
        for (int _WorkTeam = 0; _WorkTeam < m_ClassPinjiuGame.m_DrinkTeam.Length; _WorkTeam++)//Destroy所有模型, 清除所有貼圖
        {
            for (int _WorkMen = 0; _WorkMen < m_ClassPinjiuGame.m_DrinkTeam[_WorkTeam].m_Men.Length; _WorkMen++)
            {
                Destroy(m_ClassPinjiuGame.m_DrinkTeam[_WorkTeam].m_Men[_WorkMen].m_Model.Animator.gameObject);
                m_ClassPinjiuGame.m_DrinkTeam[_WorkTeam].m_Men[_WorkMen].m_Model.Clear();
            }
        }
        UIs.CloseUI<UIActivity_Pinjiu>();
        UIs.OpenUI<UIMain_interface>();
        UIs.OpenUI<UIChat>();
    }

    protected override bool OnCloseUI(object[] paramList)
    {       
        return base.OnCloseUI(paramList);
    }

    #region CallBack

    /// <summary>
    /// True quits through CloseUI. False resumes play; past m_Time 36, the warning tween is only
    /// re-enabled, not reset.
    /// </summary>
    private void PauseCallBack(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        UIs.CloseUI<UICheckBox>();
        D.Log("CheckBox : " + result.ToString());
        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                CloseUI();
                break;
            case UICheckBox.ECheckResult.False:
                m_GamePause = false;
                if (m_Time > m_ReadyTime + m_OneRoundTime - 7)//開始顯示flash
                {
                    if (!m_LabelTimePersentTween.enabled)//播放一次
                    {
                        if (State != EGameState.End)
                            m_LabelTimePersentTween.enabled = true;
                    }
                }
                break;
        }
    }
    #endregion

    /// <summary>
    /// Ignored while paused, before the bar starts moving (value still 1), after the end, and
    /// during Ready. The team comes from the last character of the clicked object's name, '1' or
    /// '2'; any other name does nothing.
    /// </summary>
    public void OnClick_GiveWine()
    {
        if (m_GamePause || m_SliderTime.value >= 1 || State == EGameState.End || State == EGameState.Ready)
            return;

        switch (UIEventTrigger.current.name[UIEventTrigger.current.name.Length - 1])
        {
            case '1':
                m_ClassPinjiuGame.GiveWine(1);
                break;
            case '2':
                m_ClassPinjiuGame.GiveWine(2);
                break;
        }
    }
}
