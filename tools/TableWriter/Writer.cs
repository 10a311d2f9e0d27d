// The tables' writer: writes Assets/Resources/Data/<name>.bytes from the rows in Tables/*.cs and reads each
// file back through the game's own reader, field by field.
//
// Every static void method of Tables without parameters is a table function; they run in name order.
// - Table(name, reader, fields, rows): declares a table once: the game's reader, its fields in the order
//   and widths that reader reads them ("name:type ..."), and rows.
//   Types: u8 i8 bool u16 i16 u32 i32 u64 i64 f32 f64, str (UInt16 byte count + UTF-16),
//   N*type (N in a row, no count), #u32*type (a u32 count, then that many), {name:type ...} (a struct).
// - Rows(name, rows): more rows for a table declared elsewhere, so parts add rows in their own files.
// A row is one line of values: first the fields in order (a field left out is 0 or ""), and at any point
// field=value for a field by its path (effects.0.kind=3). Values: numbers, true/false, an enum member's
// name where the record's field is an enum, "quoted text". '#' starts a comment line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

public static partial class Tables
{
    /// <summary>
    /// Holds one parsed field type, built by ParseType and ParseFields and walked by Write. A node
    /// is a primitive (Prim), an array (Elem, of N elements or of a count read as CountPrim), or a
    /// struct (Fields); the table's top schema is a struct node.
    /// </summary>
    class Node
    {
        public string Prim;
        public int N;
        /// <summary>
        /// Set only for the "#u32*type" form: the count is written as this primitive before the
        /// elements. When it is null, exactly N elements follow and no count is written.
        /// </summary>
        public string CountPrim;
        public Node Elem;
        public List<KeyValuePair<string, Node>> Fields;
    }

    /// <summary>
    /// Describes a declared table in one of two ways. It is either a field schema with the game's
    /// reader used to check the bytes, or, from Raw, a Bytes function that makes the whole file.
    /// Rows is filled by Declare from moreRows.
    /// </summary>
    class Def
    {
        public string Name;
        public Func<byte[], Array> Reader;
        public Node Schema;
        public Type Record;
        /// <summary>
        /// When true, Build writes the row count as an Int32 ahead of the records.
        /// </summary>
        public bool Header = true;
        public Func<byte[]> Bytes;
        public List<string> Rows = new List<string>();
    }

    /// <summary>
    /// The ordinal key order makes Main write and report tables in name order. Add throws if a
    /// table is declared twice.
    /// </summary>
    static readonly SortedDictionary<string, Def> defs = new SortedDictionary<string, Def>(StringComparer.Ordinal);
    /// <summary>
    /// Rows for a name are gathered here whichever table function runs first, so a file may add
    /// rows before the Table call that declares them.
    /// </summary>
    static readonly Dictionary<string, List<string>> moreRows = new Dictionary<string, List<string>>();
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    public static int Main(string[] args)
    {
        // Walks up from the current directory until a folder holds src/Game.csproj;
        // Assets/Resources/Data is placed under that folder.
        string root = Directory.GetCurrentDirectory();
        while (!File.Exists(Path.Combine(root, "src", "Game.csproj"))) root = Path.GetDirectoryName(root);
        string dir = Path.Combine(root, "Assets", "Resources", "Data");
        Directory.CreateDirectory(dir);
        Declare();
        // A table whose Build throws is reported and skipped while the rest are still written. The
        // exit code is 1 if any failed.
        int errors = 0;
        foreach (Def d in defs.Values)
        {
            try
            {
                byte[] bytes = Build(d);
                File.WriteAllBytes(Path.Combine(dir, d.Name + ".bytes"), bytes);
                // Raw files show only their size, having no rows.
                Console.WriteLine(d.Name + ": " + (d.Bytes == null ? d.Rows.Count + " rows, " : "") + bytes.Length + " bytes");
            }
            catch (Exception e)
            {
                errors++;
                Console.Error.WriteLine(d.Name + ": " + (e.InnerException ?? e).Message);
            }
        }
        return errors == 0 ? 0 : 1;
    }

