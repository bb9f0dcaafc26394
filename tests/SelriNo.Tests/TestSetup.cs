using Xunit;

// The stand-in device and the program's static state are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
