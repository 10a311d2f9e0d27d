/*
 * Shows the current call stack in a label, with an optional message placed above it.
 */
using UnityEngine;
using System.Collections;
using System.Diagnostics;
using System.Reflection;

public class UICallStackLog : UIController {
    public UILabel m_LogLabel;

    public void ShowLogDetial(string iLog = "")
    {
        this.SetActive(true);
        m_LogLabel.text = string.Empty;
        
        if (iLog != string.Empty)
        {
            m_LogLabel.text = string.Format("{0}\n\n===================================\n\n", iLog);
        }

        // 堆疊訊息類別
        m_LogLabel.text += "Call Stack：" + "\n";
        // Frame 0 is this method itself.
        StackTrace traceObject = new StackTrace(); // 堆疊追蹤
        StackFrame[] framesObject = traceObject.GetFrames(); // 由追蹤中取得訊息欄位
        // Frames are numbered downward from the total count, so this method gets the highest
        // number and the outermost caller gets 1.
        int tFrameSize = framesObject.Length; //取得訊息個數

        // 解析欄位中存放的方法名稱
        foreach (StackFrame frameObject in framesObject) {
            // 將方法名稱顯示在操作介面上
            m_LogLabel.text += string.Format("【{0}】{1}\n",
                                              tFrameSize--,
                                              frameObject.GetMethod().Name.ToString());
        }

        // Resizes the collider to the label's new size so the whole text area stays hit-testable.
        m_LogLabel.GetComponent<BoxCollider>().size = new Vector3(m_LogLabel.width, m_LogLabel.height, 0.0F);
    }
}
