using Xunit;

// The scripts keep their state in statics, as in Unity: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
