/*
 * Runs the money-tree shake event, from stage setup through the shake countdown, the accelerometer
 * check and the result report to the server. SetInitMoneyTree caches the stage data and leaf
 * renderers once, then refreshes the labels on every call. ReadyShake checks the deposit flag and
 * the player's cash, then starts a chain of timed Invoke calls: Waiting_Ready counts down,
 * Rigidbody_OnShake polls acceleration, and EndShake sends the stage. SetActive_Msg, ShakeEnd and
 * GetMoneyMsg play the result and clear m_IsStrat so the button works again. m_IsReady and
 * m_IsStrat together keep a new round from starting while one is running.
 */
#define DEBUG_LEVEL_ERROR

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



    /// <summary>
    /// 福利大派送-搖錢樹
    /// </summary>
    public class MMoneyTree : MonoBehaviour
{
        //標籤 搖錢樹
        const  ushort m_PayMoneyTagID = 10455;
        /// <summary>
        /// Length in seconds of the shaking window, from the start of polling until EndShake runs.
        /// </summary>
        const  float m_ShakeSec = 5;
        /// <summary>
        /// Threshold in thousandths of the acceleration axis, so 100 means an axis reading of 0.1.
        /// </summary>
        int m_Shake_Range = 100;
        /// <summary>
        /// Countdown start value; Waiting_Ready decrements it once per second and ClearShakeInfo
        /// puts it back to 3.
        /// </summary>
        float m_WaitingTime = 3f;
        public GameObject m_TreeObj;        //搖錢樹物件
        public UIButton m_Btn_Buy;
        public UILabel m_Lab_MoneyTip,
                       m_Lab_Expand,
                       m_Lab_Expand2,
                       m_Lab_Expand3,
                       m_Lab_Expand4,
                       m_Lab_ActivityTime,
                       m_Lab_MoneyLimit,
                       m_Lab_PayMoney,
                       m_Lab_WaitingTime,
                       m_Lab_GetMuchMoney,
                       m_Lab_Explain;

        public UIPanel m_Pan_Limit;
        /// <summary>
        /// m_GetMoney is shown as the payout amount. m_TotalMoney is the amount already received,
        /// read from role data on first init.
        /// </summary>
        public uint m_GetMoney,
                    m_TotalMoney;
        /// <summary>
        /// Index into m_MoneyRollList; a value equal to the list length means every stage is done.
        /// </summary>
        public      byte        m_MoneyStage;       //搖錢樹等級
        
        private     int         m_CheckCount;
        /// <summary>
        /// Sum of every stage's Total, built once in SetInitMoneyTree.
        /// </summary>
        private     uint        m_AllMoneyMax;      //能獲得的最大金額
        public      bool        m_Isinit,
                                m_IsStrat,
                                m_IsReady,
                                m_IsShake;

        public  Animation           m_Ani_MoneyTree;    //搖錢樹的動畫
        public  ParticleSystem      m_Par_GetMoney;      //得到錢錢爆出來的金幣動畫
        Texture                     m_Tex_Leaf_A,
                                    m_Tex_Leaf_B;

        /// <summary>
        /// Leaf renderers in stage order; leaf i belongs to stage i.
        /// </summary>
        List<Renderer>              m_ShaderLeaf    =new List<Renderer>();
        public  List<MoneyRollData> m_MoneyRollList =new List<MoneyRollData>();
        /// <summary>
        /// Last acceleration sample that passed the threshold; it stays zero if no sample did.
        /// </summary>
        Vector3                     m_RigidBodyPos=Vector3.zero;
        public  MallEventData       m_MoneyTreeData;


        public UILabel m_LAb_Test,m_LAb_Test2;

