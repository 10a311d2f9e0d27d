using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The game keeps its state in singletons and statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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
