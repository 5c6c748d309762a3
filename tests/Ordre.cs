using Xunit;

// The stand-in's scene, clock and keys are shared: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
