using Xunit;

// The engine stand-in, the user's data and the scenes are static state shared by the whole game,
// as in Unity: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
