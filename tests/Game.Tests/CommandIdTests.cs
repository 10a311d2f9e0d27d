using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

// A request and its answer share main and sub: ClientSocket.Send opens UIWaiting on the pair, and
// only a command on that pair closes it. This walks every Send of src/ that takes an id from an
// enum member or a constant, resolved through the game assembly as it is built.
public class CommandIdTests
{
	// Requests that two places send under different names, meant as one request.
	static readonly string[][] SameRequest =
	{
		new[] { "Command_Friend.SendFriendInvite", "EFriendFunc.C2SApply" },
		new[] { "ERankManager.C2G_GET_RANK_LIST", "LEADERBOARD.GET_LEADERBOARD" },
		new[] { "Activity.Sc_ChestComplete", "ECatActivityRedDot.Operate" },
	};

	// Waits for an answer that no handler of the client reads (its pair was found by name).
	static readonly string[] NoHandlerReadsTheAnswer = { "ESalaryManager.C2G_GET_SALARY_INFO" };

	static readonly Assembly Game = typeof(ProtocolController).Assembly;

	// The value of a literal, an enum member or a constant; null for anything computed.
	static int? Resolve(string arg, out bool named)
	{
		string x = Regex.Replace(arg, @"\(byte\)|\s", "").Trim('(', ')');
		named = false;
		if (Regex.IsMatch(x, @"^\d+$")) return int.Parse(x);
		if (x.StartsWith("0x")) return Convert.ToInt32(x, 16);
		string[] parts = x.Split('.');
		if (parts.Length < 2 || parts.Any(p => !Regex.IsMatch(p, @"^\w+$"))) return null;
		Type type = Game.GetType(string.Join("+", parts.Take(parts.Length - 1)));
		FieldInfo field = type == null ? null : type.GetField(parts.Last(), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
		if (field == null) return null;
		named = true;
		return Convert.ToInt32(field.IsLiteral && !type.IsEnum ? field.GetRawConstantValue() : field.GetValue(null));
	}

	static List<string> Args(string text, int open)
	{
		List<string> args = new List<string>();
		int depth = 1, start = open;
		for (int i = open; depth > 0; i++)
		{
			char c = text[i];
			if (c == '(') depth++;
			else if (c == ')') depth--;
			if ((depth == 1 && c == ',') || depth == 0) { args.Add(text.Substring(start, i - start).Trim()); start = i + 1; }
		}
		return args;
	}

	[Fact]
	public void RequestsGoOutOnThePairOfTheirAnswer()
	{
		string dir = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(dir, "src", "Game.csproj"))) dir = Path.GetDirectoryName(dir);
		Dictionary<string, string> sources = Directory.GetFiles(Path.Combine(dir, "src"), "*.cs").ToDictionary(f => f, File.ReadAllText);
		string all = string.Concat(sources.Values);
		ProtocolController handlers = new ProtocolController();
		Dictionary<int, string> requests = new Dictionary<int, string>();
		List<string> faults = new List<string>();

		foreach (KeyValuePair<string, string> file in sources)
			foreach (Match send in Regex.Matches(file.Value, @"ClientSocket\s*\.\s*Send\s*\("))
			{
				List<string> args = Args(file.Value, send.Index + send.Length);
				bool mainNamed, subNamed;
				int? main = Resolve(args[0], out mainNamed), sub = Resolve(args[1], out subNamed);
				if (main == null || sub == null || !(mainNamed || subNamed)) continue;
				string site = Path.GetFileName(file.Key) + ":" + (file.Value.Take(send.Index).Count(c => c == '\n') + 1);
				string name = Regex.Replace(args[1], @"\(byte\)|\s", "");
				name = SameRequest.Where(s => s.Contains(name)).Select(s => s[0]).FirstOrDefault() ?? name;
				int pair = main.Value << 8 | sub.Value;

				string other;
				if (requests.TryGetValue(pair, out other) && other != name)
					faults.Add(site + ": " + name + " and " + other + " both go out on " + main + "/" + sub);
				requests[pair] = name;

				// Waiting is the default; a literal false in the wait slot turns it off.
				string wait = args.Count > 2 && (args[2] == "true" || args[2] == "false") ? args[2] : args.Count > 3 ? args[3] : "true";
				// A request that the program never sends (its method is called nowhere) waits for nothing.
				string method = Regex.Matches(file.Value.Substring(0, send.Index), @"(?:public|private|protected|internal)\b[^;={}]*?\b(\w+)\s*(?:\([^)]*\))?\s*\{").Cast<Match>().Last().Groups[1].Value;
				bool called = Regex.Matches(all, @"\b" + method + @"\b").Count > Regex.Matches(all, @"(?:public|private|protected|internal)\b[^;={}(]*\b" + method + @"\s*\(").Count;
				if (wait != "false" && called && !NoHandlerReadsTheAnswer.Contains(name) && handlers[main.Value, sub.Value] == null)
					faults.Add(site + ": " + name + " waits on " + main + "/" + sub + ", where no handler answers");
			}

		Assert.True(requests.Count > 40, "send sites found: " + requests.Count);
		Assert.True(faults.Count == 0, string.Join("\n", faults));
	}
}
