using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;
using Xunit.Abstractions;

// The game keeps its state in singletons and statics, so tests run one at a time; the game's one start from
// Main (StartJobTests: its first scene's objects, all its tables and screens) goes first, on a fresh process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("StartFirst", "Game.Tests")]

public class StartFirst : ITestCollectionOrderer
{
	public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
	{
		return collections.OrderBy(c => c.DisplayName.Contains(nameof(StartJobTests)) ? 0 : 1);
	}
}

static class TestAssets
{
	// Resources read the repository's Assets/Resources, as the Player sets it, whichever test runs first.
	[ModuleInitializer]
	internal static void Init()
	{
		string root = AppContext.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "src", "Game.csproj"))) root = Path.GetDirectoryName(root);
		UnityEngine.Resources.AssetRoot = Path.Combine(root, "Assets", "Resources");
	}
}
