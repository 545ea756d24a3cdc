// The engine stand-in keeps one scene and static game state: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