    /// <summary>Runs every table function once, so that the tables are declared with all their rows.</summary>
    public static void Declare()
    {
        // Guards a second call; re-running the table functions would make Table's defs.Add throw.
        if (defs.Count != 0) return;
        // Picks every static, parameterless void method declared on Tables except Declare. Main
        // returns int and Purify returns string, so neither runs, and Table, Rows and Raw take
        // parameters.
        foreach (MethodInfo m in typeof(Tables).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
            .Where(m => m.ReturnType == typeof(void) && m.GetParameters().Length == 0 && !m.IsGenericMethod && m.Name != "Declare")
            .OrderBy(m => m.Name, StringComparer.Ordinal))
        {
            m.Invoke(null, null);
        }
        // The merge runs after every function, so rows from any file reach their table. A name
        // that got rows but was never declared throws here.
        foreach (KeyValuePair<string, List<string>> r in moreRows) defs[r.Key].Rows.AddRange(r.Value);
    }

    public static IEnumerable<string> Names { get { return defs.Keys; } }

    /// <summary>The records that the table's own reader makes of the bytes (null for a file without a reader).</summary>
    public static Array Read(string name, byte[] bytes)
    {
        // An undeclared name throws KeyNotFoundException.
        Def d = defs[name];
        return d.Reader == null ? null : d.Reader(bytes);
    }

    static void Table<T>(string name, Func<byte[], T[]> reader, string fields, string rows = "", bool header = true)
    {
        // i is the cursor ParseFields advances; '\0' as the end character lets it run to the end
        // of the string.
        int i = 0;
        // T gives the record type that TypeAt uses to resolve enum names. The lambda widens T[] to
        // Array.
        defs.Add(name, new Def { Name = name, Reader = b => reader(b), Schema = new Node { Fields = ParseFields(fields, ref i, '\0') }, Record = typeof(T), Header = header });
        Rows(name, rows);
    }

