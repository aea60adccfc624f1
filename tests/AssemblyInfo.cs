// The engine stand-in keeps one scene at a time, so tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
