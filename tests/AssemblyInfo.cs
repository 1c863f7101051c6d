using Xunit;

// The tests share one user registry, configuration files and WinForms' one display connection.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
