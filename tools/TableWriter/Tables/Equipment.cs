/*
 * Writes the equipment's rows as text blocks into five tables: ItemData_C gets the six starting
 * pieces and the forged sword, MergeData_C the forge recipe, Heroequ_C the starting gear of heroes
 * 1-3, intensify_C the strengthening values and TextData_C the names and messages. The tables are
 * tied together by numbers. A piece's name and description are TextData_C ids, and every
 * StrengthenID a piece uses is 1 or 2, the intensify_C rows that carry values. System.Linq builds
 * the 101-value intensify rows.
 */
using System.Linq;

// Rows of the equipment's growth: the six pieces that the first heroes wear from the start
// (Heroequ_C, whose first six items at a hero's lowest rank are the pieces a new hero gets from the game
// server stand-in), the attack and health that a piece's strengthening level adds (intensify_C, level 0-100).
public static partial class Tables
{
    static void EquipmentRows()
    {
        // Id, name, available, kind and icon come by position and the rest by name, so a row
        // leaves out what it doesn't set. Each piece's description follows its effects.0.kind:
        // kind 1 takes 941211 (attack) and kind 2 takes 941212 (health), so changing an effect
        // kind means changing its description too.
        Rows("ItemData_C", @"
            # Id name available kind icon ...: weapon, clothes, boots (kind 21), necklace, ring, accessory
            41201 941201 true Sword 41201 stackLimit=1 outValueStrengthenID=1 inValueStrengthenID=2 price=300 color=Purple effects.0.kind=1 effects.0.value=30 effects.0.refinedID=1 enchantValueID=1 equipNextLevelItem=41207 description=941211
            41202 941202 true Clothes 41202 stackLimit=1 outValueStrengthenID=2 inValueStrengthenID=2 price=200 color=Blue effects.0.kind=2 effects.0.value=60 effects.0.refinedID=2 enchantValueID=1 description=941212
            41203 941203 true 21 41203 stackLimit=1 outValueStrengthenID=2 inValueStrengthenID=2 price=100 color=Green effects.0.kind=2 effects.0.value=30 description=941212
            41204 941204 true Necklace 41204 stackLimit=1 outValueStrengthenID=1 inValueStrengthenID=2 price=100 color=Green effects.0.kind=1 effects.0.value=10 description=941211
            41205 941205 true Ring 41205 stackLimit=1 outValueStrengthenID=1 inValueStrengthenID=2 price=100 color=White effects.0.kind=1 effects.0.value=10 description=941211
            # the weapon forged a level up (6-64): the Purple sword and three sword shards, 300 silver
            41207 941207 true Sword 41207 stackLimit=1 outValueStrengthenID=1 inValueStrengthenID=2 price=600 color=Gold effects.0.kind=1 effects.0.value=60 enchantValueID=1 equipMergeID=41207 description=941211
            41206 941206 true Accessory 41206 stackLimit=1 outValueStrengthenID=2 inValueStrengthenID=2 price=100 color=White effects.0.kind=2 effects.0.value=20 description=941212
        ");
        // The recipe's Id 41207 is the forged sword's equipMergeID and also the 41201 sword's
        // equipNextLevelItem, so these three numbers change together.
        Rows("MergeData_C", @"
            41207 41207 941207 0 materialData.0.materialID=41201 materialData.0.num=1 materialData.1.materialID=41006 materialData.1.num=3 compositeMoney=300
        ");
        // One list is spliced into all three Heroequ_C rows, so heroes 1-3 start in the same gear.
        // Its order fills the first six of useItemID's eighteen slots, and each id here has an
        // ItemData_C row above.
        string gear = "41201 41202 41203 41204 41205 41206";
        Rows("Heroequ_C", @"
            # ID heroID heroRare useItemID (the first six: the pieces worn at that rank)
            1 1 1 " + gear + @"
            2 2 1 " + gear + @"
            3 3 1 " + gear + @"
        ");
        // Each row holds an id, a valueType and 101 values for levels 0-100, where position l is l
        // x 10 in row 1 and l x 25 in row 2. A piece at level 10 reads 100 and 250 from them; at
        // level 100 it reads 1000 and 2500.
        Rows("intensify_C", @"
            # id valueType eachLvValue (levels 0-100); 0 for the pieces that nothing strengthens and the empty slot's row 0
            # (FightFormula adds both of a piece's rows to its attributes)
            0 0 " + string.Join(" ", Enumerable.Repeat(0, 101)) + @"
            1 1 " + string.Join(" ", Enumerable.Range(0, 101).Select(l => l * 10)) + @"
            2 2 " + string.Join(" ", Enumerable.Range(0, 101).Select(l => l * 25)) + @"
        ");
        // Ids 941201-941207 name the items above in Id order, 41201 by 941201 and so on.
        // 700112-700116 step the forge hint through green, blue, purple, gold and a higher gold.
        Rows("TextData_C", @"
            941201 ""青鋒劍""
            941202 ""布衣""
            941203 ""草鞋""
            941204 ""木墜""
            941205 ""銅戒""
            941206 ""腰帶""
            941207 ""精鋼青鋒劍""
            700064 ""{0}鑄造成功！""
            700072 ""奇門兵器""
            700074 ""重兵器""
            700073 ""飾品""
            700075 ""戒指""
            700076 ""衣服""
            700077 ""項鍊""
            700033 ""可鑄造""
            700095 ""暴擊！強化等級+{0}""
            700069 ""此裝備已是最高階，無法鑄造""
            700111 ""俠客等級不足，暫時無法鑄造""
            700112 ""可鑄造為綠色裝備""
            700113 ""可鑄造為藍色裝備""
            700114 ""可鑄造為紫色裝備""
            700115 ""可鑄造為金色裝備""
            700116 ""可鑄造為更高階的金色裝備""
            700117 ""已是最高階裝備""
            700107 ""尚未加入幫會，無法前往幫會商店""
            700038 ""兌換""
            700045 ""兌換消耗""
            700047 ""合成消耗""
            700126 ""鑲嵌寶石""
            700127 ""可鑲嵌""
            700128 ""此俠客沒有可鑲嵌寶石的裝備""
            700129 ""可鑲嵌寶石""
            700130 ""紫色以上裝備開啟""
            700131 ""金色以上裝備開啟""
            700154 ""請先選擇寶石""
            700156 ""請先選擇寶石插槽""
            700159 ""此插槽已鑲嵌相同的寶石""
            700181 ""無法以較低等級的寶石替換""
            700173 ""附魔已達最高等級""
            700135 ""合成""
            700136 ""寶石合成""
            700137 ""合成消耗""
            700145 ""寶石數量不足，無法合成""
            941211 ""增加攻擊。""
            941212 ""增加生命。""
            # the equipment page's title and its strengthening messages (MEquipment, Protocol_006_062)
            20434 ""裝備""
            700031 ""強化石不足""
            700034 ""可進階""
            700039 ""強化等級：""
            700040 ""強化後等級：""
            700042 ""暴擊""
            700056 ""強化等級不可超過俠客等級""
            700065 ""裝備已達俠客等級，無法再強化""
            700091 ""沒有可鑄造的裝備""
        ");
    }
}
