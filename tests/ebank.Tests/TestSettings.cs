using Xunit;

// The app runs on one Application.Current, one UI loop and one host per process: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
