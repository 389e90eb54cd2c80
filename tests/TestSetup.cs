using Xunit;

// The engine stand-in is one static world, so tests run one at a time; each test class resets it.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
