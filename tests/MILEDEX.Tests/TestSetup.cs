using Xunit;

// Many tests run the programs' code in a scratch working folder (the Windows paths in the code are file names
// under Mono) or use the registry and windows: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
