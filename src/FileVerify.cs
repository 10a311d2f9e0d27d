/*
 * Computes an MD5 hash of the game's managed assembly and reports it to the server. SendFileHash
 * sends the cached hash at once. Otherwise it runs LoadFileHash, which reads the assembly, caches
 * the hash in m_FileHash and then sends it. The packet carries the command id, the value from
 * GetOSIndex and the hash string.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public static class FileVerify {

    public static System.Collections.IEnumerator SendFileHash() {
        if (!string.IsNullOrEmpty(m_FileHash)) {
            SendFileHashToServer();
            yield break;
        }
        // Waits for the loading coroutine to finish; that coroutine does the sending.
        yield return CoroutineMgr.StartCoroutineEx(FileVerify.LoadFileHash(true)).coroutine;
    }

    private static void SendFileHashToServer() {
        Packet Pack = Packet.GetTemp();
        Pack.Add((UInt32)EClientCommand.C2GS_PlayerExData);
        Pack.Add(FileVerify.GetOSIndex());
        Pack.Add(m_FileHash);
        ClientSocket.Send((byte)TCPCmdGroup.CmdGroupPlayerEx, (byte)PlayerExProtocol.EPEP_ClinetVersionMD5, Pack, false, true);
    }

    private static byte GetOSIndex() {
        return 2;
    }

    /// <summary> load assembly file </summary>
    public static System.Collections.IEnumerator LoadFileHash(bool bSendMsg = false) {
        // A jar:file URL with "!/" addresses an entry inside the application's package archive
        // rather than a loose file.
        string _FilePath = "jar:file://" + Application.dataPath + "!/assets/bin/Data/Managed/Assembly-CSharp.dll";

        WWW data = new WWW(_FilePath);
        yield return data;

        if (data.error == null) {
            m_FileHash = FileVerify.getFileHash(data);
        } else {
            D.LogError(data.error);
        }
        // The send still happens after a load error and carries the unchanged earlier value of
        // m_FileHash.
        if (bSendMsg) {
            SendFileHashToServer();
        }
        yield return true;
    }

    private static string getFileHash(string filePath) {
        FileStream file = new FileStream(filePath, FileMode.Open, FileAccess.Read);
        int byteCount = (int)file.Length;
        byte[] fileContent = new byte[byteCount];

        file.Read(fileContent, 0, byteCount);
        file.Close();

        //register md5 structure and create instance
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] md5Result = md5.ComputeHash(fileContent);

        StringBuilder builder = new StringBuilder();
        // Each byte becomes two lowercase hex digits, so the 16-byte MD5 yields a 32-character
        // string.
        foreach (var md5Byte in md5Result) {
            builder.Append(md5Byte.ToString("x2"));
        }
        string hashResult = builder.ToString();
        return hashResult;
    }

    //load with www class
    private static string getFileHash(WWW www) {
        byte[] fileContent = www.bytes;
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] md5Result = md5.ComputeHash(fileContent);

        StringBuilder builder = new StringBuilder();
        foreach (var md5Byte in md5Result) {
            builder.Append(md5Byte.ToString("x2"));
        }
        string hashResult = builder.ToString();
        return hashResult;
    }

    private static string m_FileHash = string.Empty;
}
