/*
 * Describes one game server entry: its endpoint, its display name and a state byte whose bits are
 * read as the recommend, hot and new flags through Function.GetFlag.
 */
using UnityEngine;

public class ServerData
{
    public ushort Id;
    public string address;
    public int port;
    public string name;
    public byte state;

    public ServerData()
    {
        Id = 0;
        address = string.Empty;
        port = 0;
        name = string.Empty;
        state = 0;
    }

    public bool isRecommend { get { return Function.GetFlag(state, (byte)GameServerFlag.Recommend); } }
    public bool isHot { get { return Function.GetFlag(state, (byte)GameServerFlag.Hot); } }
    public bool isNew { get { return Function.GetFlag(state, (byte)GameServerFlag.New); } }
}
