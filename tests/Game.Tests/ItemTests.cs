using System.Collections.Generic;
using Xunit;

// The bag follows the server's item packets; an equipment upgrade checks its materials, crafting
// what is short from its own recipe, and prices the crafting on top.
public class ItemTests
{
	static Packet AddItem(byte slot, ushort itemId, ushort count)
	{
		Packet packet = new Packet();
		packet.Add((byte)0);
		packet.Add(slot);
		packet.Add(new ItemSaveData(itemId, count));
		return packet;
	}

	static Packet SetCount(byte slot, ushort count)
	{
		Packet packet = new Packet();
		packet.Add((byte)1);
		packet.Add((byte)0);
		packet.Add(slot);
		packet.Add(count);
		return packet;
	}

	static MergeData Recipe(uint money, params MaterialData[] materials)
	{
		MergeData merge = new MergeData { compositeMoney = money, materialData = new MaterialData[4] };
		materials.CopyTo(merge.materialData, 1);
		return merge;
	}

	[Fact]
	public void UpgradeCraftsWhatIsShortAndCountsShards()
	{
		Data data = Singleton<Data>.Inst;
		data.itemData = new Dictionary<ushort, ItemData>();
		foreach (ushort id in new ushort[] { 100, 200, 300, 400 })
			data.itemData[id] = new ItemData { Id = id, stackLimit = 999, equipMergeID = (ushort)(id == 100 ? 10 : id == 300 ? 20 : 0) };
		data.mergeData = new Dictionary<ushort, MergeData>
		{
			{ 10, Recipe(1000, new MaterialData { materialID = 200, num = 2 }, new MaterialData { materialID = 300, num = 3 }) },
			{ 20, Recipe(50, new MaterialData { materialID = 400, num = 2 }) },
		};
		data.indianaMergeData = new[] { new IndianaMergeData { ID = 5, materialData = new MaterialData[6] } };
		data.indianaMergeData[0].materialData[0].materialID = 400;

		Bag bag = Singleton<Bag>.Inst;
		bag.Reset();
		Packet shards = new Packet();
		shards.Add((byte)1);
		shards.Add((ushort)5);
		shards.Add((byte)0);
		shards.Add(new byte[] { 4, 0, 0, 0, 0, 0 }, 0, 6);
		bag.Init_IndianaShardData(shards);
		bag.Protocol_AddBagItem(AddItem(1, 200, 2));
		bag.Protocol_AddBagItem(AddItem(2, 300, 1));
		bag.Protocol_AddBagItem(AddItem(3, 400, 4));

		// Two of 300 are short: they are crafted from four of 400 for 2 * 50, then 1000 for the upgrade.
		Assert.True(data.itemData[100].IsItemHaveMaterial(1));
		Assert.Equal(1100u, data.itemData[100].ConculateMoney(1));

		bag.Protocol_ModifyBagItem(SetCount(3, 3));
		Assert.False(data.itemData[100].IsItemHaveMaterial(1));

		// An emptied slot leaves the bag; the shards held of the same item count then.
		bag.Protocol_ModifyBagItem(SetCount(3, 0));
		Assert.False(bag.IsBagHasItem(400));
		Assert.Equal(4, bag.GetItemCount(400));
		Assert.True(data.itemData[100].IsItemHaveMaterial(1));

		// A material with no recipe of its own can't make up a shortfall.
		bag.Protocol_ModifyBagItem(SetCount(1, 1));
		Assert.False(data.itemData[100].IsItemHaveMaterial(1));
	}
}
