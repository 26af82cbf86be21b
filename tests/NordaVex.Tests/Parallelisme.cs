// Mono's Windows Forms runs one message loop at a time, and several jobs change the process's current
// directory: the tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
