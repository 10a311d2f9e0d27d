/*
 * Collects timing records under string keys during play and writes a text report. Record appends
 * to a list per key, and Save writes only the lines for the "PlayEffect" key, serialized as a JSON
 * string into ProtocolRecInfo.txt under Application.dataPath.
 */
using System.IO;
using System.Text;
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class ProtocolRecorder : MonoSingleton<ProtocolRecorder>
{
    /// <summary>
    /// Each key holds its records in the order Record received them.
    /// </summary>
    private Dictionary<string, List<sTimeRecord>> rec = new Dictionary<string, List<sTimeRecord>>();

    private void Awake()
    {
        // Keeps the recorder and its data alive when scenes change.
        DontDestroyOnLoad(this.gameObject);
    }

    public void Record(string socket, double time, int value1 = 0, int value2 = 0, int value3 = 0)
    {
        sTimeRecord recstr = new sTimeRecord();
        recstr.recTime = time;
        recstr.value1 = value1;
        recstr.value2 = value2;
        recstr.value3 = value3;
        // A new key starts a new list; an existing key gets the record appended to its list.
        if (rec.ContainsKey(socket))
        {
            var listrec = rec[socket];
            listrec.Add(recstr);
            rec[socket] = listrec;
        }
        else
        {
            var listrec = new List<sTimeRecord>();
            listrec.Add(recstr);
            rec.Add(socket, listrec);
        }
    }

    public void Save()
    {
        var sb = new StringBuilder();
        var timeoutEverything = new sTimeRecord();
        foreach (var item in rec)
        {
            int count = 0;
            double totalTime = 0;
            timeoutEverything.recTime = 0;
            foreach (var lst in item.Value)
            {
                totalTime += lst.recTime;
                count++;
                if (lst.recTime >= timeoutEverything.recTime)
                    timeoutEverything = lst;
                // Only records under "PlayEffect" are written, one line each.
                if (item.Key == "PlayEffect")
                {
                    sb.Append(item.Key + " 時間: " + lst.recTime.ToString() + " 編號: " + lst.value1.ToString() + " 次數: " + lst.value2.ToString() + " 項次: " + lst.value3.ToString()).AppendLine();
                }
            }
        }
        using (StreamWriter writer = new StreamWriter(Application.dataPath + "/ProtocolRecInfo.txt"))
        {
            // The whole report is serialized as a single JSON string, so the file holds one quoted
            // string with its line breaks escaped.
            string json = JsonConvert.SerializeObject(sb.ToString(), Formatting.Indented);
            writer.Write(json);
        }
    }
}
