using Xunit;

// The game keeps static state (Singleton registry, Config, the player loop): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
