/*
 * Runs the client's single network connection: it frames outgoing commands, decodes incoming bytes
 * into commands, dispatches them to registered handlers, and drives the connection status and the
 * waiting and disconnect dialogs. Received bytes are XOR-decoded, appended to a receive packet and
 * cut into commands held in a fixed ring buffer. Handle_Commands, registered on the async client's
 * CommandHandler event, drains that ring. Connection attempts walk serverList in order, and a
 * command sent while disconnected is kept so that ReSendPacket can replay it after reconnecting.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;

public partial class Command
{
    /// <summary>
    /// One decoded or pending command: its two kind bytes select the handler, and packet holds only
    /// the payload, without the header.
    /// </summary>
    public byte mainKind = 0;
    public byte subKind = 0;
    public Packet packet = new Packet();

    public Command()
    {
    }

    /// <summary>
    /// 將封包清除。
    /// </summary>
    public void Clear()
    {
        mainKind = 0;
        subKind = 0;
        packet.Clear();
    }
}

/// <summary>
/// Kept alive across scene loads by Awake; the static Send overloads reach it through
/// MonoSingleton&lt;ClientSocket&gt;.Inst.
/// </summary>
public class ClientSocket : MonoSingleton<ClientSocket>
{
    /// <summary>
    /// Outcome of one Decode_Packet call: Success means a whole command was consumed,
    /// ERR_HeaderCode means the buffered bytes do not start with a header, and ERR_Length means not
    /// enough bytes have arrived yet.
    /// </summary>
    private enum EDecodeResult
    {
        Success	= 0,
        ERR_HeaderCode = 1,
        ERR_Length = 2,
    }

    /// <summary>
    /// Size of the command ring. One slot always stays empty to tell full from empty, so at most
    /// 1023 commands can wait.
    /// </summary>
    private const int MAX_COMMANDS = 1024;

    /// <summary>
    /// Every byte sent or received is XORed with this value; applying it twice restores the
    /// original byte.
    /// </summary>
    private const byte COMMAND_XOR_BYTE = 168;

    /// <summary>
    /// 指令標頭長度
    /// </summary>
    private const byte COMMAND_HEADER_LENGTH = 6;
    /// <summary>
    /// 指令標頭BYTE1
    /// </summary>
    private const byte COMMAND_HEADER_BYTE1 = 123;
    /// <summary>
    /// 指令標頭BYTE2
    /// </summary>
    private const byte COMMAND_HEADER_BYTE2 = 125;
    /// <summary>
    /// 指令標頭USHORT
    /// </summary>
    private const ushort COMMAND_HEADER_USHORT = 32123;

    /// <summary>
    /// 指令緩衝區讀取起始指標
    /// </summary>
    private int commandReadIndex;
    /// <summary>
    /// 指令緩衝區寫入起始指標
    /// </summary>
    private int commandWriteIndex;

    /// <summary>
    /// 指令緩衝區
    /// </summary>
    private Command[] commands = new Command[MAX_COMMANDS];

    /// <summary>
    /// 指令處理函式管理器
    /// </summary>
    private ProtocolController commandHandler = new ProtocolController();

    /// <summary>
    /// Endpoints tried in order by Connect; serverIndex is the one currently in use.
    /// </summary>
    public List<ServerData> serverList = new List<ServerData>();
    private int serverIndex;

    /// <summary>
    /// Holds at most one command saved while disconnected; a newer send replaces it.
    /// </summary>
    private Command tmpPacket;

    AsyncClientSocket asyncClient = new AsyncClientSocket();
    /// <summary>
    /// Accumulates decoded received bytes across receive calls until they form whole commands.
    /// </summary>
    private Packet recPacket = new Packet();
    private Packet sendPacket = new Packet();
    /// <summary>
    /// This is the status as this class sees it, changed only through the status setter. asyncState
    /// reports the async client's own status; the two can differ, which is why Connect and
    /// ConnectAfterSocketReset check them separately.
    /// </summary>
    private ENetStatus currentStatus = ENetStatus.Disconnected;
    /// <summary>
    /// 目前連線狀態。
    /// </summary>
    public ENetStatus asyncState
    {
        get { return asyncClient.currentStatus; }
    }
    public ENetStatus status
    {
        get { return currentStatus; }
        set
        {
            // An equal value returns early, so the UI side effects below run only on a real
            // change. Connect sets Disconnected first for this reason.
            if (currentStatus == value)
                return;

            switch (value)
            {
                case ENetStatus.Connecting:
                    UIWaiting tmpStateUI = UIs.GetUI<UIWaiting>();

                    if (tmpStateUI && tmpStateUI.isVisible && tmpStateUI.kind != UIWaiting.EWaiting.Connect)
                        UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.Connect);

                    UIs.OpenUI<UIWaiting>(UIWaiting.EWaiting.Connect);
                    break;
                case ENetStatus.Connected:
                    UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.Connect);
                    UIs.OpenUI<UIWaiting>(UIWaiting.EWaiting.AllowLogin);
                    break;
                case ENetStatus.CanLogin:
                    UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.AllowLogin);
                    CoroutineMgr.StartCoroutineEx(Singleton<Role>.Inst.SendLogin());
                    break;
                case ENetStatus.Disconnected:
                    break;
            }

            currentStatus = value;
        }
    }

    /// <summary>
    /// Replays the command saved while disconnected. tmpPacket is cleared first so that Send can
    /// save the command again if the socket is still down. Scene-specific stage or city requests
    /// are then resent.
    /// </summary>
    public void ReSendPacket()
    {
        if (tmpPacket != null)
        {
            Command p = tmpPacket;
            tmpPacket = null;
            Send(p.mainKind, p.subKind, p.packet);
        }

        switch(Main.state)
        {
            case EScene.Game:
                // When ReSendLeaveStage returns true, nothing else is sent. Only otherwise does
                // waiting for link inside a city re-enter the city zone.
                if(BattleManager.ReSendLeaveStage())
                { }
                else if(BattleManager.Inst.m_PhaseState == EPhaseState.WaitForLink &&
                    Singleton<Stage>.Inst.m_IsTownSize == EStaticScene.City)
                {
                    Singleton<Role>.Inst.SendToEnterCity(Singleton<Stage>.Inst.zoneId);
                }
            break;
            case EScene.ToMultiplayer:
            case EScene.Multiplayer:
                if (Singleton<Stage>.Inst.m_IsTownSize == EStaticScene.City)
                {
                    Singleton<Role>.Inst.SendToEnterCity(Singleton<Stage>.Inst.zoneId);
                    BattleManager.Inst.ReSendLoadStageFinish();
                }
            break;
        }
    }

    public void ClearSaveCommand()
    {
        tmpPacket = null;
    }

    public class ReconnectInfo
    {
        public string Date;
        public string Reason;

        public ReconnectInfo(string iDate, string iReason)
        {
            Date = iDate;
            Reason = iReason;
        }
    }

    public List<ReconnectInfo> ReconnectRecord = new List<ReconnectInfo>();
    /// <summary>
    /// Path of the reconnect log in the save-data folder; RenaemAndMoveReconnectFile moves it aside
    /// on destroy.
    /// </summary>
    public string tmpRecordPath = RMSGlobal.GetSaveDataPath(string.Empty) + "ReconnectRecord.txt";
    public void SaveReconnectRecord(string iReason)
    {
        // The whole list is rewritten as indented JSON on every call, so the file holds every
        // record added since this object was created.
        ReconnectRecord.Add(new ReconnectInfo(DateTime.Now.ToString(), iReason));

        StreamWriter tSW = new StreamWriter(tmpRecordPath);

        try
        {
            string tmpJson = Newtonsoft.Json.JsonConvert.SerializeObject(ReconnectRecord, Newtonsoft.Json.Formatting.Indented);
            tSW.Write(tmpJson);
        }
        finally
        {
            if (tSW != null)
                tSW.Dispose();
        }
    }

    public void RenaemAndMoveReconnectFile()
    {
        if (File.Exists(tmpRecordPath))
        {
            string tmpRenamePath = RMSGlobal.GetSaveDataPath("ReconnectRecord/");
            if (!Directory.Exists(tmpRenamePath))
                Directory.CreateDirectory(tmpRenamePath);

            // The moved file is named by the current local time as fourteen digits, from year down
            // to second.
            string newFilePath = string.Format("{0}{1:yyyyMMddHHmmss}{2}", tmpRenamePath, DateTime.Now, ".txt");
            File.Move(tmpRecordPath, newFilePath);
        }
    }

    //---------------------------------------------------------------
    // Event Handler.
    //---------------------------------------------------------------
    private void OnSocketRecieve(object sender, byte[] data, int size)
    {
        if (data == null || data.Length <= 0 || size <= 0)
            return;

        // Decoding in place overwrites the caller's buffer; only the first size bytes are data.
        for (int i = 0; i < size; ++i)
            data[i] = (byte)(data[i] ^ COMMAND_XOR_BYTE);

        recPacket.Add(data, 0, size);

        while (recPacket.Length > 0)
        {
            // The ring is full when writing would make the write index meet the read index,
            // including the wrap case where read is 0 and write is the last slot. The remaining
            // bytes stay in recPacket.
            if (commandWriteIndex + 1 == commandReadIndex
                || (commandReadIndex == 0 && commandWriteIndex == commands.Length - 1))
                break;

            EDecodeResult result = Decode_Packet(ref commands[commandWriteIndex], ref recPacket);

            switch (result)
            {
                case EDecodeResult.Success:
                    // A slot is committed only on success. Decode_Packet cleared it first, so a
                    // failed decode leaves it empty.
                    commandWriteIndex++;
                    if (commandWriteIndex > commands.GetUpperBound(0))
                        commandWriteIndex = 0;
                    break;
                case EDecodeResult.ERR_HeaderCode:
                    // The stream is not scanned for the next header; all buffered bytes are
                    // dropped.
                    recPacket.Clear();
                    break;
                case EDecodeResult.ERR_Length:
                    // For an incomplete command, the method returns before compaction. The unread
                    // bytes stay in place, and the next receive appends the rest after them.
                    return;
            }
        }

        // 把剩下的資料移到封包起始處
        if (recPacket.ReadIndex > 0 && recPacket.Length > 0)
        {
            // Unread bytes left after the consumed commands are shifted to the start, so the
            // buffer does not keep data that has already been read.
            recPacket.MoveDataToHead();
        }
        else
        {
            recPacket.Clear();
        }
    }

    private void OnSocketConnect(object sender = null)
    {
        D.LogWarning("Socket Connected");

        status = ENetStatus.Connected;
    }

    private void OnSocketDisconnect(object sender)
    {
        D.LogWarning("Socket Disconnected");

        status = ENetStatus.Disconnected;
    }

    private void OnSocketError(object sender, SocketError errorCode)
    {
        D.LogWarning("Socket Error " + errorCode);
        // The status before this error decides the recovery. A failed connect tries the next
        // server, while a drop during a protocol wait restarts from the first server.
        ENetStatus preStatus = status;
        status = ENetStatus.Disconnected;

        recPacket.Clear();
        sendPacket.Clear();

        switch (preStatus)
        {
            case ENetStatus.Connecting:
                Connect(false);
                break;
            case ENetStatus.Connected:
            case ENetStatus.CanLogin:
                UIWaiting tmpStateUI = UIs.GetUI<UIWaiting>();
                if (tmpStateUI && tmpStateUI.isVisible && tmpStateUI.kind == UIWaiting.EWaiting.Protocol)
                    Connect(true);
                break;
        }
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        // Every ring slot is filled before the receive handler is registered, so Decode_Packet
        // never gets a null slot.
        for (int i = 0; i < commands.Length; ++i)
            commands[i] = new Command();

        status = ENetStatus.Disconnected;

        // 註冊事件
        asyncClient.OnConnected += new AsyncSocketNotify(OnSocketConnect);
        asyncClient.OnDisconnected += new AsyncSocketNotify(OnSocketDisconnect);
        asyncClient.OnReceived += new AsyncSocketReadHandler(OnSocketRecieve);
        asyncClient.OnError += new AsyncSocketErrorHandler(OnSocketError);
        asyncClient.CommandHandler += new AsyncSocketCommandHandler(Handle_Commands);
    }

    private void OnDestroy()
    {
        status = ENetStatus.Disconnected;
        asyncClient.Disconnect();

        RenaemAndMoveReconnectFile();
    }

    private void Update()
    {
        asyncClient.Update();
    }

    public IEnumerator ConnectAfterSocketReset(bool restart = true)
    {
        // Polls each frame until the async client reports Disconnected, so a new connect never
        // overlaps a socket that is still closing.
        while (asyncClient.currentStatus != ENetStatus.Disconnected) { yield return null; }

        Connect(restart);
    }

    public void Connect(bool restart = true)
    {
        // The call is ignored only when both statuses are Connecting; a stale Connecting on one
        // side alone still restarts the attempt.
        if (status == ENetStatus.Connecting && asyncClient.currentStatus == ENetStatus.Connecting)
        {
            D.Log("Wait Connecting...Return (ClientSocket.Connect)");
            return;
        }

        if (serverList.Count == 0)
        {
            UIs.AddCenterMessage("Server List Empty !!", false);
            UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.Connect);
            return;
        }

        // restart begins at the first server; otherwise the next server is tried. For example,
        // with three servers and serverIndex 2, no server is left, so the disconnect dialog opens
        // instead.
        if (restart)
        {
            serverIndex = 0;
        }
        else
        {
            if (serverIndex + 1 < serverList.Count)
            {
                ++serverIndex;
            }
            else
            {
                OpenDisconnectChckBox();

                return;
            }
        }

        // Going through Disconnected makes the following Connecting assignment a real change, so
        // the setter reopens the connect wait UI.
        status = ENetStatus.Disconnected;
        asyncClient.Disconnect();

        status = ENetStatus.Connecting;
        asyncClient.Connect(serverList[serverIndex].address, serverList[serverIndex].port);
    }

    public void OpenDisconnectChckBox(bool iIsWaitProtocol = false)
    {
        UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.ForceClose);

        string message = string.Empty, caption = string.Empty, cancel = string.Empty, confirm = string.Empty, title = string.Empty;
        UICheckBox.CheckCallback checkCB = null;

        // Every call appends a reconnect record before any dialog is built.
        SaveReconnectRecord(iIsWaitProtocol ? "Server No Responding" : "Disconnection");

        if (iIsWaitProtocol)
        {
            message = Text.Get(ETextForm.eChat_Disconnect_CT);
            caption = Text.Get(ETextForm.eUI_BtnLogout);
            cancel = Text.Get(ETextForm.eUI_MessageConfirm);
            confirm = Text.Get(ETextForm.eBtnReconnect);
            checkCB = ConnectCallback_LoginOrGame;
            UIs.OpenUI<UICheckBox>(message, caption, cancel, confirm, title, checkCB);
        }
        else
        {
            // Scenes without a case leave checkCB null, so no dialog is shown for them.
            switch (Main.state)
            {
                case EScene.ToLoadData:
                case EScene.LoadData:
                    message = "FTP連線異常";
                    caption = "FTP連接失敗，請確認網路狀況後，重新啟動遊戲！";
                    cancel = "確定";
                    checkCB = ConnectCallback_LoadData;
                    break;
                case EScene.Login:
                    message = Text.Get(ETextForm.eLogin_Error);
                    caption = Text.Get(ETextForm.eChat_Disconnect_CT_Msg);
                    cancel = Text.Get(ETextForm.eBtnConfirm);
                    confirm = Text.Get(ETextForm.eBtnReconnect);
                    checkCB = ConnectCallback_LoginOrGame;
                    break;
                case EScene.CreateRole:
                case EScene.Lobby:
                    message = Text.Get(ETextForm.eChat_Disconnect_CT);
                    caption = Text.Get(ETextForm.eChat_Disconnect_CT_Msg);
                    cancel = Text.Get(ETextForm.eBtnConfirm);
                    confirm = Text.Get(ETextForm.eBtnReconnect);
                    checkCB = ConnectCallback_LoginOrGame;
                    break;
                case EScene.Game:
                case EScene.Multiplayer:
                    message = Text.Get(ETextForm.eChat_Disconnect_CT);
                    caption = Text.Get((Main.state == EScene.Game) ? ETextForm.eChat_Disconnect_V2 : ETextForm.eUI_BtnLogout);
                    cancel = Text.Get(ETextForm.eUI_MessageConfirm);
                    confirm = Text.Get(ETextForm.eBtnReconnect);
                    checkCB = ConnectCallback_LoginOrGame;
                    break;
            }
            
            if(checkCB != null)
                UIs.OpenUI<UICheckBox>(message, caption, cancel, confirm, title, checkCB);
        }
    }

    private void ConnectCallback_LoadData(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        Application.Quit();
        UIs.CloseUI<UICheckBox>();
    }

    private void ConnectCallback_LoginOrGame(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        UIs.CloseUI<UICheckBox>();

        switch (result)
        {
            case UICheckBox.ECheckResult.True:
                // If the socket is still shutting down, reconnecting waits in a coroutine until it
                // reports Disconnected. Connect() restarts from the first server.
                if (asyncClient.currentStatus != ENetStatus.Disconnected)
                {
                    asyncClient.Disconnect();
                    CoroutineMgr.StartCoroutineEx(ConnectAfterSocketReset());
                }
                else
                    Connect();
                break;
            case UICheckBox.ECheckResult.False:
                // Cancel is forwarded to Main as a confirmed disconnect.
                Main.DisconnectCheckCallback(UICheckBox.ECheckResult.True, null, false);
                break;
            default:
                return;
        }
    }

    private void ConnectCallback_Protocol(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        // Only the False result is forwarded to Main; the box closes in every case.
        if (result == UICheckBox.ECheckResult.False)
        {
            Main.DisconnectCheckCallback(UICheckBox.ECheckResult.True, null, false);
        }
        UIs.CloseUI<UICheckBox>();
    }

    public string GetCurrentServerAddress()
    {
        // serverList must be non-empty, which it is not right after Reset. A null address comes
        // back as an empty string.
        return (string.IsNullOrEmpty(serverList[serverIndex].address) ? string.Empty : serverList[serverIndex].address);
    }

    public void Reset()
    {
        UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.Connect);

        status = ENetStatus.Disconnected;
        asyncClient.Disconnect();

        recPacket.Clear();
        sendPacket.Clear();

        serverIndex = 0;
        // With the list emptied, the next Connect reports an empty server list until new servers
        // are added.
        serverList.Clear();
    }

    #region handle command
    /// <summary>
    /// 解碼封包。
    /// </summary>
    /// <param name="command">指令</param>
    private EDecodeResult Decode_Packet(ref Command command, ref Packet recPacket)
    {
        // 重設指令
        command.Clear();

        // Fewer than six bytes cannot hold a header; ERR_Length leaves everything unread for a
        // retry.
        if (recPacket.Length < (int)COMMAND_HEADER_LENGTH)
        {
            return EDecodeResult.ERR_Length;
        }

        // Peeks without consuming. The sender writes bytes 123 then 125, which on a little-endian
        // machine read as 123 + 125 × 256 = 32123.
        ushort headerUS = BitConverter.ToUInt16(recPacket.GetData(), recPacket.ReadIndex);

        if (headerUS != COMMAND_HEADER_USHORT)
        {
            return EDecodeResult.ERR_HeaderCode;
        }

        // The length field counts the header too. For example, a field of 16 gives 10 payload
        // bytes, and 16 bytes must be buffered before decoding goes on.
        int totalLength = BitConverter.ToUInt16(recPacket.GetData(), recPacket.ReadIndex + 2) - COMMAND_HEADER_LENGTH;

        if (recPacket.Length < totalLength + COMMAND_HEADER_LENGTH)
        {
            return EDecodeResult.ERR_Length;
        }

        // Only now are bytes consumed, so both earlier failures leave ReadIndex unchanged.
        recPacket.Get<byte>(); // 檢查碼位元
        recPacket.Get<byte>(); // 檢查碼位元
        recPacket.Get<UInt16>(); // 取得總長度
        command.mainKind = recPacket.Get<byte>(); // 主類別
        command.subKind = recPacket.Get<byte>();  // 次類別
        command.packet.Add(recPacket, totalLength); // 用戶封包

        return EDecodeResult.Success;
    }

    /// <summary>
    /// 處理指令列隊中的指令。
    /// </summary>
    /// <param name="sender">發送者</param>
    private void Handle_Commands(object sender)
    {
        // Drains at most 100 commands per call, from the read index up to the write index; the
        // rest wait for the next call.
        for (int i = 0; commandReadIndex != commandWriteIndex && i < 100; ++i)
        {
            // Commands of kind [4,2] neither close the protocol wait nor clear the battle
            // manager's saved command, and they are not logged on success.
            if (commands[commandReadIndex].mainKind != 4 || commands[commandReadIndex].subKind != 2)
            {
                // A [1,10] reply closes the wait opened for [1,1]; every other reply closes the
                // wait keyed by its own kinds.
                if (commands[commandReadIndex].mainKind == 1 && commands[commandReadIndex].subKind == 10)
                    UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.Protocol, (byte)1, (byte)1);
                else
                    UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.Protocol, commands[commandReadIndex].mainKind, commands[commandReadIndex].subKind);

                BattleManager.ClearSaveCommand(commands[commandReadIndex]);
            }

            if (commandHandler != null
                && commandHandler[commands[commandReadIndex].mainKind, commands[commandReadIndex].subKind] != null)
            {
                // A throwing handler is logged and the loop goes on, so one bad command does not
                // stall the queue.
                try
                {
                    commandHandler[commands[commandReadIndex].mainKind, commands[commandReadIndex].subKind]
                        .Invoke(commands[commandReadIndex].packet);
                    if (commands[commandReadIndex].mainKind != 4 || commands[commandReadIndex].subKind != 2)
                    {
                        D.Log("Protocol[" + commands[commandReadIndex].mainKind + "][" + commands[commandReadIndex].subKind +
                              "] Success");
                    }
                }
                catch (Exception ex)
                {
                    D.LogError("Protocol[" + commands[commandReadIndex].mainKind + "][" + commands[commandReadIndex].subKind +
                          "] Error !! " + ex.Message + "\n" + ex.StackTrace);
                }
            }

            // Clearing and advancing after the handler makes the slot reusable. The index wraps at
            // the upper bound, as the write index does.
            commands[commandReadIndex].Clear();
            commandReadIndex++;
            if (commandReadIndex > commands.GetUpperBound(0))
                commandReadIndex = 0;
        }
    }
    #endregion

    public static void Send(byte mainKind, byte subKind, bool waitForResponse = true, bool bSave = true)
    {
        MonoSingleton<ClientSocket>.Inst.SendPacket(mainKind, subKind, null, waitForResponse, bSave);
    }

    public static void Send(byte mainKind, byte subKind, Packet packet, bool waitForResponse = true, bool bSave = true)
    {
        MonoSingleton<ClientSocket>.Inst.SendPacket(mainKind, subKind, packet, waitForResponse, bSave);
    }

    /// <summary>
    /// 傳送封包。
    /// </summary>
    /// <param name="mainKind">指令的主類別。</param>
    /// <param name="subKind">指令的次類別。</param>
    /// <param name="packet">封包內容。</param>
    private void SendPacket(byte mainKind, byte subKind, Packet packet, bool waitForResponse, bool bSave)
    {
        if (mainKind != 4 || subKind != 2)
            D.LogWarning("Client SendPacket [{0}][{1}]", mainKind, subKind);
        // The wait UI opens before the status check, so it is shown even when the command is saved
        // or dropped.
        if (waitForResponse)
            UIs.OpenUI<UIWaiting>(UIWaiting.EWaiting.Protocol, mainKind, subKind);

        switch (status)
        {
            case ENetStatus.Connected:
            case ENetStatus.CanLogin:
                {
                    int packetLength = packet != null ? packet.Length : 0;
                    sendPacket.Clear();

                    sendPacket.Add(COMMAND_HEADER_BYTE1);
                    sendPacket.Add(COMMAND_HEADER_BYTE2);
                    // The length field includes the header. For example, a 10-byte payload writes
                    // 16, matching what Decode_Packet expects.
                    sendPacket.Add((UInt16)(COMMAND_HEADER_LENGTH + packetLength));
                    sendPacket.Add(mainKind);
                    sendPacket.Add(subKind);
                    if (packetLength > 0)
                    {
                        sendPacket.Add(packet, packetLength);
                    }

                    // The whole frame, header included, is XORed before sending, matching the
                    // receive side.
                    sendPacket.XOR(COMMAND_XOR_BYTE, COMMAND_HEADER_LENGTH + packetLength);

                    asyncClient.Send(sendPacket.GetData(), sendPacket.ReadIndex, sendPacket.Length);
                }
                break;

            case ENetStatus.Disconnected:
                // Only the latest saved command survives, and Connect then restarts from the first
                // server. While Connecting, the default case drops the command.
                if (bSave)
                {
                    tmpPacket = new Command();
                    tmpPacket.Clear();
                    tmpPacket.mainKind = mainKind;
                    tmpPacket.subKind = subKind;
                    if (packet != null)
                    {
                        tmpPacket.packet.Add(packet, packet.Length);
                    }
                }
                Connect();
                break;

            default:
                break;
        }
    }
}