        public void SetInitMoneyTree()
        {
            if(!m_Isinit)
            {
                // The one-time block reads stage and total from role data, so later calls keep
                // these cached values unless other code changes the fields.
                m_MoneyStage    = Singleton<Role>.Inst.roleData.m_MoneyTreeStage;      //目前進行階段
                m_TotalMoney    = Singleton<Role>.Inst.roleData.m_MoneyTreeAmount;     //已經獲得的錢
                
                for (int i = 0; i < Singleton<Data>.Inst.moneyRollData.Length; i++)
                {
                    m_AllMoneyMax+=Singleton<Data>.Inst.moneyRollData[i].Total;                   //應該可以得到的最大值
                    m_MoneyRollList .Add(Singleton<Data>.Inst.moneyRollData[i]);
                    // Leaves are found by the child name "Leaf_" plus the stage index, so the tree
                    // model needs one such child per stage entry.
                    m_ShaderLeaf    .Add((Renderer)m_Ani_MoneyTree.FindChild("Leaf_"+i).gameObject.GetComponent<SkinnedMeshRenderer>());
                }
                
                                                                                              
                m_Lab_Expand4   .text   = Text.Get(611151);
                m_Lab_Expand2   .text   = Text.Get(611201);
                m_Lab_Expand3   .text   = Text.Get(611202);
                
                GetLeaf();
                m_Btn_Buy.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(611207);
                m_Isinit = true;
            }
            
            m_Pan_Limit .SetActive(false);
            
            D.Log("獲得目前階段 = "+m_MoneyStage);
            D.Log("獲得目前金額 = "+m_TotalMoney);
            
            GetPayValue();

            m_Lab_GetMuchMoney  .text  =string.Format(Text.Get(611053), m_GetMoney);

            // Both values are uint, so this relies on the received total never exceeding the sum
            // of all stage totals.
            m_Lab_MoneyTip      .text  =string.Format(Text.Get(611204),m_AllMoneyMax-m_TotalMoney);                //因為已經輸入的陣列從一開始算 而這是下一個 所以不用-1


            // Lays the labels out in a row, each placed 5 units after the previous one's width;
            // for example, Expand4 at x 0 with width 120 puts Expand2 at x 125.
            m_Lab_Expand2       .transform.localPosition=new Vector3(m_Lab_Expand4.transform.localPosition.x+m_Lab_Expand4.width+5,m_Lab_Expand4.transform.localPosition.y,-150f);
            m_Lab_Expand3       .transform.localPosition=new Vector3(m_Lab_Expand2.transform.localPosition.x+m_Lab_Expand2.width+5,m_Lab_Expand2.transform.localPosition.y,-150);
            
            // When every stage is finished, the cost text is cleared and the buy button is hidden,
            // so ReadyShake cannot be pressed with an index past the list end.
            if(m_MoneyStage==Singleton<Data>.Inst.moneyRollData.Length)
            {
                m_Lab_MoneyLimit    .text  =String.Empty;
                m_Lab_Expand        .text  =Text.Get(611055);
                m_Btn_Buy           .SetActive(false);
                return;
            }
            else
            {
                m_Lab_MoneyLimit    .text  =string.Format(Text.Get(611209), m_MoneyRollList[m_MoneyStage].Cost);
                m_Lab_Expand        .text  =string.Format(Text.Get(611054), Singleton<Data>.Inst.moneyRollData[m_MoneyStage].Cost, Singleton<Data>.Inst.moneyRollData[m_MoneyStage].Basis);
            }
             

        }
        public void GetPayValue()
        {
            uint Value=Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, m_PayMoneyTagID);
            m_Lab_PayMoney.text=string.Format(Text.Get(611216), Value);
        }

        public IEnumerator GetTexture()
        {
            RMSUnityObject _Object = new RMSUnityObject();
            // The two leaf textures are loaded one after the other; each yield waits for its
            // avatar load to finish before the texture is read.
            yield return CoroutineMgr.StartCoroutineEx(CombineManager.GetAvatar(_Object, "Leaf_0b")).coroutine;
            m_Tex_Leaf_B                    =(Texture)_Object.data;

            RMSUnityObject _Object2 = new RMSUnityObject();
            yield return CoroutineMgr.StartCoroutineEx(CombineManager.GetAvatar(_Object, "Leaf_0a")).coroutine;
            m_Tex_Leaf_A                    =(Texture)_Object.data;


            // Leaves at or past the current stage get texture A and earlier ones get B; with stage
            // 2, leaves 0 and 1 get B and leaves 2 onward get A.
            for (int i=0; i < m_ShaderLeaf.Count; i++)
            {
                if(i>=m_MoneyStage)         //還沒去過
                {
                    m_ShaderLeaf[i].material.SetTexture("_MainTex",m_Tex_Leaf_A);
                }
                else                        //已經過了
                {
                    m_ShaderLeaf[i].material.SetTexture("_MainTex",m_Tex_Leaf_B);
                }

            }
        }
        public void GetLeaf()
        {
            CoroutineMgr.StartCoroutineEx(GetTexture());
        }

        /// <summary>
        /// 搖晃後要送出的訊息
        /// </summary>
        public void SetActive_Msg()
        {
            // Shows the outcome stored by EndShake. A successful shake goes straight to the amount
            // label. Otherwise the swing and coin effect play for one second first, through
            // ShakeEnd.
            if(m_IsShake)
            {
                m_Lab_GetMuchMoney.SetActive(true);             //有抖到確 成功的話請直接跳錢錢增加
                Invoke("GetMoneyMsg",2);
            }
            else
            {
                m_Ani_MoneyTree.Play("Swing");
                m_Par_GetMoney.gameObject.SetActive(true);
                m_Par_GetMoney .Play();
                
                Invoke("ShakeEnd",1);
            }
        }
                
        public void ShakeEnd()
        {
            m_Ani_MoneyTree.Play("Idle");
            m_Par_GetMoney.gameObject.SetActive(false);
            m_Par_GetMoney  .Stop();
            // Clears any pending Invokes on this component before queueing GetMoneyMsg.
            CancelInvoke();

            m_Lab_GetMuchMoney.SetActive(true);             //有抖到確 成功的話請直接跳錢錢增加
            Invoke("GetMoneyMsg",2);
        }
        
        public void GetMoneyMsg()
        {
             m_Lab_GetMuchMoney.SetActive(false);
             // Last step of a round: re-enabling the collider and clearing m_IsStrat lets
             // ReadyShake start a new round.
             CancelInvoke();
             m_Btn_Buy.GetComponent<BoxCollider>().enabled=true;
             m_IsStrat=false;
        }
        
        public void ReadyShake()
        {
            // The checks run in order: a round in progress, a countdown in progress, a deposit
            // below the current stage's Cost, then cash below that Cost. Each failing check
            // returns without changing state.
            uint Value = Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag, m_PayMoneyTagID);
            
            if(m_IsStrat)            //搖了還來 
            {
                return; 
            }

            if(m_IsReady)           //正在預備 不能重複觸發
            {
                return;
            }

            if(Value<m_MoneyRollList[m_MoneyStage].Cost)           //儲值的金額不足
            {
                UIs.AddCenterMessage(Text.Get(611208), false);
                D.Log("需儲值滿"+m_MoneyRollList[m_MoneyStage].Cost +"才可搖 現在儲值金額 = "+Value);
                return;
            }

            if (Singleton<Role>.Inst.roleData.cash < m_MoneyRollList[m_MoneyStage].Cost)          //金葉不足
            {
                UIs.AddCenterMessage("金葉不足", false);
                return;
            }

            if (!m_IsReady&&!m_IsStrat)
            {
                // The collider is disabled until GetMoneyMsg, so further presses are ignored for
                // the whole round.
                m_Btn_Buy.GetComponent<BoxCollider>().enabled = false;
                m_IsReady=true;
                m_Pan_Limit.SetActive(true);
                // The first tick comes after one second.
                InvokeRepeating("Waiting_Ready",1f,1f);
            }
        }
                                                                      
        /// <summary>
        /// 購買/鑑賞 Button  購買之前需等待3秒
        /// </summary>
        public void Waiting_Ready()
        {
            // From 3, the ticks show 3, 2 and 1; the fourth tick sees 0 and starts shaking, about
            // four seconds after ReadyShake.
            if(m_IsReady&&m_WaitingTime!=0)       //                 計時倒數計時
            {
                D.Log("///倒數中 "+m_WaitingTime);
                m_Lab_WaitingTime.text=m_WaitingTime.ToString();
                m_Lab_WaitingTime.SetActive(true);
                m_WaitingTime--;
            }
            else if(m_IsReady&&m_WaitingTime<=0)  // 開始搖晃
            {
                D.Log("///開始搖晃 ");
                // Stops the countdown ticks before the polling repeat and the EndShake timer are
                // set up.
                CancelInvoke();
                m_Ani_MoneyTree.Play("Idle");
                m_Lab_Explain.SetActive(true);
                m_Lab_WaitingTime.SetActive(false);
                m_IsStrat=true;
                // Polls acceleration every half second, starting at once, until EndShake cancels
                // it after m_ShakeSec.
                InvokeRepeating("Rigidbody_OnShake",0f,0.5f);
                m_IsReady=false;
                Invoke("EndShake",m_ShakeSec);       //搖到時間結束
            }
            
        }
        
        public void EndShake()
        {
            D.Log("///結束搖晃");
            CancelInvoke();
            m_Par_GetMoney.gameObject.SetActive(false);
            m_Par_GetMoney.Stop();
            m_Ani_MoneyTree.Play("Idle");
            m_Lab_Explain.SetActive(false);

            // Counts as shaken if the saved sample exceeds the range on x or y; because samples
            // are only saved when x reaches the range, a round without any such sample stays at
            // zero and fails.
            if(m_RigidBodyPos.x*1000>m_Shake_Range||m_RigidBodyPos.y*1000>m_Shake_Range)
            {
                m_IsShake=true;
            }
            else
            {
                m_IsShake=false;
            }

            Packet _Packet  =Packet.GetTemp();              //送封包
            // Sends the one-based stage number, so stage 0 is sent as 1.
            _Packet         .Add(m_MoneyStage+1);
            ClientSocket    .Send(22,21, _Packet,true,true);      
            
            // Resets the countdown and the sample, but leaves m_IsStrat set until the result chain
            // reaches GetMoneyMsg.
            ClearShakeInfo();
        }
        
        /// <summary>
        /// 搖完感測器記錄
        /// </summary>
        void ClearShakeInfo()
        {
            D.Log("清除記錄");
            m_WaitingTime = 3f;
            m_RigidBodyPos     =Vector3.zero;
        }
        
        /// <summary>
        /// 搖錢樹的儲值按鈕
        /// </summary>
        public void Open_Deposit()
        {
            // The stage is read from the flag keyed by m_MoneyTreeData.TagID and cast to byte, so
            // only its low eight bits are kept.
            uint Value =Function.GetFlag(Singleton<Role>.Inst.m_DicActionFlag,m_MoneyTreeData.TagID);        //取得目前階段
            m_MoneyStage=(byte)Value;
            
            // The stage is updated before this check, but the deposit window only opens when no
            // shake round is running.
            if(m_IsStrat) { return; }
            UIs.OpenUI<UIDeposit>();
        }
        
        void Rigidbody_OnShake()
        {
            D.Log("在搖了齁");
            if(m_IsStrat)
            {
                // Only x is tested here; a sample that passes replaces m_RigidBodyPos and replays
                // the swing and coin effects.
                m_CheckCount++;
                if (Input.acceleration.x*1000 >= m_Shake_Range )
                {
                    m_Par_GetMoney.gameObject.SetActive(true);
                    m_RigidBodyPos = Input.acceleration; 
                    m_Ani_MoneyTree.Play("Swing");
                    m_Par_GetMoney.Play();
                    D.Log("Rigidbody_OnShake = "+Input.acceleration.x);
                }
            }
            else{ CancelInvoke();}
        }
        public void GetReturn()
        {
        }

        void Update()
        {
            // Recomputes the remaining event time every frame and shows its days, hours and
            // minutes parts.
            TimeSpan _time = Singleton<Welfare_Surprise>.Inst.m_MoneyTreeEndTime-Singleton<Role>.Inst.serverDateTime;
           

            m_Lab_ActivityTime .text=string.Format(Text.Get(611117), _time.Days,_time.Hours,_time.Minutes);
        }
}
