// The game keeps its state in singletons and static fields, as Unity does: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
