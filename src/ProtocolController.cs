/*
 * Routes incoming packets to handler methods by a two-part protocol code, and implements the
 * system-group handlers for the login result, server-time sync and an echo reply. The constructor
 * fills a flat 65,536-slot table once, and the public indexer turns a main and sub code into a
 * slot index for lookups. The login handler reads packet fields in sequence and writes the results
 * into the shared Role, Setting and UILogin state. It then drives the socket, a file-hash
 * coroutine and the login UI. Codes that were never registered leave their slot null.
 */
using System;
using UnityEngine;

public partial class ProtocolController
{
    /// <summary>
    /// One slot per possible code: the index is main shifted left by 8 plus sub, so main and sub
    /// values from 0 to 255 cover exactly 0 to 65535. Slots start null, and only the constructor's
    /// assignments fill them.
    /// </summary>
    private ProtocolHandler[] handler = new ProtocolHandler[65536];

    /// <summary>
    /// Registers every handler this class knows by its main and sub code. Assigning the same pair
    /// twice would silently keep the later method, since the indexer just overwrites the slot.
    /// </summary>
    public ProtocolController()
    {
        this[1, 0] = Protocol_001_000;
        this[1, 1] = Protocol_001_001;
        this[1, 2] = Protocol_001_002;
        this[1, 9] = Protocol_001_009;
        this[1, 10] = Protocol_001_010;
        this[1, 11] = Protocol_001_011;
        this[1, 12] = Protocol_001_012;
        this[1, 16] = Protocol_001_016;
        this[1, 18] = Protocol_001_018;
        this[1, 21] = Protocol_001_021;

        this[2, 1] = Protocol_002_001;
        this[2, 2] = Protocol_002_002;
        this[2, 3] = Protocol_002_003;
        this[2, 4] = Protocol_002_004;
        this[2, 6] = Protocol_002_006;
        this[2, 7] = Protocol_002_007;
        this[2, 8] = Protocol_002_008;
        this[2, 11] = Protocol_002_011;
        this[2, 12] = Protocol_002_012;
        this[2, 13] = Protocol_002_013;
        this[2, 20] = Protocol_002_020;
        this[2, 31] = Protocol_002_031;
        this[2, 32] = Protocol_002_032;
        this[2, 40] = Protocol_002_040;
        this[2, 41] = Protocol_002_041;
        this[2, 45] = Protocol_002_045;
        this[2, 46] = Protocol_002_046;
        this[2, 51] = Protocol_002_051;
        this[2, 99] = Protocol_002_099;
        this[2, 100] = Protocol_002_100;
        this[2, 101] = Protocol_002_101;

        this[3, 0] = Protocol_003_000;
        this[3, 10] = Protocol_003_010;

        this[4, 0] = Protocol_004_000;
        this[4, 1] = Protocol_004_001;
        this[4, 2] = Protocol_004_002;
        this[4, 3] = Protocol_004_003;
        this[4, 4] = Protocol_004_004;
        this[4, 5] = Protocol_004_005;
        this[4, 6] = Protocol_004_006;
        this[4, 7] = Protocol_004_007;
        this[4, 8] = Protocol_004_008;
        this[4, 9] = Protocol_004_009;
        this[4, 12] = Protocol_004_012;
        this[4, 13] = Protocol_004_013;
        this[4, 20] = Protocol_004_020;
        this[4, 101] = Protocol_004_101;
        this[4, 102] = Protocol_004_102;
        this[4, 104] = Protocol_004_104;

        this[5, 40] = Protocol_005_040;
        this[5, 41] = Protocol_005_041;
        this[5, 50] = Protocol_005_050;
        this[5, 51] = Protocol_005_051;
        this[5, 52] = Protocol_005_052;
        this[5, 57] = Protocol_005_057;
        this[5, 58] = Protocol_005_058;
        this[5, 59] = Protocol_005_059;
        this[5, 60] = Protocol_005_060;
        this[5, 61] = Protocol_005_061;
        this[5, 62] = Protocol_005_062;
        this[5, 65] = Protocol_005_065;
        this[5, 66] = Protocol_005_066;
        this[5, 67] = Protocol_005_067;
        this[5, 70] = Protocol_005_070;
        this[5, 72] = Protocol_005_072;
        this[5, 80] = Protocol_005_080;
        this[5, 81] = Protocol_005_081;
        this[5, 82] = Protocol_005_082;
        this[5, 84] = Protocol_005_084;
        this[5, 90] = Protocol_005_090;
        this[5, 92] = Protocol_005_092;
        this[5, 98] = Protocol_005_098;
        this[5, 99] = Protocol_005_099;
        this[5, 100] = Protocol_005_100;
        this[5, 101] = Protocol_005_101;
        this[5, 102] = Protocol_005_102;
        this[5, 103] = Protocol_005_103;
        this[5, 104] = Protocol_005_104;
        this[5, 105] = Protocol_005_105;
        this[5, 107] = Protocol_005_107;

        this[6, 2] = Protocol_006_002;
        this[6, 22] = Protocol_006_022;
        this[6, 23] = Protocol_006_023;
        this[6, 31] = Protocol_006_031;
        this[6, 49] = Protocol_006_049;
        this[6, 50] = Protocol_006_050;
        this[6, 51] = Protocol_006_051;
        this[6, 52] = Protocol_006_052;
        this[6, 53] = Protocol_006_053;
        this[6, 54] = Protocol_006_054;
        this[6, 55] = Protocol_006_055;
        this[6, 56] = Protocol_006_056;
        this[6, 57] = Protocol_006_057;
        this[6, 58] = Protocol_006_058;
        this[6, 59] = Protocol_006_059;
        this[6, 60] = Protocol_006_060;
        this[6, 61] = Protocol_006_061;
        this[6, 62] = Protocol_006_062;
        this[6, 63] = Protocol_006_063;
        this[6, 64] = Protocol_006_064;
        this[6, 65] = Protocol_006_065;
        this[6, 70] = Protocol_006_070;

        this[7, 1] = Protocol_007_001;
        this[7, 2] = Protocol_007_002;
        this[7, 3] = Protocol_007_003;
        this[7, 4] = Protocol_007_004;
        this[7, 5] = Protocol_007_005;
        this[7, 101] = Protocol_007_101;
        this[7, 102] = Protocol_007_102;
        this[7, 104] = Protocol_007_104;
        this[7, 105] = Protocol_007_105;
        this[7, 106] = Protocol_007_106;
        this[7, 108] = Protocol_007_108;

        this[8, 1] = Protocol_008_001;
        this[8, 2] = Protocol_008_002;
        this[8, 3] = Protocol_008_003;
        this[8, 4] = Protocol_008_004;
        this[8, 5] = Protocol_008_005;
        this[8, 6] = Protocol_008_006;
        this[8, 7] = Protocol_008_007;
        this[8, 8] = Protocol_008_008;
        this[8, 9] = Protocol_008_009;
        this[8, 10] = Protocol_008_010;
        this[8, 11] = Protocol_008_011;
        this[8, 12] = Protocol_008_012;
        this[8, 21] = Protocol_008_021;
        this[8, 22] = Protocol_008_022;
        this[8, 23] = Protocol_008_023;
        this[8, 31] = Protocol_008_031;

        this[9, 3] = Protocol_009_003;
        this[9, 10] = Protocol_009_010;
        this[9, 11] = Protocol_009_011;
        this[9, 12] = Protocol_009_012;
        this[9, 13] = Protocol_009_013;
        this[9, 14] = Protocol_009_014;
        this[9, 50] = Protocol_009_050;
        this[9, 51] = Protocol_009_051;
        this[9, 52] = Protocol_009_052;
        this[9, 53] = Protocol_009_053;
        this[9, 54] = Protocol_009_054;
        this[9, 55] = Protocol_009_055;
        this[9, 56] = Protocol_009_056;
        this[9, 57] = Protocol_009_057;
        this[9, 58] = Protocol_009_058;
        this[9, 59] = Protocol_009_059;
        this[9, 60] = Protocol_009_060;

        this[10, 1] = Protocol_010_001;
        this[10, 2] = Protocol_010_002;
        this[10, 3] = Protocol_010_003;
        this[10, 4] = Protocol_010_004;
        this[10, 5] = Protocol_010_005;
        this[10, 6] = Protocol_010_006;
        this[10, 9] = Protocol_010_009;
        this[10, 10] = Protocol_010_010;
        this[10, 12] = Protocol_010_012;
        this[10, 13] = Protocol_010_013;
        this[10, 14] = Protocol_010_014;
        this[10, 15] = Protocol_010_015;
        this[10, 16] = Protocol_010_016;
        this[10, 20] = Protocol_010_020;
        this[10, 22] = Protocol_010_022;
        this[10, 24] = Protocol_010_024;
        this[10, 30] = Protocol_010_030;
        this[10, 41] = Protocol_010_041;
        this[10, 45] = Protocol_010_045;
        this[10, 46] = Protocol_010_046;
        this[10, 47] = Protocol_010_047;
        this[10, 48] = Protocol_010_048;
        this[10, 51] = Protocol_010_051;
        this[10, 56] = Protocol_010_056;
        this[10, 58] = Protocol_010_058;
        this[10, 59] = Protocol_010_059;
        this[10, 61] = Protocol_010_061;
        this[10, 62] = Protocol_010_062;
        this[10, 63] = Protocol_010_063;

        this[11, 2] = Protocol_011_002;
        this[11, 3] = Protocol_011_003;
        this[11, 4] = Protocol_011_004;
        this[11, 7] = Protocol_011_007;
        this[11, 9] = Protocol_011_009;
        this[11, 51] = Protocol_011_051;
        this[11, 52] = Protocol_011_052;
        this[11, 53] = Protocol_011_053;

        this[12, 2] = Protocol_012_002;

        this[15, 2] = Protocol_015_002;
        this[15, 3] = Protocol_015_003;
        this[15, 4] = Protocol_015_004;
        this[15, 5] = Protocol_015_005;
        this[15, 6] = Protocol_015_006;
        this[15, 7] = Protocol_015_007;
        this[15, 8] = Protocol_015_008;
        this[15, 9] = Protocol_015_009;
        this[15, 10] = Protocol_015_010;
        this[15, 11] = Protocol_015_011;
        this[15, 12] = Protocol_015_012;
        this[15, 16] = Protocol_015_016;
        this[15, 17] = Protocol_015_017;
        this[15, 21] = Protocol_015_021;
        this[15, 22] = Protocol_015_022;
        this[15, 23] = Protocol_015_023;
        this[15, 31] = Protocol_015_031;
        this[15, 32] = Protocol_015_032;
        this[15, 33] = Protocol_015_033;
        this[15, 50] = Protocol_015_050;

        this[17, 2] = Protocol_017_002;
        this[17, 3] = Protocol_017_003;
        this[17, 4] = Protocol_017_004;

        this[18, 1] = Protocol_018_001;
        this[18, 2] = Protocol_018_002;

        this[19, 3] = Protocol_019_003;

        this[20, 3] = Protocol_020_003;
        this[20, 59] = Protocol_020_059;
        this[20, 60] = Protocol_020_060;
        this[20, 61] = Protocol_020_061;
        this[20, 62] = Protocol_020_062;
        this[20, 63] = Protocol_020_063;
        this[20, 64] = Protocol_020_064;
        this[20, 66] = Protocol_020_066;
        this[20, 67] = Protocol_020_067;
        this[20, 68] = Protocol_020_068;
        this[20, 69] = Protocol_020_069;
        this[20, 71] = Protocol_020_071;
        this[20, 72] = Protocol_020_072;
        this[20, 100] = Protocol_020_100;

        this[21, 0] = Protocol_021_000;
        this[21, 1] = Protocol_021_001;
        this[21, 2] = Protocol_021_002;
        this[21, 3] = Protocol_021_003;
        this[21, 4] = Protocol_021_004;
        this[21, 5] = Protocol_021_005;
        this[21, 6] = Protocol_021_006;
        this[21, 7] = Protocol_021_007;
        this[21, 8] = Protocol_021_008;
        this[21, 9] = Protocol_021_009;
        this[21, 10] = Protocol_021_010;
        this[21, 11] = Protocol_021_011;
        this[21, 13] = Protocol_021_013;
        this[21, 14] = Protocol_021_014;
        this[21, 21] = Protocol_021_021;
        this[21, 22] = Protocol_021_022;
        this[21, 30] = Protocol_021_030;
        this[21, 31] = Protocol_021_031;
        this[21, 32] = Protocol_021_032;
        this[21, 33] = Protocol_021_033;
        this[21, 34] = Protocol_021_034;
        this[21, 35] = Protocol_021_035;
        this[21, 41] = Protocol_021_041;
        this[21, 42] = Protocol_021_042;
        this[21, 51] = Protocol_021_051;
        this[21, 52] = Protocol_021_052;
        this[21, 53] = Protocol_021_053;
        this[21, 54] = Protocol_021_054;
        this[21, 55] = Protocol_021_055;
        this[21, 57] = Protocol_021_057;
        this[21, 58] = Protocol_021_058;
        this[21, 59] = Protocol_021_059;
        this[21, 62] = Protocol_021_062;
        this[21, 63] = Protocol_021_063;
        this[21, 64] = Protocol_021_064;
        this[21, 100] = Protocol_021_100;

        this[22, 15] = Protocol_022_015;
        this[22, 16] = Protocol_022_016;
        this[22, 17] = Protocol_022_017;
        this[22, 18] = Protocol_022_018;
        this[22, 19] = Protocol_022_019;
        this[22, 21] = Protocol_022_021;
        this[22, 23] = Protocol_022_023;
        this[22, 24] = Protocol_022_024;
        this[22, 25] = Protocol_022_025;
        this[22, 26] = Protocol_022_026;
        this[22, 31] = Protocol_022_031;
        this[22, 41] = Protocol_022_041;
        this[22, 42] = Protocol_022_042;
        this[22, 43] = Protocol_022_043;
        this[22, 44] = Protocol_022_044;
        this[22, 45] = Protocol_022_045;

        this[23, 10] = Protocol_023_010;
        this[23, 11] = Protocol_023_011;

        this[30, 1] = Protocol_030_001;
        this[30, 2] = Protocol_030_002;
        this[30, 3] = Protocol_030_003;
        this[30, 4] = Protocol_030_004;
        // Sub 255 is the largest sub that stays inside its own main group: (30 << 8) + 255 = 7935.
        // A sub of 256 would land on 7936, the slot used for main 31, sub 0.
        this[30, 255] = Protocol_030_255;

        this[31, 1] = Protocol_031_001;
        this[31, 2] = Protocol_031_002;
        this[31, 3] = Protocol_031_003;
        this[31, 4] = Protocol_031_004;
        this[31, 5] = Protocol_031_005;
        this[31, 6] = Protocol_031_006;

        this[32, 1] = Protocol_032_001;
        this[32, 2] = Protocol_032_002;

        this[33, 1] = Protocol_033_001;
        this[33, 3] = Protocol_033_003;
        this[33, 4] = Protocol_033_004;
        this[33, 5] = Protocol_033_005;

        this[40, 1] = Protocol_040_001;

        // Main 200 is the highest group registered: (200 << 8) + 107 = 51307, still well inside
        // the 65,536-slot table.
        this[200, 100] = Protocol_200_100;
        this[200, 101] = Protocol_200_101;
        this[200, 102] = Protocol_200_102;
        this[200, 104] = Protocol_200_104;
        this[200, 106] = Protocol_200_106;
        this[200, 107] = Protocol_200_107;
    }

