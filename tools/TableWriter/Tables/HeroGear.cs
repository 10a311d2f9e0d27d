public static partial class Tables
{
    // The six pieces a hero joins with (GameServer.NewHero), one a place in EEquipType's order: the code
    // reads each owned hero's six places as items (Function.IsHaveAboveBuleEquip), and nothing in the
    // client puts equipment on or takes it off.
    static void HeroGear()
    {
        Rows("ItemData_C", @"
41201 941201 true Sword icon=41201 stackLimit=1 price=50 color=White effects.0.kind=1 effects.0.value=10 description=941207
41202 941202 true Accessory icon=41202 stackLimit=1 price=50 color=White effects.0.kind=2 effects.0.value=5 description=941207
41203 941203 true Necklace icon=41203 stackLimit=1 price=50 color=White effects.0.kind=2 effects.0.value=5 description=941207
41204 941204 true Accessory icon=41204 stackLimit=1 price=50 color=White effects.0.kind=2 effects.0.value=5 description=941207
41205 941205 true Clothes icon=41205 stackLimit=1 price=50 color=White effects.0.kind=2 effects.0.value=5 description=941207
41206 941206 true Ring icon=41206 stackLimit=1 price=50 color=White effects.0.kind=2 effects.0.value=5 description=941207
");
        Rows("TextData_C", @"
941201 ""木劍""
941202 ""布護手""
941203 ""麻繩墜""
941204 ""木手鐲""
941205 ""粗布衣""
941206 ""銅戒""
941207 ""俠客入門的裝備。""
");
    }
}
