using Xunit;

// The game keeps its state in singletons and statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
