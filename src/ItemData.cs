/// <summary>
/// Item row (ItemData_C), as StructReader.ReadItemData fills it.
/// </summary>
public class ItemData
{
	public ushort Id;
	public uint name;
	public bool available;
	/// <summary>
	/// The item's kind, as EItem, which is also named ItemKind.
	/// </summary>
	public EItem kind;
	public ushort icon;
	public byte modelType;
	public ushort stackLimit;
	public ushort outValueStrengthenID;
	public ushort SpecialWeaponsID;
	public ushort inValueStrengthenID;
	public ushort NullID;
	public uint price;
	public uint tradeSearchType;
	public EItemColor color;
	public byte rareWord;
	/// <summary>
	/// Effect slots, each holding a kind, a value and a refining id (ItemEffectData).
	/// </summary>
	public ItemEffectData[] effects;
	public ushort enchantKind;
	public ushort enchantValueID;
	/// <summary>
	/// Three equipment fields held as ushort, the same type as Id.
	/// </summary>
	public ushort equipUpgradeItem;
	public ushort equipNextLevelItem;
	public ushort equipMergeID;
	public byte limitFlag;
	public bool shine;
	public uint description;
	public ushort[] tip;
}
