/// <summary>
/// Holds what is shown for another player: base stats, ten item slots with their levels, six gem
/// slots, four special items and three five-slot npc arrays. The constructor fixes these lengths,
/// so code that fills them must stay within 10, 6, 4 and 5 entries.
/// </summary>
public class CheckOtherPlayer
{
    public byte index;
    public byte job;
    public byte sex;
    public ushort playerLv;
    public uint power;
    public string playerName;

    public ushort[] itemLv;
    public byte[] gemLv;

    public ItemSaveData[] itemData;
    public GemSaveData[] gem;

    public ItemSaveData[] itemData_Special;

    public byte npcNum;
    public byte[] npcIndex;
    public ushort[] npcId;
    public ushort[] npcLv;

    public ushort npcId_ForNpc;

    public byte enhanceLevel;

    public CheckOtherPlayer()
    {
        this.index = 0;
        this.job = 0;
        this.playerLv = 0;
        this.power = 0;
        this.playerName = string.Empty;

        this.itemLv = new ushort[10];
        this.gemLv = new byte[6];

        this.itemData = new ItemSaveData[10];
        this.gem = new GemSaveData[6];

        this.itemData_Special = new ItemSaveData[4];

        this.npcNum = 0;
        this.npcIndex = new byte[5];
        this.npcId = new ushort[5];
        this.npcLv = new ushort[5];

        this.npcId_ForNpc = 0;

        this.enhanceLevel = 0;
    }
}
