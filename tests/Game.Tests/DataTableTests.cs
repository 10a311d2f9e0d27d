/*
 * Writes table rows field by field with BinaryWriter and checks that StructReader and DataReader
 * turn them back into ItemData and EnchantingData. The first test reads one item row field for
 * field. The second writes ten enchanting rows sharing one Id and checks that DataReader folds
 * them into one EnchantingData, whose Groups hold the levels in order.
 */
using System.IO;
using Xunit;

// The tables load through StructReader and DataReader into the data classes.
public class DataTableTests
{
	[Fact]
	public void ItemRowsReadIntoNewItemData()
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(ms);
		// The leading Int32 is the number of rows that follow; with 1 here, ReadItemDataArray
		// returns a single ItemData.
		bw.Write(1);
		// Each field must match the reader's order and width; a missing or wrongly sized field
		// shifts every later value.
		bw.Write((ushort)501);          // Id
		bw.Write(7000u);                // name
		bw.Write(true);                 // available
		bw.Write((byte)EItem.Hero);     // kind
		bw.Write((ushort)12);           // icon
		bw.Write((byte)1);              // modelType
		bw.Write((ushort)99);           // stackLimit
		bw.Write((ushort)1);            // outValueStrengthenID
		bw.Write((ushort)2);            // SpecialWeaponsID
		bw.Write((ushort)3);            // inValueStrengthenID
		bw.Write((ushort)5);            // NullID
		bw.Write(250u);                 // price
		bw.Write((byte)5);              // tradeSearchType
		bw.Write((byte)2);              // color
		bw.Write((byte)0);              // rareWord
		// Five effect triples of kind, value and refinedID; the fifth has kind 14 and value 24,
		// which are checked below.
		for (int i = 0; i < 5; i++)
		{
			bw.Write((ushort)(10 + i)); // effect kind
			bw.Write((ushort)(20 + i)); // effect value
			bw.Write((ushort)0);        // refinedID
		}
		bw.Write((ushort)6);            // enchantKind
		bw.Write((ushort)7);            // enchantValueID
		bw.Write((ushort)8);            // equipUpgradeItem
		bw.Write((ushort)9);            // equipNextLevelItem
		bw.Write((ushort)10);           // equipMergeID
		bw.Write((byte)3);              // limitFlag
		bw.Write(false);                // shine
		bw.Write(7001u);                // description
		// Ten tip values, 100 to 109, so tip[9] is 109.
		for (int i = 0; i < 10; i++)
		{
			bw.Write((ushort)(100 + i));
		}
		bw.Flush();

		ItemData[] rows = StructReader.ReadItemDataArray(ms.ToArray());

		Assert.Single(rows);
		ItemData item = rows[0];
		Assert.Equal(501, item.Id);
		Assert.Equal(EItem.Hero, item.kind);
		Assert.Equal(5, item.NullID);
		Assert.Equal(250u, item.price);
		// Adding 700000 makes this a uint comparison that checks tradeSearchType is 5.
		Assert.Equal(700005u, 700000 + item.tradeSearchType);
		Assert.Equal(14, item.effects[4].kind);
		Assert.Equal(24, item.effects[4].value);
		Assert.Equal(7001u, item.description);
		Assert.Equal(109, item.tip[9]);
	}

	[Fact]
	public void EnchantingTableGroupsTenLevelsUnderOneId()
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter bw = new BinaryWriter(ms);
		// Ten rows follow, all with Id 3 and levels 1 to 10.
		bw.Write(10);
		for (int lv = 1; lv <= 10; lv++)
		{
			bw.Write((byte)3);           // Id
			bw.Write((byte)lv);          // LV
			for (int i = 0; i < 4; i++)
			{
				bw.Write((ushort)(lv * 10 + i));
			}
			bw.Write((ushort)(lv * 100)); // Exp
		}
		bw.Flush();

		EnchantingData[] tables = DataReader.ReadEnchantingDataArray(ms.ToArray());

		Assert.Single(tables);
		Assert.Equal(3, tables[0].Id);
		Assert.Equal(10, tables[0].Groups.Length);
		Assert.Equal(10, tables[0].Groups[9].LV);
		// Groups[8] holds the row with LV 9, so its Effect[3] is 9 * 10 + 3 = 93.
		Assert.Equal(93, tables[0].Groups[8].Effect[3]);
		Assert.Equal(1000, tables[0].Groups[9].Exp);
	}
}
