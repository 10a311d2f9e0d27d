using System.Linq;

// Rows of the wash (UISophisticated): each washable effect's purify row (its 148 values, each weighted
// into the pool that a wash draws from; the first is the basis, the 51st the top; the five stars at every 20th of
// the top), the wash's prices (formulas 270 silver, 271 wash stones, 281 gold, of the piece's colour), its two
// interface sales (EUISell.SOPHISTICATED_FREE 40, SOPHISTICATED 41; the client sends the price), the wash stone; the names of attribute kinds 1 and 2 (5000 + kind), as FightFormula adds them: 1 to all five base
// attributes, 2 to strength.
public static partial class Tables
{
    static void WashRows()
    {
        Rows("purify_C", Purify(1, 1, 2) + "\n" + Purify(2, 2, 10));
        Rows("FormulaData_C", @"
            270 2 0 30
            271 1 1
            281 2 0 10
        ");
        Rows("UISellData_C", @"
            40 true Money 0
            41 true Cash 0
        ");
        Rows("ItemData_C", @"
            33015 941013 true Stone 7 stackLimit=999 price=10 description=941113
        ");
        Rows("TextData_C", @"
            941013 ""洗練石""
            700097 ""沒有藍色以上的裝備可以洗練""
            700098 ""此裝備需藍色以上才能洗練""
            700123 ""洗練石不足""
            700183 ""洗練石不足，是否前往商城購買？""
            941113 ""洗練裝備所用。""
            700108 ""可洗練""
            700110 ""洗練""
            700177 ""已達上限""
            5001 ""全屬性""
            5000 ""無""
            5002 ""力量""
        ");
    }

    /// <summary> A purify row: id, attribute kind, basis 0, top 51, stars at values 11..51; value j (0-50) is j x step,
    /// weighted 3 up to 20, 2 up to 40, then 1; the rest of the 148 unused. </summary>
    static string Purify(int id, int kind, int step)
    {
        return id + " " + kind + " 0 51 11 21 31 41 51 " + string.Join(" ", Enumerable.Range(0, 148)
            .Select(j => j > 50 ? "0 0" : j * step + " " + (j <= 20 ? 3 : j <= 40 ? 2 : 1)));
    }
}
