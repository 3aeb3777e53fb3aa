using Xunit;

// The client keeps its state (Helper, CurrentUser, the master database object) in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