    /// <summary>
    /// Lookups for an unregistered pair return null, so a caller must check before invoking.
    /// </summary>
    public ProtocolHandler this[int main, int sub]
    {
        // Example: main 5, sub 40 gives (5 << 8) + 40 = 1280 + 40 = 1320. The sum only stays
        // unique while sub is below 256.
        get { return handler[(main << 8) + sub]; }
        // The setter is private, so only this class can change which method handles a code.
        private set { handler[(main << 8) + sub] = value; }
    }

    /// <summary> 主類別 = 系統 |  協議 = 所有系統值 - 16bit (0)  </summary>
    public void Protocol_001_000(Packet packet)
    {
        // Marks the socket as ready for a login attempt; the packet's contents are not read.
        MonoSingleton<ClientSocket>.Inst.status = ENetStatus.CanLogin;
    }

    /// <summary> 主類別 = 系統 |  協議 = 所有系統值 - 全球伺服器 (1) - Login和Reconnect都先送1...因為需要回傳CheckFileHash </summary>
    public void Protocol_001_001(Packet packet)
    {
        // The fields are read in sequence, so every Get below must follow the order in which the
        // server writes them. The first byte selects the branch; any value other than 0 to 3 falls
        // through the switch and does nothing.
        byte result = packet.Get<byte>((byte)0);
        UILogin uiLogin = UIs.GetUI<UILogin>();
        D.Log("Protocol_001_001 result= " + result);
        switch (result)
        {
            case 0: // 失敗
                // A failure packet carries a second byte after the result. Codes 1 and 3 show a
                // centered message; any other code is only logged as a warning.
                byte errorCode = packet.Get<byte>((byte)0);
                switch (errorCode)
                {
                    case 1: // 帳號不存在，請重新輸入!!
                        UIs.AddCenterMessage(Text.Get(2004), false);
                        break;
                    case 3: // 帳號密碼錯誤!!
                        UIs.AddCenterMessage(Text.Get(2009), false);
                        break;
                    default:
                        D.LogWarning("Login Fail Error Code = " + errorCode);
                        break;
                }

                break;
            case 1: // 登入成功
                // The role is wiped only on a fresh login. After the first success, loginKind is
                // set to Reconnect just below, so later success packets on the same session keep
                // the existing role data.
                if (Role.Inst.loginKind != ELogin.Reconnect)
                {
                    Role.Inst.Reset();
                }

                Role.Inst.loginKind = ELogin.Reconnect;
                // These six values are read in this fixed order: role id, version, group, server
                // id and check code, then account and password. Moving any read would shift every
                // later field.
                Role.Inst.roleId = packet.Get<uint>(0);
                Role.Inst.loginServerVersion = packet.Get<ushort>((ushort)0);
                Role.Inst.loginServerGroup = packet.Get<ushort>((ushort)0);
                Role.Inst.loginServerId = packet.Get<ushort>((ushort)0);
                Role.Inst.loginCheckCode = packet.Get<uint>(0);

                // An empty string is what the code treats as "no credentials sent"; the stored
                // account is updated only when both values are non-empty.
                string account = packet.Get<string>(string.Empty);
                string password = packet.Get<string>(string.Empty);
                Role.Inst.appAuthenticateSwitch = packet.GetBytes(4, false);
                // The server time arrives as an OLE Automation date (a double). The offset is
                // server time minus local time. For example, if the server says 10:00:05 and the
                // local clock reads 10:00:00, the span is +5 seconds.
                Role.Inst.serverTimeSpan = DateTime.FromOADate(packet.Get<double>(0)) - DateTime.Now;
                // Read as the next double after the time used for the offset, so the two must stay
                // in this order.
                Role.Inst.serverStartTime = DateTime.FromOADate(packet.Get<double>(0));
                // Takes a snapshot of the server's current time using the offset just computed.
                // This value does not advance by itself.
                Role.Inst.serverDateTime = DateTime.Now.Add(Role.Inst.serverTimeSpan);

                if (!string.IsNullOrEmpty(account) && !string.IsNullOrEmpty(password))
                {
                    Role.Inst.loginAccount = account;
                    Role.Inst.loginPassword = password;
                    // Persists the credentials only when both are present, so a reply without them
                    // leaves the previously saved account untouched.
                    Setting.Inst.SaveAccount(account, password);
                }

                Singleton<PluginManager>.Inst.InitCashFlow();

                // Packets held back by an automatic disconnect are resent only after the role id
                // and check code above have been stored. The file-hash coroutine then starts on
                // the next line.
                MonoSingleton<ClientSocket>.Inst.ReSendPacket();      // 重送自動斷線的Packet!!
                CoroutineMgr.StartCoroutineEx(FileVerify.SendFileHash()); // 執行File效驗!!

                break;
            case 2: // 伺服器列表
                // The list is rebuilt from scratch on every server-list packet, so entries from an
                // earlier list never survive.
                UILogin.serverAccountData.Clear();
                // A single byte holds the count, so at most 255 entries are read. A count of 0
                // leaves the list empty but still refreshes the UI.
                byte listMax = packet.Get<byte>((byte)0); // 資料筆數
                for (int i = 0; i < listMax; i++)
                {
                    ServerAccountData sao = packet.Get<ServerAccountData>(new ServerAccountData());
                    D.Log("--------資料筆數:" + (i + 1) + "/" + listMax + " ID:" + sao.Id + "(增加資料:" + !UILogin.serverAccountData.ContainsKey((int)sao.Id) + ") 等級:" + sao.level + " 玩家名稱:" + sao.Name + "---------");
                    // If the same Id appears twice, the first entry is kept and later ones are
                    // read (to keep the packet position right) but dropped.
                    if (!UILogin.serverAccountData.ContainsKey((int)sao.Id)) // 該地區伺服器資訊無此ID資料...才加入
                    {
                        UILogin.serverAccountData.Add((int)sao.Id, sao);
                    }
                }

                // uiLogin is used here only when the login UI exists.
                if (uiLogin)
                {
                    // The server list is reopened whenever the login UI object exists, whether or
                    // not it is visible.
                    uiLogin.ReOpenSeverList();
                }
                // A visible login UI is refreshed in place. If it is hidden or does not exist, it
                // is opened instead.
                if (uiLogin && uiLogin.isVisible)
                {
                    uiLogin.UpdateUI(false);
                }
                else
                {
                    UIs.OpenUI<UILogin>(false);
                }

                break;
            // Result 3 is accepted but deliberately does nothing.
            case 3:
                break;
        }
    }

    /// <summary> 主類別 = 系統 |  協議 = 所有系統值 - 伺服器時間同步 (2)</summary>
    public void Protocol_001_002(Packet packet)
    {
        // Only refreshes the clock offset, using the same server-minus-local calculation as a
        // successful login. Role.Inst.serverDateTime is not recomputed here.
        Role.Inst.serverTimeSpan = DateTime.FromOADate(packet.Get<double>(0)) - DateTime.Now;
    }

    public void Protocol_001_009(Packet packet)
    {
        // Sends the received packet straight back under the same main and sub code (1, 9) without
        // reading or changing it.
        ClientSocket.Send(1, 9, packet, false, true);
    }
}