    static void Rows(string name, string rows)
    {
        if (!moreRows.ContainsKey(name)) moreRows[name] = new List<string>();
        // Trims each line and drops blank and '#' lines, which also strips the indentation of
        // Wash's verbatim strings. Each remaining line becomes one record.
        moreRows[name].AddRange(rows.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")));
    }

    /// <summary>A file written by the game's own serializer rather than from a field list.</summary>
    static void Raw(string name, Func<byte[]> bytes)
    {
        // A Raw def has no Reader, so Build returns its bytes unchecked and Read returns null.
        defs.Add(name, new Def { Name = name, Bytes = bytes });
    }

    static byte[] Build(Def d)
    {
        if (d.Bytes != null) return d.Bytes();
        MemoryStream ms = new MemoryStream();
        BinaryWriter bw = new BinaryWriter(ms);
        // The header counts lines, so each line must make exactly one record.
        if (d.Header) bw.Write(d.Rows.Count);
        // Keeps, per row, each leaf path with the value written, for the read-back check below.
        List<List<KeyValuePair<string, object>>> written = new List<List<KeyValuePair<string, object>>>();
        foreach (string line in d.Rows)
        {
            Row row = new Row(line);
            List<KeyValuePair<string, object>> leaves = new List<KeyValuePair<string, object>>();
            try
            {
                Write(bw, d.Schema, "", row, d.Record, leaves);
                // Rejects a row with more positional values than fields, or with a named path the
                // schema never reached.
                row.CheckUsed();
            }
            catch (Exception e)
            {
                // Re-thrown with the line so the message names the row.
                throw new Exception(e.Message + " in: " + line);
            }
            written.Add(leaves);
        }
        byte[] bytes = ms.ToArray();
        Array records = d.Reader(bytes);
        if (records.Length != written.Count) throw new Exception("the reader made " + records.Length + " records of " + written.Count + " rows");
        for (int r = 0; r < written.Count; r++)
        {
            foreach (KeyValuePair<string, object> leaf in written[r])
            {
                // Segments starting with "_" have no record field (TypeAt returns null for them),
                // so they are not compared.
                if (leaf.Key.Split('.').Any(s => s.StartsWith("_"))) continue;
                // Both sides go through Norm before comparing. A count leaf "effects" written as 2
                // matches a record array of Length 2, since Norm makes both 2.0.
                object got = Norm(Get(records.GetValue(r), leaf.Key));
                if (!Equals(got, Norm(leaf.Value))) throw new Exception("row " + (r + 1) + ": " + leaf.Key + " reads back as " + got + ", not " + leaf.Value);
            }
        }
        return bytes;
    }

    /// <summary>
    /// Walks the schema depth-first in the order the reader reads, building paths like
    /// "effects.0.kind". Each primitive takes the value named by its path, else the next positional
    /// value. Example: with fields "ID:u8 A:2*u16" and the row "5 7 A.1=9", ID takes 5, A.0 takes 7
    /// and A.1 takes 9.
    /// </summary>
    static void Write(BinaryWriter bw, Node n, string path, Row row, Type record, List<KeyValuePair<string, object>> leaves)
    {
        if (n.Prim != null)
        {
            // A value absent from the row becomes 0 or "".
            object v = Value(row.Take(path), n.Prim, TypeAt(record, path));
            WritePrim(bw, n.Prim, v);
            leaves.Add(new KeyValuePair<string, object>(path, v));
        }
        else if (n.Elem != null)
        {
            int count = n.N;
            if (n.CountPrim != null)
            {
                // The count has no record type, so it must be a number. A missing count is 0 and
                // writes no elements.
                object c = Value(row.Take(path), n.CountPrim, null);
                WritePrim(bw, n.CountPrim, c);
                leaves.Add(new KeyValuePair<string, object>(path, c));
                count = Convert.ToInt32(c);
            }
            // A fixed N writes all N elements even when the row names none of them.
            for (int i = 0; i < count; i++) Write(bw, n.Elem, path + "." + i, row, record, leaves);
        }
        else
        {
            foreach (KeyValuePair<string, Node> f in n.Fields) Write(bw, f.Value, path.Length == 0 ? f.Key : path + "." + f.Key, row, record, leaves);
        }
    }

    /// <summary>
    /// Checks in this order: str passes through, then true/false (accepted by any numeric field),
    /// floats, "0x" hex, then integers. Only after these does it try an enum name, where the record
    /// field is an enum: "Purple" for an enum colour field parses, but for a plain u8 it throws.
    /// </summary>
    static object Value(string token, string prim, Type type)
    {
        if (prim == "str") return token ?? "";
        if (token == null) return 0L;
        if (token == "true" || token == "false") return token == "true" ? 1L : 0L;
        if (prim == "f32" || prim == "f64") return double.Parse(token, CultureInfo.InvariantCulture);
        if (token.StartsWith("0x")) return long.Parse(token.Substring(2), NumberStyles.HexNumber);
        long l;
        if (long.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return l;
        if (type != null && type.IsEnum) return Convert.ToInt64(Enum.Parse(type, token));
        throw new Exception("'" + token + "' is no value of " + prim);
    }

    /// <summary>
    /// The checked casts make out-of-range values throw rather than wrap, for example 300 into u8
    /// or -1 into u32.
    /// </summary>
    static void WritePrim(BinaryWriter bw, string prim, object v)
    {
        switch (prim)
        {
            case "u8": bw.Write(checked((byte)Convert.ToInt64(v))); break;
            case "i8": bw.Write(checked((sbyte)Convert.ToInt64(v))); break;
            case "bool": bw.Write(Convert.ToInt64(v) != 0); break;
            case "u16": bw.Write(checked((ushort)Convert.ToInt64(v))); break;
            case "i16": bw.Write(checked((short)Convert.ToInt64(v))); break;
            case "u32": bw.Write(checked((uint)Convert.ToInt64(v))); break;
            case "i32": bw.Write(checked((int)Convert.ToInt64(v))); break;
            case "u64": bw.Write(checked((ulong)Convert.ToInt64(v))); break;
            case "i64": bw.Write(Convert.ToInt64(v)); break;
            case "f32": bw.Write((float)Convert.ToDouble(v)); break;
            case "f64": bw.Write(Convert.ToDouble(v)); break;
            case "str":
                // Writes UTF-16LE with a UInt16 byte count, not a character count. "好友" is written
                // as 04 00 followed by 4 bytes; text over 65535 bytes throws.
                byte[] b = Encoding.Unicode.GetBytes((string)v);
                bw.Write(checked((ushort)b.Length));
                bw.Write(b);
                break;
            // An unknown type word in a fields string fails here, at the first row that reaches
            // it.
            default: throw new Exception("no type " + prim);
        }
    }

    // The record's field type at a path (null where the path names no field: "_" fields, counts).
    static Type TypeAt(Type t, string path)
    {
        string[] segs = path.Split('.');
        for (int i = 0; i < segs.Length && t != null; i++)
        {
            // A digit segment indexes an array. For a rank-2 field, "grid.1.2" consumes both
            // indices before moving to the element type.
            if (char.IsDigit(segs[i][0]))
            {
                i += t.GetArrayRank() - 1;
                t = t.GetElementType();
            }
            else if (segs[i].StartsWith("_")) return null;
            else
            {
                FieldInfo f = t.GetField(segs[i], Any);
                // A named path the record lacks fails here.
                if (f == null) throw new Exception(t.Name + " has no field " + segs[i]);
                t = f.FieldType;
            }
        }
        return t;
    }

    /// <summary>
    /// Mirrors TypeAt on a read record, taking as many index segments as the array's rank;
    /// "effects.1.kind" reads element 1's kind.
    /// </summary>
    static object Get(object o, string path)
    {
        string[] segs = path.Split('.');
        for (int i = 0; i < segs.Length; i++)
        {
            if (char.IsDigit(segs[i][0]))
            {
                Array a = (Array)o;
                int[] at = new int[a.Rank];
                for (int k = 0; k < a.Rank; k++) at[k] = int.Parse(segs[i + k]);
                i += a.Rank - 1;
                o = a.GetValue(at);
            }
            else o = o.GetType().GetField(segs[i], Any).GetValue(o);
        }
        return o;
    }

    /// <summary>
    /// Normalises values for comparison. Numbers, bools (1/0) and enums (their integer) become
    /// double, arrays become their Length, and strings and null stay as they are.
    /// </summary>
    static object Norm(object o)
    {
        if (o == null || o is string) return o;
        if (o is Array) return (double)((Array)o).Length;
        if (o is bool) return (bool)o ? 1.0 : 0.0;
        if (o is Enum) return (double)Convert.ToInt64(o);
        if (o is float) return (double)(float)o;
        return Convert.ToDouble(o);
    }

    /// <summary>
    /// Reads "name:type" pairs up to the end character or the end of the string. It leaves i past
    /// the closing '}', so the enclosing struct resumes after it; an example is "ID:u8
    /// eff:#u32*{k:u8 v:i32}".
    /// </summary>
    static List<KeyValuePair<string, Node>> ParseFields(string s, ref int i, char end)
    {
        List<KeyValuePair<string, Node>> fields = new List<KeyValuePair<string, Node>>();
        while (true)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
            if (i >= s.Length || s[i] == end) { i++; return fields; }
            int colon = s.IndexOf(':', i);
            string name = s.Substring(i, colon - i);
            i = colon + 1;
            fields.Add(new KeyValuePair<string, Node>(name, ParseType(s, ref i)));
        }
    }

    /// <summary>
    /// A '{' starts a struct; otherwise a word is read. If the word is followed by '*' it is an
    /// array: "3*u16" means three u16 values and "#u32*str" a u32 count, then strings. Elements
    /// recurse, so they may be arrays or structs.
    /// </summary>
    static Node ParseType(string s, ref int i)
    {
        if (s[i] == '{')
        {
            i++;
            return new Node { Fields = ParseFields(s, ref i, '}') };
        }
        int start = i;
        while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '#')) i++;
        string word = s.Substring(start, i - start);
        if (i < s.Length && s[i] == '*')
        {
            i++;
            Node n = new Node { Elem = ParseType(s, ref i) };
            if (word.StartsWith("#")) n.CountPrim = word.Substring(1);
            else n.N = int.Parse(word);
            return n;
        }
        return new Node { Prim = word };
    }

    /// <summary>One row's values: the positional ones in order, and the ones given by path.</summary>
    class Row
    {
        /// <summary>
        /// An optional "path=" prefix whose path starts with a letter or '_' and may hold dots,
        /// then a value. The value is either quoted text without inner quotes (spaces allowed) or a
        /// run of non-space characters.
        /// </summary>
        static readonly Regex token = new Regex("([A-Za-z_][\\w.]*=)?(\"[^\"]*\"|\\S+)");
        readonly Queue<string> positional = new Queue<string>();
        readonly Dictionary<string, string> named = new Dictionary<string, string>();
        readonly string line;

        public Row(string line)
        {
            this.line = line;
            foreach (Match m in token.Matches(line))
            {
                string v = m.Groups[2].Value;
                // Strips the quotes, so "" yields an empty string.
                if (v.StartsWith("\"")) v = v.Substring(1, v.Length - 2);
                // If a path is named twice, the later value wins.
                if (m.Groups[1].Success) named[m.Groups[1].Value.TrimEnd('=')] = v;
                else positional.Enqueue(v);
            }
        }

        /// <summary>
        /// A named value is removed when taken, so CheckUsed sees it consumed. Otherwise the next
        /// positional value is taken; null means the row has run out.
        /// </summary>
        public string Take(string path)
        {
            string v;
            if (named.TryGetValue(path, out v))
            {
                named.Remove(path);
                return v;
            }
            return positional.Count > 0 ? positional.Dequeue() : null;
        }

        public void CheckUsed()
        {
            if (positional.Count > 0 || named.Count > 0) throw new Exception("values left over in the row: " + line);
        }
    }
}
