using Xunit;

// The game keeps its state in statics and the engine stand-in has one world: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
